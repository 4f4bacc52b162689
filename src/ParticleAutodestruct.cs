using UnityEngine;

/// <summary>
/// Destroys its object once every child particle system has no live particles left.
/// </summary>
public class ParticleAutodestruct : MonoBehaviour {
	private ParticleSystem[] particleSystems;

	//Flag that determines when all the particles have expired
	bool started = false;
	
	// Use this for initialization
	void Start () {
		particleSystems = GetComponentsInChildren<ParticleSystem>();
		if (particleSystems.Length == 0) {
			Debug.LogWarning(this + " not attached to a particle system.");
			enabled = false;
		}
	}

	public void Stop() {
		foreach(ParticleSystem p in particleSystems) {
			// Stops new particles only; the ones already alive finish, then Update removes the
			// object.
			p.enableEmission = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		//The burden of proof that particles exist is on particle systems.
		//Until we see one that definitely has particles, we won't take action.
		if (!started) {
			// Nothing happens until some particle has been seen, so an object that has not emitted
			// yet is not destroyed at once.
			foreach (ParticleSystem p in particleSystems) {
				if (p.particleCount > 0) {
					started = true;
				}
			}
		}
		
		//For false negatives, we'll still destroy at some point in case early stats
		//get fed.
		if (started) {
			int c = 0;
			foreach (ParticleSystem p in particleSystems) {
				c += p.particleCount;
			}
			if (c == 0) {
				Destroy(gameObject);
			}
		}
	}
}
