/*
 * A projectile drawn as a line from its firing weapon to its current position, with the line
 * capped at maxLength. It is removed after its accumulated travel passes 1000. It reacts only to
 * hitting a Missile or ExterminatorMissile: one with a different owner is removed, and the hit
 * object is damaged in either case.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LaserBeam : Projectile {
    private LineRenderer line = null;
    public float maxLength;

    protected override void Start() {
        base.Start();
        line = GetComponent<LineRenderer>();
        // Both endpoints start at the spawn point, so the line is not drawn between stale
        // positions before the first Update.
        line.SetPosition(0, transform.position);
        line.SetPosition(1, transform.position);
    }

    public override void Update() {
        distanceTraveled += speed * Time.deltaTime;

        if (distanceTraveled > 1000) {
            Remove();
        }

        Vector3 startPos = firingWeapon.transform.position;

        Vector3 start2end = transform.position - startPos;
        // Example: with maxLength 5 and the projectile 8 units from the weapon, the start is moved
        // to 5 units behind the projectile along the beam.
        if (start2end.magnitude > maxLength) {
            startPos = transform.position - (start2end.normalized * maxLength);
        }
        
        line.SetPosition(0, startPos);
        line.SetPosition(1, transform.position);
    }

    protected override void Impact(GameObject go) {
        Projectile p = go.GetComponent<Projectile>();
        if (p is Missile || p is ExterminatorMissile) {
            if (p.owner != owner) {
                p.Remove();
            }
            Damage(go);
        } 
    }
}
