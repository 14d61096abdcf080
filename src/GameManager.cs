/*
 * Runs one race scene and the menu scene. On load it restores the control setting and cash from
 * PlayerPrefs, activates the selected car and its UI, and hooks the teleport trigger and spawners
 * to that car. Outside the scene named "Menu" it counts down and then calls Play, which starts the
 * score, distance, speed and per-level traffic coroutines. GameOver stops those coroutines, slows
 * time and later freezes the game to pay out cash and record the high score. Static timers adTime
 * and rewTime, compared against Time.time, gate the Appodeal interstitial and rewarded ads, whose
 * callbacks pause and resume time and audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using AppodealAds;

public class GameManager : MonoBehaviour, IRewardedVideoAdListener, IInterstitialAdListener
{
    
    /// <summary>
    /// Bonus shown in the "+N" popup; it grows by 10 before each display, so the first destroyed
    /// car shows +110 and the third +130.
    /// </summary>
    private int hitScore = 100;
	/// <summary>
	/// Interstitials are shown only once Time.time passes adTime; being static, both values keep
	/// their state across scene reloads.
	/// </summary>
	public static float adDelay = 80f;
	public static float adTime = 50f;

	/// <summary>
	/// After a finished reward, rewTime is set to now plus rewDelay, so the reward button stays
	/// unavailable for 60 seconds.
	/// </summary>
	public static float rewDelay = 60f;
	public static float rewTime = 20f;
	public static float adIniTime = 3600f;
    /// <summary>
    /// Seconds between speed steps; read on every loop of IncreaseSpeed, so a change takes effect
    /// at the next step.
    /// </summary>
    private int speedDelay = 1;

    /// <summary>
    /// Index into both cars and carUIs; static so the chosen car carries into the next loaded
    /// scene.
    /// </summary>
    public static int curCar;
    static GameManager instance;
    public GameObject restartMenu;
    /// <summary>
    /// SpawnCar polls this flag and produces no cars while it is false.
    /// </summary>
    public static bool started;
    public CarSpawnRate spawners;
    public GameObject mainCam;
    MovePlayer movePlayer;
    int score;
    float distance;
    public TextMeshProUGUI scoreTMPro, distanceTMPro;
    bool gameON;
    public GameObject spawnersGO, teleportGO;
    bool incrReload;
    public GameObject incrReloadGO;
    FireRocket fr;
    public Text goScore;
    public int levelNumber;
    GameObject[] gameSprites;
    public GameObject[] cars, carUIs;
    public Text distFinal, crashesFinal, cashDist, cashCrashes, finalCash;
    int crashes;
    public TextMeshProUGUI hitScoreTMPro;
    Animator hitAnim;
    public Text cash, countdown;
    public int[] laneSpeeds;
    RotateCar rotCar;
    public TextMeshProUGUI speedi;
    [HideInInspector]
    public int laneProb;
    public GameObject movingWater, movingPlane, hiscore, loading;
    public static bool analogOn;
    public List<GameObject> games;
    public GameObject plus1000, rewBut;


    /// <summary>
    /// Finds the scene's GameManager on first access and caches it.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameManager)) as GameManager;
            }
            return instance;
        }
    }


    void Awake()
    {
        // A stored value other than 0 or 1 leaves analogOn unchanged.
        if (PlayerPrefs.HasKey("analogOn"))
        {
            switch (PlayerPrefs.GetInt("analogOn"))
            {
                case 0:
                    analogOn = false;
                    break;
                case 1:
                    analogOn = true;
                    break;
            }

        }
        gameON = true;
        incrReload = false;
        crashes = 0;
        // The wiring runs only when cars is non-empty; curCar must then be a valid index.
        if (cars.Length > 0)
        {
            cars[curCar].SetActive(true);
            movePlayer = cars[curCar].GetComponentInChildren<MovePlayer>();
            rotCar = cars[curCar].GetComponentInChildren<RotateCar>();
            fr = cars[curCar].GetComponent<FireRocket>();
            teleportGO.GetComponent<Teleport>().Initialize(cars[curCar].transform);
            spawners.Initialize(cars[curCar].transform);
            carUIs[curCar].SetActive(true);
            carUIs[curCar].GetComponent<AdjustButSize>().Adjust();
            hitAnim = hitScoreTMPro.GetComponent<Animator>();
        }


        // The first run seeds 350 cash.
        if (PlayerPrefs.HasKey("cash"))
        {
            cash.text = "" + PlayerPrefs.GetInt("cash");
        }
        else
        {
            PlayerPrefs.SetInt("cash", 350);
            cash.text = "350";
        }
        started = false;
        // Only objects active at this moment are found; they stay hidden until Play shows them.
        gameSprites = GameObject.FindGameObjectsWithTag("gameSprite");
        for (int i = 0; i < gameSprites.Length; i++)
        {
            gameSprites[i].SetActive(false);
        }
        if (SceneManager.GetActiveScene().name != "Menu")
        {
            StartCoroutine("CountDown");
        }
    }
    void Start()
    {
        Application.targetFrameRate = 60;
        // The SDK is initialised only in the menu scene, but the callbacks are registered in every
        // scene so this instance receives ad events.
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            string adkey = "YOUR_APPODEAL_APP_KEY";
            Appodeal.disableLocationPermissionCheck();
            Appodeal.disableNetwork("inmobi");

            Appodeal.initialize(adkey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO, false);
        }
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);

    }




    public void onInterstitialLoaded(bool isPrecache)
    {
        
    }

    public void onInterstitialFailedToLoad()
    {
        
    }

    public void onInterstitialClicked()
    {
        
    }


    /// <summary>
    /// Freezes the game and mutes audio while the interstitial is on screen.
    /// </summary>
    public void onInterstitialShown()
    {
        Time.timeScale = 0;
		AudioListener.volume = 0;

    }


	/// <summary>
	/// The next interstitial is held back for at least 50 seconds after this one closes.
	/// </summary>
	public void onInterstitialClosed()
	{
		adTime = Time.time + 50;
		Time.timeScale = 1;
		AudioListener.volume = 1;

	}

    public void onRewardedVideoLoaded(bool isPrecache)
    {
        
    }

    public void onRewardedVideoFailedToLoad()
    {
        
    }

    /// <summary>
    /// Pushes the next interstitial 25 seconds later.
    /// </summary>
    public void onRewardedVideoShown()
    {
        Time.timeScale = 0;
        AudioListener.volume = 0;
		adTime += 25f;

    }

    public void onRewardedVideoClosed(bool finished)
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
    }

    /// <summary>
    /// Grants 1000 cash, starts the reward cooldown and delays the next interstitial by another 10
    /// seconds.
    /// </summary>
    public void onRewardedVideoFinished(double amount, string name)
    {
        PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + 1000);
		Instance.SetMoney();
		rewTime = Time.time + rewDelay;
		adTime += 10f;
    }

	/// <summary>
	/// Returns true only when a rewarded video is loaded and the cooldown has passed.
	/// </summary>
	public bool CheckRew(){
	    if (!Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
		{
			return false;
		}
		if (rewTime > Time.time)
		{
			return false;
		}
		return true;
	}


	void ShowAd()
    {
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

	public void ShowReward()
    {
        if (CheckRew())
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
    }

    void RewCompleted(string a, string b, string c)
    {
        
        PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + 1000);
        Instance.SetMoney();
        rewTime = Time.time + rewDelay;
        adTime += 10f;
    }

    
    /// <summary>
    /// Refreshes the cash label from PlayerPrefs, shows the +1000 marker and hides the reward
    /// button.
    /// </summary>
    public void SetMoney() {
        cash.text = "" + PlayerPrefs.GetInt("cash");
        plus1000.SetActive(true);
        rewBut.SetActive(false);
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=com.zalriza.apocalypseracer");

    }


    /// <summary>
    /// Waits about 3.2 seconds in total (0.2 plus three 1-second steps) before Play. WaitForSeconds
    /// uses scaled time, so a zero timeScale holds the countdown.
    /// </summary>
    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(0.2f);
        countdown.text = "3";
        countdown.GetComponent<Animator>().SetTrigger("play");
        yield return new WaitForSeconds(1f);
        countdown.text = "2";
        countdown.GetComponent<Animator>().SetTrigger("play");
        yield return new WaitForSeconds(1f);
        countdown.text = "1";
        countdown.GetComponent<Animator>().SetTrigger("play");
        yield return new WaitForSeconds(1f);
        Play();
        countdown.text = string.Empty;
        countdown.transform.parent.gameObject.SetActive(false);
    }


    /// <summary>
    /// Adds 50 every 0.1 seconds, about 500 points per second, until gameON turns false.
    /// </summary>
    IEnumerator UpdateScore()
    {
        while (gameON)
        {
            score += 50;
            scoreTMPro.text = string.Empty + score;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator UpdateDistance()
    {
        while (gameON)
        {
            // 0.0002777 is about 1/3600, so speed in miles per hour, sampled once a second,
            // becomes miles. For example, 90 MPH adds 0.025 mi per tick.
            distance += 0.0002777f * MovePlayer.speed;
            distanceTMPro.text = string.Empty + distance.ToString("F2") + " MI";
            yield return new WaitForSeconds(1f);
        }
    }


    public void Play()
    {
        started = true;
        rotCar.enabled = true;
        movePlayer.canTurn = true;
        StartCoroutine("UpdateScore");
        StartCoroutine("UpdateDistance");
        // A levelNumber outside 1–4 leaves the speed and laneProb unchanged and starts no traffic
        // coroutine.
        switch (levelNumber)
        {
            case 1:
                StartCoroutine("IncreaseTraffic1");
                MovePlayer.speed = 82;
                laneProb = 10;
                break;
            case 2:
                StartCoroutine("IncreaseTraffic2");
                MovePlayer.speed = 90;
                laneProb = 5;
                speedDelay = 3;
                break;
            case 3:
                StartCoroutine("IncreaseTraffic3");
                MovePlayer.speed = 85;
                laneProb = 6;
                break;
            case 4:
                StartCoroutine("IncreaseTraffic4");
                MovePlayer.speed = 90;
                laneProb = 6;
                speedDelay = 3;
                break;
        }

        for (int i = 0; i < gameSprites.Length; i++)
        {
            gameSprites[i].SetActive(true);
        }
        // Started by reference rather than by name; GameOver's StopAllCoroutines still stops it.
        StartCoroutine(IncreaseSpeed());

    }

    /// <summary>
    /// Key shortcuts: E pauses the editor, F freezes time, G restores it.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            Debug.Break();

        }

        else if (Input.GetKeyDown(KeyCode.F))
        {
            Time.timeScale = 0;

        }

        else if (Input.GetKeyDown(KeyCode.G))
        {
            Time.timeScale = 1;

        }
    }

    /// <summary>
    /// Adds 0.3 per step and updates the label before checking the cap, so the shown speed ends
    /// just above 110. From 82 this takes 94 steps and ends at 110.2.
    /// </summary>
    IEnumerator IncreaseSpeed()
    {
        while (true)
        {
            
            MovePlayer.speed += 0.3f;
            speedi.text = "" + MovePlayer.speed.ToString("F1") + " MPH";
            if (MovePlayer.speed > 110)
            {
                break;
            }
            yield return new WaitForSeconds(speedDelay);
        }
    }

    /// <summary>
    /// Level 1 runs in phases of 15, 15, 10, 11 and 15 seconds, about 66 seconds in all. Each phase
    /// narrows the spawn bounds, with a military mix phase and then a military-only phase, and the
    /// last phase leaves the bounds at 0.5–3.
    /// </summary>
    IEnumerator IncreaseTraffic1()
    {
        spawners.SetMin(1);
        spawners.SetMax(9);
        yield return new WaitForSeconds(15);

        laneProb = 7; 
        spawners.SetMin(1);
        spawners.SetMax(5);
        yield return new WaitForSeconds(15);
        spawners.SetMin(1);
        spawners.SetMax(4);
        yield return new WaitForSeconds(10);

        //Military cars mix
        CarPooler.Instance.SetMilitaryMix(true);
        spawners.SetMin(1);
        spawners.SetMax(4);
        // Speed steps come faster (every 2 seconds) during the military mix phase, then return to
        // every 3 seconds.
        speedDelay = 2;
        yield return new WaitForSeconds(11);
        //Military cars mix End
        CarPooler.Instance.SetMilitaryMix(false);
        spawners.SetMin(0.5f);
        spawners.SetMax(5);
        speedDelay = 3;
        yield return new WaitForSeconds(15);


        //Military cars only
        CarPooler.Instance.SetMilitaryOnly(true);
        spawners.SetMin(0.5f);
        spawners.SetMax(4.5f);
        yield return new WaitForSeconds(15);
        //Military cars only End
        CarPooler.Instance.SetMilitaryOnly(false);
        spawners.SetMin(0.5f);
        spawners.SetMax(3);

    }

    IEnumerator IncreaseTraffic2()
    {
        spawners.SetMin(1);
        spawners.SetMax(3);
        yield return new WaitForSeconds(20);
        spawners.SetMin(0.5f);
        spawners.SetMax(3);
        yield return new WaitForSeconds(7);
        spawners.SetMin(0.5f);
        spawners.SetMax(2.5f);
    }

    IEnumerator IncreaseTraffic3()
    {
        
        // Level 3 opens with military-only traffic for its first 10 seconds.
        CarPooler.Instance.SetMilitaryOnly(true);
        spawners.SetMin(2);
        spawners.SetMax(7);
        yield return new WaitForSeconds(10);
        CarPooler.Instance.SetMilitaryOnly(false);
        spawners.SetMin(1);
        spawners.SetMax(4);
        yield return new WaitForSeconds(10);
        spawners.SetMin(1);
        spawners.SetMax(3.5f);
        yield return new WaitForSeconds(7);
        spawners.SetMin(0.4f);
        spawners.SetMax(3);
    }

    IEnumerator IncreaseTraffic4()
    {
        spawners.SetMin(1);
        spawners.SetMax(3);
        CarPooler.Instance.SetMilitaryMix(true);
        yield return new WaitForSeconds(20);
        spawners.SetMin(0.5f);
        spawners.SetMax(3);
        yield return new WaitForSeconds(7);
        spawners.SetMin(0.5f);
        spawners.SetMax(2.5f);
    }

    

    /// <summary>
    /// StopAllCoroutines ends scoring, distance, speed and traffic; clearing gameON also ends their
    /// loops. ShowScoreboard must be started after the stop, or it would be cancelled too.
    /// </summary>
    public void GameOver()
    {
        StopAllCoroutines();
        gameON = false;
        Time.timeScale = 0.7f;
        spawnersGO.SetActive(false);
        teleportGO.SetActive(false);
        StartCoroutine("ShowScoreboard");

        // Unparenting leaves the water and plane at their current world positions instead of
        // moving with their parent. Only movingWater is checked before both are detached.
        if (movingWater)
        {
            movingWater.transform.parent = null;
            movingPlane.transform.parent = null;
        }

    }


    /// <summary>
    /// The 2-second wait runs at timeScale 0.7, so it lasts about 2.9 real seconds. Cash earned is
    /// distance × 300 + crashes × 30; for example, 1.5 mi and 10 crashes give 450 + 300 = 750. That
    /// value is parsed back from the rounded label text and added to the stored cash.
    /// </summary>
    IEnumerator ShowScoreboard()
    {
        for (int i = 0; i < gameSprites.Length; i++)
        {
            gameSprites[i].SetActive(false);
        }
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;
        restartMenu.SetActive(true);
       
        goScore.text = "" + score;
        distFinal.text = "TOTAL DISTANCE: " + distance.ToString("F1");
        crashesFinal.text = "DESTROYED CARS: " + crashes;
        cashDist.text = (distance * 300).ToString("F0");
        cashCrashes.text = "" + (crashes * 30);
        finalCash.text = (distance * 300 + (crashes * 30)).ToString("F0");
        PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + int.Parse(finalCash.text));
        cash.text = "" + PlayerPrefs.GetInt("cash");
        // The key is the level number followed by "hiscore", for example "2hiscore". A first
        // result is always recorded, and a later one only if it is strictly higher.
        if (PlayerPrefs.HasKey(levelNumber + "hiscore"))
        {
            if (PlayerPrefs.GetInt(levelNumber + "hiscore") < score)
            {
                hiscore.SetActive(true);
                PlayerPrefs.SetInt(levelNumber + "hiscore", score);
            }
        }
        else
        {
            PlayerPrefs.SetInt(levelNumber + "hiscore", score);
            hiscore.SetActive(true);
        }
        
        
    }

    public void IncreaseCrashes()
    {
        crashes++;
        hitScore += 10;
        hitScoreTMPro.text = "+" + hitScore;
        hitAnim.SetTrigger("hit");
    }

    /// <summary>
    /// The scene load completes after this frame, so ShowAd still runs here. adTime is not advanced
    /// at this point; onInterstitialClosed sets it when the ad closes.
    /// </summary>
    public void Restart()
    {


        started = false;
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        if (Time.time > adTime)
        {
            ShowAd();
        }
	  
    }

	/// <summary>
	/// Loads build index 0 and, if an interstitial is due, shows it and sets the next one adDelay
	/// seconds later.
	/// </summary>
	public void MainMenu()
    {
        started = false;
        loading.SetActive(true);
        if (Time.time > adTime)
        {
            ShowAd();
            adTime = Time.time + adDelay;
        }
        SceneManager.LoadScene(0);
        Time.timeScale = 1;
		AudioListener.volume = 1;
    }

    public void Pause()
    {
        Time.timeScale = 0;
        AudioListener.volume = 0;
    }

    public void Resume()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void onRewardedVideoExpired()
    {
    }

    public void onRewardedVideoClicked()
    {
    }

    public void onInterstitialExpired()
    {
    }
}
