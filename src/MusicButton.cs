/*
 * Toggles music on and off, stores the choice under "musicOn" in PlayerPrefs, swaps the sprite and
 * stops or starts the assigned AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : MonoBehaviour {

    Image img;
    public Sprite on;
    public Sprite off;
    public AudioSource aSource;
    bool musicOn;


    void Start()
    {
        img = GetComponent<Image>();

        // A stored value other than 0 or 1 leaves musicOn false and the sprite unchanged.
        switch (PlayerPrefs.GetInt("musicOn"))
        {
            case 0:
                musicOn = false;
                img.sprite = off;
                break;
            case 1:
                musicOn = true;
                img.sprite = on;
                break;
        }
    }

    public void Clicked()
    {
        if (musicOn)
        {
            PlayerPrefs.SetInt("musicOn", 0);
            img.sprite = off;
            aSource.Stop();
            musicOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("musicOn", 1);
            img.sprite = on;
            aSource.Play();
            musicOn = true;
        }
    }

}
