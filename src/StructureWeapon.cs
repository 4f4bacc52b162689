/*
 * Scales a structure weapon's range and fire rate by the FIRE_RANGE and SPEED stats of its cell,
 * which are read as percentages.
 */
using UnityEngine;

public class StructureWeapon : Weapon
{
    // cached for speed
	private Structure structure;

	public override float Range {
		get {
			// A stat of 25 gives a multiplier of 0.25, so a base range of 4 becomes 5. Dividing by
			// 100f keeps the fractional part.
			float multiplier = Planet.Instance.GetStatValue(Stat.FIRE_RANGE, structure.cell) / 100f;
			return base.Range * (1f + multiplier);
		}
	}

    public override float FireRate
    {
		get {
			float multiplier = Planet.Instance.GetStatValue(Stat.SPEED, structure.cell) / 100f;
			return base.FireRate * (1f + multiplier);
		}
    }

	protected override void Start()
	{
		base.Start();
		structure = GetComponent<Structure>();
	}
}
