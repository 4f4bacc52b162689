using UnityEngine;

/// <summary>
/// A small ship's death: tumble around a random axis, then destroy after destroyDelay.
/// </summary>
public class ShipExplosion : MonoBehaviour {
	//The visual object for the ship.
	public GameObject visual;

	//The rate at which it spins
	public float rotationSpeed;

	//How long after death that the explosions play
	public float destroyDelay;

	//True when the ship has been destroyed already.
	bool killed = false;

	//Time since death
	float destroyTimer = 0;

	//The axis it spins around
	Vector3 spin;

	void Update () {
		if (killed)
		{
			//Spin
			visual.transform.Rotate(spin, Time.deltaTime * rotationSpeed);
			destroyTimer += Time.deltaTime;
			//Actually kill it
			if (destroyTimer > destroyDelay)
			{
				Destroy(this.gameObject);
			}
		}
	}

	//Stuff to do when killed.
	public void OnKilled()
	{
		killed = true;
		// Random vector used as the spin axis; Rotate applies it as the axis direction.
		spin = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f));
	}
}
