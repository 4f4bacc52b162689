using UnityEngine;

/// <summary>
/// Bursts into a number of trails, each with a random direction and the same speed.
/// </summary>
public class Firework : MonoBehaviour {
	public GameObject trailPrefab;
	public int trails;
	public float trailSpeed;
	
	// Use this for initialization
	void Start () {
		for (int i = 0; i < trails; i++) {
			GameObject trail = Instantiate(trailPrefab, transform.position, Random.rotation) as GameObject;
			Rigidbody body = trail.GetComponent<Rigidbody>();
			// The trail prefab must have a Rigidbody, or this throws.
			body.velocity = trail.transform.forward * trailSpeed;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
