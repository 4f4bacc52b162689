using UnityEngine;

public class Realtime : SceneSingleton<Realtime> {

	private float delta;
	private float lastUpdate;

	/// <summary>
	/// Unscaled frame delta, which keeps UI fades running while Time.timeScale is 0 during pauses.
	/// </summary>
	public static float DeltaTime { get{ return Instance.delta; } }
	
	// Starts the clock now, so the first delta is one frame and not the time since startup.
	void Start () {
		lastUpdate = Time.realtimeSinceStartup;
	}

	// Update is called once per frame
	void Update () {


		// always use real-time since realDeltaTime is not exposed.
		delta = Time.realtimeSinceStartup - lastUpdate;

		// A negative delta is clamped to zero, so a reset clock cannot produce a negative step.
		if(delta < 0.0f)
			delta = 0.0f;

		lastUpdate = Time.realtimeSinceStartup;

	}
}
