/*
 * Starts music on Awake when the saved "musicOn" value is 1.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour {

    AudioSource aSource;

    private void Awake()
    {
        aSource = GetComponent<AudioSource>();

        // With no saved value, music is on by default, and the default is saved.
        if (PlayerPrefs.HasKey("musicOn"))
        {
            if(PlayerPrefs.GetInt("musicOn") == 1)
            {
                aSource.Play();                
            }
        }
        else
        {
            PlayerPrefs.SetInt("musicOn", 1);
            aSource.Play();
        }
    }
    
}
