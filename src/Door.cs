/*
 * Slides a door upward once a player holding the matching key tag enters the opener trigger.
 * Update then eases it toward local (0,4,0) until y passes 3.9.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	public int _tag;
	public TriggerEnter opener;

	bool open;
	bool isOpened;
	Vector3 TargetPosition = new Vector3(0,4,0);

	// Use this for initialization
	void Start () {
		opener.Subscribe(Action);
	}

	void Action(GameObject other)
	{
		if(open)
			return;
		PersonalController p = other.GetComponent<PersonalController>();
		if(p && p.hasKey(_tag))
			DoorOpen();

	}

	void DoorOpen()
	{
		open = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(open && !isOpened)
		{
			// The check comes before the step, so one more lerp runs. Lerp only approaches 4 and
			// never reaches it.
			if(transform.localPosition.y > 3.9f)
					isOpened  = true;
			transform.localPosition = Vector3.Lerp(transform.localPosition,TargetPosition,Time.deltaTime * 5);
		}
	}
}
