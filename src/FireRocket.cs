/*
 * Launches a rocket from a button, then locks both rocket buttons while a fill image counts back
 * up to full. Start picks the delay between refill steps from the saved missile level of the
 * selected car, and Counting reads that delay on every step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FireRocket : MonoBehaviour {

    public Transform rocketPlace;
    public GameObject rocket;

    public Image rocketImg;
    public GameObject rocketImgBG;
    public Button rocketBtn;
    public Button rocketBtnBig;
    private float filled;

    /// <summary>
    /// Delay per 0.05 fill step, so a full refill takes 20 × time, which is 3.6 s by default.
    /// </summary>
    private float time = 0.18f;

    // Use this for initialization
    void Start () {
        // Car 0 reads "firstmissile" and car 1 reads "secondmissile". Levels 1, 2 and 3 give 0.15,
        // 0.12 and 0.09 s per step; other levels, and other cars, keep 0.18.
        switch (GameManager.curCar)
        {
            case 0:
                if (PlayerPrefs.HasKey("firstmissile"))
                {
                    switch (PlayerPrefs.GetInt("firstmissile"))
                    {
                        case 1:
                            time = 0.15f;
                            break;
                        case 2:
                            time = 0.12f;
                            break;
                        case 3:
                            time = 0.09f;
                            break;
                    }
                }
                break;
            case 1:
                if (PlayerPrefs.HasKey("secondmissile"))
                {
                    switch (PlayerPrefs.GetInt("secondmissile"))
                    {
                        case 1:
                            time = 0.15f;
                            break;
                        case 2:
                            time = 0.12f;
                            break;
                        case 3:
                            time = 0.09f;
                            break;
                    }
                }
                break;
        }
        
    }

    public void Fire()
    {
        Instantiate(rocket, rocketPlace.position, rocketPlace.rotation);
        

        rocketBtn.interactable = false;
        rocketBtnBig.interactable = false;
        rocketImgBG.SetActive(true);
        StartCoroutine(Counting());
    }

    /// <summary>
    /// Halves the step delay, for example from 0.18 to 0.09. Counting reads time on each step, so a
    /// refill already running speeds up from its next step.
    /// </summary>
    public void IncreaseReload()
    {
        time /= 2;
    }

    /// <summary>
    /// Starts from empty each time, so every refill takes 20 steps.
    /// </summary>
    IEnumerator Counting()
    {
        filled = 0;
        while(filled < 1)
        {
            yield return new WaitForSeconds(time);
            filled += 0.05f;
            rocketImg.fillAmount = filled;
        }
        rocketBtn.interactable = true;
        rocketBtnBig.interactable = true;
        rocketImgBG.SetActive(false);
    }
}
