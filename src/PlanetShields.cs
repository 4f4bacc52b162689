using UnityEngine;

public class PlanetShields : MonoBehaviour {

	public float lifetime;

	private Forcefield forcefield;

	public bool Active { get { return lifetime > 0.0f; } }

	// Use this for initialization
	void Start () {

		forcefield = GetComponent<Forcefield>();

		Planet.Instance.planetShields = this;

		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {


		lifetime -= Time.deltaTime;
		if(lifetime < 0.0f) lifetime = 0.0f;

		// The renderer shows only while the shield has lifetime left. The timer counts down in
		// scaled time, so pausing freezes it.
		if(lifetime > 0.0f) {
			renderer.enabled = true;
		}
		else {
			renderer.enabled = false;
		}

	}

	/// <summary>
	/// Only plays the forcefield hit effect. The damage value does not affect anything here.
	/// </summary>
	public void Discharge(float damage, Vector3 location) {

		forcefield.OnHit(location, 1f, 0.7f);

	}
}
