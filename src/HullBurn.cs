/*
 * Plays more burn effects as health drops. Burn i plays once damage exceeds (i+1)/(n+1). For
 * example, with 3 burns the thresholds are 0.25, 0.5 and 0.75, so 0.6 damage plays two.
 */
using UnityEngine;

public class HullBurn : MonoBehaviour {
	public Health health;
	public GameObject emitter;
	public float burnAt;
	public ParticleSystem[] hullBurns;
	
	void Start () {
		foreach(ParticleSystem ps in hullBurns) {
			ps.Stop(true);
		}
	}
	
	void Update () {
		float currentDamage = 1 - health.HealthPercent;
		for(int i = 0; i < hullBurns.Length; i++) {
			ParticleSystem ps = hullBurns[i];
			float threshold = ((float)i+1)/(hullBurns.Length+1);
			if (currentDamage > threshold) {
				if (!ps.isPlaying) {
					ps.Play(true);
				}
			} else {
				if (ps.isPlaying) {
					ps.Stop(true);
				}
			}
		}
	}
}
