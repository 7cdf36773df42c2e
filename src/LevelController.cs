/*
 * Lets level objects show the key indicator or report a win through the scene's GameController.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
	
	public GameController gameController;

	public void EnableKey()
	{
		gameController.keyIndicator.SetActive (true);
	}

	public void Win()
	{
		gameController.Win ();
	}
	
}
