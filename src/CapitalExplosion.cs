using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives a capital ship's death: spins the visual, ramps the flare along a curve, scatters delayed
/// blasts, then destroys itself.
/// </summary>
public class CapitalExplosion : MonoBehaviour {
	//The visual object for the ship.
	public GameObject visual;

	//The places where it explodes.
	public List<Transform> blastPoints;

	//The giant flare.
	public ProFlare flare;

	//The peak scale of the flare (captured from the actual value of the starting flare)
	public float peakFlare;

	//The lighting curve of the flare.
	public AnimationCurve flareCurve;

	//How long after death the visual effect goes away.
	public float visualDestructionDelay;

	//How long after death that the explosions play
	public float destructionDelay;
	
	//Prefab of the blasts
	public GameObject blastPrefab;

	//The rate at which it spins
	public float yaw;

	//True when the ship has been destroyed already.
	bool killed = false;

	//Time since death
	float timer = 0;

	void Start () {
		if (flare)
		{
			// Capture the authored flare scale as the peak, then hide the flare until death drives
			// it.
			peakFlare = flare.GlobalScale;
			flare.GlobalScale = 0;
		}
	}
	
	void Update () {
		if (killed)
		{
			//Spin
			visual.transform.Rotate(Vector3.forward, Time.deltaTime * yaw);
			timer += Time.deltaTime;
			if (flare)
			{
				// The curve is sampled over 0..1 of destructionDelay, so it spans the whole death
				// sequence, not just the visible part.
				flare.GlobalScale = flareCurve.Evaluate(timer / destructionDelay) * peakFlare;
			}
			if (timer > visualDestructionDelay)
			{
				// Runs every frame past the delay; SetActive(false) on an inactive object is
				// harmless.
				visual.SetActive(false);
			}
			//Actually kill it
			if (timer > destructionDelay)
			{
				Destroy(this.gameObject);
			}
		}
	}

	//Stuff to do when killed.
	public void OnKilled()
	{
		killed = true;
		if (flare != null)
		{
			flare.gameObject.SetActive(true);
		}

		//Make it explode in several places at various points during the visibility period.
		foreach(Transform t in blastPoints)
		{
			// Each blast point fires once at a random time while the visual is still shown.
			StartCoroutine(DelayedExplosion(t.position, Random.Range(0, visualDestructionDelay)));
		}
	}

	IEnumerator DelayedExplosion(Vector3 position, float delay)
	{
		yield return new WaitForSeconds(delay);
		Instantiate(blastPrefab, position, Quaternion.identity);
	}
}
