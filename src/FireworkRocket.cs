/*
 * Launches upward at 25 units per second with a random sideways drift. Once it passes a random
 * altitude between minHeight and maxHeight, it plays its sound, spawns a randomly chosen
 * explosion, and removes itself.
 */
using UnityEngine;

public class FireworkRocket : MonoBehaviour {
	public GameObject[] explosions;
	public float	minHeight;
	public float	maxHeight;
	public AudioClip sound;
	
	float burstAltitude;
	// Use this for initialization
	void Start () {
		rigidbody.velocity = new Vector3(Random.Range(-5f, 5f), 25, 0);
		burstAltitude = Random.Range(minHeight, maxHeight);
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.position.y > burstAltitude) {
			int idx = Random.Range(0, explosions.Length);
			GameObject g = explosions[idx];
			AudioSource.PlayClipAtPoint(sound, transform.position);
			Instantiate(g, transform.position, Quaternion.identity);
			
			Remove();
		}
	}

	public void Remove() {
		//Stop the rocket emission
		ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>();
		// Unparenting lets existing trail particles fade out over 8 seconds instead of
		// disappearing with the rocket.
		foreach (ParticleSystem p in ps) {
			p.Stop();
			p.transform.parent = null;
			Destroy(p.gameObject, 8.0f);
		}
		Destroy(gameObject);
	}
}
