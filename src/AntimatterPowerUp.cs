/*
 * Launches an antimatter bomb from the planet grid's position, flattened onto the z = 0 plane,
 * toward the chosen point. It then adds the power-up cost to the Antimatter stat's spent total,
 * which AntimatterBlast divides into damage to get efficiency.
 */
using UnityEngine;

public class AntimatterPowerUp : PowerUp {
    public GameObject bombPrefab;

    public override bool Activate(Vector3 target) {
        Debug.Log("Activating antimatter bomb");

        GameObject o = Instantiate(bombPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        Vector3 start = Planet.Instance.planetGrid.transform.position;
        // Zeroing z keeps the bomb on the same plane as the selection point, which PowerUp also
        // projects to z = 0.
        start.z = 0;
        o.transform.position = start;
        AntimatterBomb bomb = o.GetComponent<AntimatterBomb>();
        bomb.target = target;

        WeaponStat amStat = StatsManager.Instance.GetWeaponStat("Antimatter");
        amStat.spent += this.cost;

        // No check here can fail, so activation succeeds whenever the base call does.
        return base.Activate(target);
    }
}
