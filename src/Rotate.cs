using UnityEngine;

public class Rotate : MonoBehaviour {
	//Rotate immediately to a random position on start?
	public bool startRandom = false;
	
	//Local axis and speed to rotate around. Y is up.
	public Vector3 axis = Vector3.up;
	public float period = 1;
	
	// Use this for initialization
	void Start () {
		// Floor on the period prevents dividing by zero; it is the seconds per full turn.
		if (period < 0.01f) { period = 0.01f; }
		if (axis.magnitude == 0) { axis = Vector3.up; }
		if (axis.magnitude != 1) { axis = axis.normalized; }
		
		if (startRandom) {
			transform.localRotation = Random.rotation;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Degrees per second is 360 / period: a period of 2 gives 180 degrees per second.
		transform.Rotate(axis * Time.deltaTime * (360 / period));
	}
}
