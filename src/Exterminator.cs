using UnityEngine;

/// <summary>
/// Ranks targets only by low population and distance, ignoring tactical value and repair rate.
/// </summary>
public class Exterminator : Enemy {

	public override float EvaluateTarget(GameObject target, Weapon weapon) {
		float v = 0;
		Health health = target.GetComponent<Health>();
		Structure s = target.GetComponent<Structure>();
		if (health == null) { return 0; }
		if (s == null) { return 0; }
		if (health.owner != Health.Owner.Player) { return 0; } //Don't target enemies/neutral
		
		//Locations that have little population are better to target
		float population = Planet.Instance.GetStatValue(Stat.POPULATION_DEFENSE, s.cell);
		float defenseValue = Mathf.Pow(0.9f, population);
		// The 0.9^population bonus, worth 10 with no population.
		v += defenseValue * 10;
		
		//Range makes targeting more difficult
		float d = Vector3.Distance(transform.position, target.transform.position);
		if (d > weapon.Range) {
			return 0;
		}
		// A target at full range keeps half its score.
		float distanceValue = Mathf.Lerp(1, 0.5f, d/weapon.Range);
		v *= distanceValue;
		return v;
	}
}
