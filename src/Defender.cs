using UnityEngine;

public class Defender : Enemy {
	protected override GameObject ChooseTarget(Weapon weapon) {
		//Find if any of the missiles having been shot at us.
		Collider[] c = Physics.OverlapSphere(transform.position, weapon.Range);
		foreach (Collider x in c) {
			Missile m = x.GetComponent<Missile>();
			// Only player missiles past 20 units of travel, so new launches are skipped; the first
			// found in range is chosen.
			if (m != null && m.owner == Health.Owner.Player && m.DistanceTraveled > 20.0f) {
				return x.gameObject;
			}
		}
		return null;
	}
}
