/*
 * Fills the level-select row with one copy of a template button per scene after scene 0, numbering
 * the copies from 1.
 */
using UnityEngine;

public class LevelButtonList : MonoBehaviour {

	public GameObject levelButtonTemplate;

	void Start() {

		// Scene 0 gets no button, so a build with 5 scenes makes buttons 1 to 4.
		int levelCount = Application.levelCount - 1;

		Vector2 buttonSize = (levelButtonTemplate.transform as RectTransform).sizeDelta;
		(transform as RectTransform).sizeDelta = new Vector2(buttonSize.x * levelCount, buttonSize.y);

		for (int i = 0; i < levelCount; i++) {
			
			var tempButton = Instantiate(levelButtonTemplate);
			tempButton.transform.SetParent(transform);
			tempButton.GetComponent<LevelButton>().Init(i + 1);
			tempButton.SetActive(true);
		}
	}
}
