/*
 * Loads a StartApp ad at start. On Escape (the Android back key) it passes the press to the
 * StartApp wrapper and quits the app only when the wrapper returns false.
 */
using UnityEngine;


public class StartAppBackPlugin : MonoBehaviour {

	void Start () 
	{
		StartApp.StartAppWrapper.loadAd ();
	}

	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(!(StartApp.StartAppWrapper.onBackPressed(gameObject.name)))
			{
				exit();
			}
		}
	}

	private void exit()
	{
		Application.Quit ();
	}
}
