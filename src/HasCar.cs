/*
 * Handles the locked state and purchase of one car in the menu, using the PlayerPrefs key
 * "hascar1" or "hascar2" for ownership and "cash" for money. Awake hides the buy and lock objects
 * for an owned car, or disables the play button otherwise. BuyCar spends the cash, records
 * ownership and unlocks the same UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class HasCar : MonoBehaviour {

    public int cost;
    public int carNmbr;
    public Text cash;
    public GameObject buy;
    public GameObject lockki;

    public Button uppi;
    public Button uppi2;

    public Button play;

    public int up1prize;
    public int up2prize;

    /// <summary>
    /// Only the presence of the ownership key is checked, not its value. Car numbers other than 1
    /// and 2 leave the UI untouched.
    /// </summary>
    private void Awake()
    {
        if (carNmbr == 1)
        {
            if (PlayerPrefs.HasKey("hascar1"))
            {
                buy.SetActive(false);
                lockki.SetActive(false);
            }
            else
            {
                play.interactable = false;
            }
        }else if(carNmbr == 2)
        {
            if (PlayerPrefs.HasKey("hascar2"))
            {
                buy.SetActive(false);
                lockki.SetActive(false);
            }
            else
            {
                play.interactable = false;
            }
        }
    }

    public void BuyCar()
    {
        if(carNmbr == 1)
        {
            // A purchase is allowed when cash equals the cost, which leaves 0. A missing "cash"
            // key reads as 0.
            if ((PlayerPrefs.GetInt("cash") - cost) < 0)
            {
                return;
            }

            GameManager.Instance.GetComponent<MainMenu>().BuyStuff();
            PlayerPrefs.SetInt("hascar1", 1);
            PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - cost);
            this.cash.text = PlayerPrefs.GetInt("cash") + "";
            buy.SetActive(false);
            lockki.SetActive(false);

            play.interactable = true;
            // Upgrade buttons unlock only if the remaining cash is strictly greater than their
            // price; for example, 500 left with a price of 500 keeps the button disabled.
            if (PlayerPrefs.GetInt("cash") > up1prize)
            {
                uppi.interactable = true;
            }
            if (PlayerPrefs.GetInt("cash") > up2prize)
            {
                uppi2.interactable = true;
            }
        }
        if (carNmbr == 2)
        {
            if ((PlayerPrefs.GetInt("cash") - cost) < 0)
            {
                return;
            }

            GameManager.Instance.GetComponent<MainMenu>().BuyStuff();
            PlayerPrefs.SetInt("hascar2", 1);
            PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - cost);
            this.cash.text = PlayerPrefs.GetInt("cash") + "";
            buy.SetActive(false);
            lockki.SetActive(false);

            play.interactable = true;
            if (PlayerPrefs.GetInt("cash") > up1prize)
            {
                uppi.interactable = true;
            }
        }
    }
}
