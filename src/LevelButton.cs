/*
 * Sets up one level-select button: it shows the level number, loads that scene when clicked, and
 * locks the button if the level is past the highest unlocked level stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LevelButton : MonoBehaviour {

	public Text text;

	private Button button;
	public Image locker;

	public void Init(int level) {

		text.text = level.ToString();

		button = GetComponent<Button>();
		button.onClick.AddListener(() => { Application.LoadLevel(level); });

		int deblockedLevel = 1;
		if (PlayerPrefs.HasKey("LastLevel")) {
			deblockedLevel = PlayerPrefs.GetInt("LastLevel");
		} else {
			PlayerPrefs.SetInt("LastLevel", 1);
		}


		// With LastLevel at 3, levels 1 to 3 stay playable and level 4 shows the locker.
		if (level > deblockedLevel) {
			locker.gameObject.SetActive(true);
			text.gameObject.SetActive(false);
			button.interactable = false;
		} else {
			locker.gameObject.SetActive(false);
			text.gameObject.SetActive(true);
			button.interactable = true;
		}
	}
}
