/*
 * Drives one upgrade button whose level and damage persist in PlayerPrefs under keys built from
 * type. On enable, it locks the button if the needed car key is missing. Otherwise, it restores
 * the saved level and shows that level's damage, bar fill and price from the arrays. Level 3 is
 * the cap: there the button hides and max shows. Buying deducts cash, saves the next level, then
 * rechecks affordability on every sibling under the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PressUpgrade : MonoBehaviour
{
    Button upBtn;
    int curLevel;
    public string type;
    public int[] moneys;
    public int[] damages;
    public float[] fills;
    Text amount;
    public Image filli;
    public Text damaAmo;
    public Text cash;
    public GameObject max;
    public int carNumb;
    void OnEnable()
    {
        upBtn = GetComponent<Button>();
        amount = GetComponentInChildren<Text>();
        // Values of carNumb other than 1 and 2 need no ownership key.
        switch (carNumb)
        {
            case 1:
                if (!PlayerPrefs.HasKey("hascar1"))
                {
                    upBtn.interactable = false;
                    return;
                }
                break;
            case 2:
                if (!PlayerPrefs.HasKey("hascar2"))
                {
                    upBtn.interactable = false;
                    return;
                }
                break;
        }

        // With no saved key, curLevel keeps its current value (0 on first enable), and no texts
        // are set.
        if (PlayerPrefs.HasKey(type))
        {
            curLevel = PlayerPrefs.GetInt(type);
            if(curLevel == 3)
            {
                // Index 3 is read, so fills and damages need at least four entries.
                filli.fillAmount = fills[3];
                PlayerPrefs.SetInt(type + "Damage", damages[3]);
                damaAmo.text = damages[3] + "";
                upBtn.gameObject.SetActive(false);
                max.SetActive(true);
                return;
            }
            else
            {
                PlayerPrefs.SetInt(type + "Damage", damages[curLevel]);
                filli.fillAmount = fills[curLevel];
                damaAmo.text = damages[curLevel] + "";
                amount.text = moneys[curLevel] + "";
            }
            
        }
        IfCanAfford();
    }

    public void IfCanAfford()
    {
        if (PlayerPrefs.HasKey("cash"))
        {
            // This method only ever sets interactable to false, never back to true.
            if (PlayerPrefs.GetInt("cash") < moneys[curLevel])
            {
                upBtn.interactable = false;
            }
        }
        else
        {
            upBtn.interactable = false;
        }
    }

    public void Upgraded()
    {
        GameManager.Instance.GetComponent<MainMenu>().BuyStuff();
        // The price of the current level is deducted before curLevel advances.
        PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - moneys[curLevel]);
        cash.text = PlayerPrefs.GetInt("cash") + "";
        curLevel++;
        PlayerPrefs.SetInt(type, curLevel);
        PlayerPrefs.SetInt(type + "Damage", damages[curLevel]);
        damaAmo.text = damages[curLevel] + "";
        if (curLevel == 3)
        {
            max.SetActive(true);
            upBtn.gameObject.SetActive(false);
        }
        else
        {
            amount.text = moneys[curLevel] + "";
        }

        filli.fillAmount = fills[curLevel];
        // This calls IfCanAfford on every receiver under the parent, this one included.
        transform.parent.gameObject.BroadcastMessage("IfCanAfford", null, SendMessageOptions.DontRequireReceiver);



    }



}
