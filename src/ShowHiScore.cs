/*
 * Shows the saved high score for levelNmbr, using the same level-number-plus-"hiscore" key
 * GameManager writes, and leaves the text unchanged when no score exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowHiScore : MonoBehaviour {
    public int levelNmbr;
	
	void Start () {
        if(PlayerPrefs.HasKey(levelNmbr + "hiscore"))
        {
            GetComponent<Text>().text = "" + PlayerPrefs.GetInt(levelNmbr + "hiscore");
        }
	}
	
}
