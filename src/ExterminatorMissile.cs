/*
 * A projectile whose damage reduces a Structure's population through PopulationDamage instead of a
 * Health component; a hit object without a Structure only logs a warning.
 */
using UnityEngine;

public class ExterminatorMissile : Projectile {
    public bool laserTarget;

    protected override void Damage(GameObject go) {
        Structure structure = go.GetComponent<Structure>();
        if (structure == null) {
            Debug.LogWarning("Expected damage target to have structure, didn't");
            return;
        }

        structure.PopulationDamage(damage);
    }
}
