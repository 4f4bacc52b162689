using UnityEngine;

/// <summary>
/// Moves with a set velocity, fades its light and flare, and destroys itself once its particles
/// have all died.
/// </summary>
public class Explosion : MonoBehaviour {
	//Fraction of the light intensity kept each frame
	public float lightDecay = 0.95f;
	
	Vector3 _velocity;
	Light _light;
	ProFlare _flare;
	ParticleSystem[] particleSystems;
	
	//Flag that determines when all the particles have expired
	bool started = false;
	
	// Use this for initialization
	void Start () {
		_light = gameObject.GetComponent<Light>();
		_flare = gameObject.GetComponent<ProFlare>();
		particleSystems = GetComponentsInChildren<ParticleSystem>();
		// With no particle systems the object would never be destroyed, so the script disables
		// itself instead.
		if (particleSystems.Length == 0) {
			Debug.LogWarning(this + " not attached to a particle system.");
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += _velocity * Time.deltaTime;
		
		if (_light != null) {
			//Fade the light
			_light.intensity = _light.intensity * lightDecay;
			if (_light.intensity < 0.01f) {
				_light.intensity = 0;
			}
			
			//Make the flare match the light. There's no way to detect disabled components
			//so we need to clean things up every frame
			if (_flare != null) {
				if (_light.intensity > 0) {
					_flare.enabled = true;
					Color col = _flare.GlobalTintColor;
					// Flare alpha follows the light intensity, so the flare fades with it.
					col.a = _light.intensity;
					_flare.GlobalTintColor = col;
				} else {
					_flare.enabled = false;
				}
			}
		}
		AutoDestroy();
	}
	
	public void SetVelocity(Vector3 v) {
		_velocity = v;
	}
	
	void AutoDestroy() {
		//The burden of proof that particles exist is on particle systems.
		//Until we see one that definitely has particles, we won't take action.
		if (!started) {
			foreach (ParticleSystem p in particleSystems) {
				if (p.particleCount > 0) {
					// Stays true once set; destruction waits until at least one particle has been
					// seen.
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
