/*
 * Bobs the object up and down on a sine wave and spins it around Y, both driven by time and speed.
 */
using UnityEngine;

public class MovmentModifier : MonoBehaviour {

	public float bobbingValue;
	public float rotation;

	public float speed;
	
	void Update() {
		transform.localPosition = Vector3.up * (bobbingValue * Mathf.Sin(speed * Time.time));

		transform.localRotation = Quaternion.Euler(0, rotation * speed * Time.time, 0);		
	}
}
