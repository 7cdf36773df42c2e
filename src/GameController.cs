/*
 * Handles level flow: winning, pausing, ads, quitting and scene loads. Pause and win freeze time
 * with timeScale 0, and every load sets it back to 1.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour {

	public GameObject input;
	public GameObject keyIndicator;
	public GameObject win;
	bool quitPressed;

	public void Win()
	{
		win.SetActive (true);
		input.SetActive (false);
		ShowAd (0.8f);
		int lastlevel = 0;
		if (PlayerPrefs.HasKey ("LastLevel")) {
			lastlevel = PlayerPrefs.GetInt("LastLevel");
		}
		// Only raises the saved level, never lowers it. Example: with level 2 loaded and 1 stored,
		// it stores 3, capped at levelCount.
		if (lastlevel < Application.loadedLevel + 1) {
			PlayerPrefs.SetInt("LastLevel",Mathf.Min(Application.loadedLevel + 1,Application.levelCount));
		}
		Time.timeScale = 0;

	}

	public void Pause()
	{
		ShowAd ();
		Time.timeScale = 0;
	}

	public void UnPause()
	{
		Time.timeScale = 1;
	}

	public bool ShowAd(float poss = 1)
	{
		// poss is the chance of showing an ad. The default of 1 shows one whenever an ad is ready.
		if (Random.Range (0f, 1f) < poss && Advertisement.IsReady()) {
			Advertisement.Show();
			return true;
		}
		return false;
	}

	public void Quit()
	{
		// Quits when no ad was shown; only the first press may show one.
		if(!ShowAd(quitPressed ? 0 : 1))
			Application.Quit ();
		quitPressed = true;
	}


	public void GoMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}

	public void GoNextLevel()
	{
		Time.timeScale = 1;
		// Does nothing on the last level.
		if(Application.loadedLevel < Application.levelCount - 1)
			Application.LoadLevel(Application.loadedLevel+1);
	}

	public void GoLevel(int i)
	{
		Time.timeScale = 1;
		if(i < Application.levelCount)
			Application.LoadLevel(i);
	}

}
