/*
 * Passes each object that enters this trigger collider to listeners added through Subscribe or the
 * inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class TriggerEnter : MonoBehaviour {

	public TriggerEventType triggerEvent;

	public void Subscribe(UnityAction<GameObject> g) {
		triggerEvent.AddListener(g);
	}

	void OnTriggerEnter(Collider c) {
		triggerEvent.Invoke(c.gameObject);
	}

	/// <summary>
	/// A concrete subclass lets the generic event be serialized.
	/// </summary>
	[System.Serializable]
	public class TriggerEventType : UnityEvent<GameObject> { }
}
