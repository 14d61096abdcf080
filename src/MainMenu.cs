/*
 * Runs the main menu. It cycles through car previews and their weapon panels, hands the chosen
 * index to GameManager, and loads the selected scene after showing a loading screen for one
 * second. It also saves settings and plays the purchase sound for other menu scripts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainMenu : MonoBehaviour {

    public GameObject[] cars;

    /// <summary>
    /// Index of the car preview on show; it stays local until Next copies it to GameManager.curCar.
    /// </summary>
    private int curCar = 0;
    public int setMap;

    public Text cash;

    public Image firstMissileReloImg;
    private int firstMissileLevel;

    public GameObject carRunning;
    public GameObject[] weapUIs;

    public AudioClip buySound;

    public AudioSource aSource;

    public GameObject loading;

    void Start () {
		
	}
	
    public void BuyStuff()
    {
        aSource.PlayOneShot(buySound);
    }

    public void StartGame()
    {
        loading.SetActive(true);
        // Invoke finds the method by its name after 1 s, so renaming Startti breaks both StartGame
        // and SetMap.
        Invoke("Startti", 1f);
    }

    private void Startti()
    {
        // setMap is used as a scene build index.
        SceneManager.LoadScene(setMap);
    }

    public void SetMap(int num)
    {
        setMap = num;
        loading.SetActive(true);
        Invoke("Startti", 1f);
    }

    /// <summary>
    /// Saves the steering choice that GameManager reads as "analogOn" (1 on, 0 off), for a toggle.
    /// </summary>
    public void SetAnalog(bool on)
    {
        PlayerPrefs.SetInt("analogOn", on ? 1 : 0);
    }

    public void UpgradeFirstMissiles()
    {

        if (!PlayerPrefs.HasKey("firstMissileReload"))
        {
            firstMissileLevel = 0;
        }
        else
        {
            firstMissileLevel = PlayerPrefs.GetInt("firstMissileReload");
        }

        // Only level 0 changes anything, setting the fill to half. The method reads the level but
        // never saves one.
        switch (firstMissileLevel)
        {
            case 0:
                firstMissileReloImg.fillAmount = 0.5f;
                break;
        }
    }

    /// <summary>
    /// Only indexes 0 to 2 reach GameManager.curCar; any other index leaves it unchanged.
    /// </summary>
    public void Next()
    {
        switch (curCar)
        {
            case 0:
                GameManager.curCar = 0;

                break;
            case 1:
                GameManager.curCar = 1;

                break;
            case 2:
                GameManager.curCar = 2;
                break;
        }
    }

    /// <summary>
    /// Wraps from the last car back to the first. The wrap branches treat weapUIs[2] as the last
    /// panel, so weapUIs needs at least three entries that line up with cars by index.
    /// </summary>
    public void NextCar()
    {
        if(curCar + 1 == cars.Length ){
            cars[curCar].SetActive(false);
            curCar = 0;
            weapUIs[0].SetActive(true);
            weapUIs[2].SetActive(false);
            cars[0].SetActive(true);
        }
        else
        {
            cars[curCar].SetActive(false);
            weapUIs[curCar].SetActive(false);
            weapUIs[curCar + 1].SetActive(true);
            curCar = curCar + 1;
            cars[curCar].SetActive(true);
        }
    }

    /// <summary>
    /// Mirror of NextCar: from the first car it wraps to the last, showing weapUIs[2] and hiding
    /// weapUIs[0].
    /// </summary>
    public void PrevCar()
    {
        if (curCar == 0)
        {
            cars[curCar].SetActive(false);
            curCar = cars.Length - 1;
            weapUIs[0].SetActive(false);
            weapUIs[2].SetActive(true);
            cars[cars.Length - 1].SetActive(true);
        }
        else
        {
            cars[curCar].SetActive(false);
            weapUIs[curCar].SetActive(false);
            weapUIs[curCar - 1].SetActive(true);
            curCar = curCar - 1;
            cars[curCar].SetActive(true);
        }
    }
}
