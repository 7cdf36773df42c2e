/*
 * Hands its tag to any PersonalController that enters the grabber trigger, then removes the key
 * object.
 */
using UnityEngine;

public class Key : MonoBehaviour {

	public int _tag;
	public TriggerEnter grabber;
	// Use this for initialization
	void Start () {
		grabber.Subscribe (Action);
	}
	
	void Action(GameObject other)
	{
		PersonalController p = other.GetComponent<PersonalController> ();
		if (p) {
			p.giveKey(_tag);
			Destroy(gameObject);
		}
	}

}
