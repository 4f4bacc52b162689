/*
 * Runs a homing blast missile. It starts with a small random turn. Each Update it runs the base
 * logic and, if the target is gone and retargeting is allowed, takes the first enemy outside its
 * turning circles. It then steers with RotateTowards unless the target lies inside those circles,
 * which are widened by 10%. On impact it damages the hit object and then every other collider
 * within blastRadius. Damage falls off linearly with the distance to each collider's bounds, and
 * the amount dealt is reported to the firing weapon.
 */
using UnityEngine;

public class Missile : Projectile {
    public float blastRadius;
    public float turnRate;
    public bool laserTarget;
    public bool retargetable;

    protected override void Start() {
        base.Start();
        // Random.Range with int arguments excludes the maximum, so the initial turn is a whole
        // number of degrees from -30 to 29.
        transform.Rotate(transform.up, Random.Range(-30, 30));
    }

    public override void Update() {
        base.Update();
        if (target == null && retargetable) {
            Retarget();
        }

        if (target != null) {
            TrackTarget();
            // Velocity is set only while a target exists; without one, the missile keeps its
            // previous velocity.
            rigidbody.velocity = transform.forward * speed;
        }
    }

    protected override void Damage(GameObject go) {
        Health health = go.GetComponent<Health>();
        // Only objects with Health that belong to a different owner take damage.
        if (health != null && health.owner != owner) {

            Collider collider = go.GetComponent<Collider>();
            // Measuring to the nearest point on the collider's bounds means a large object is hit
            // at full strength when the blast is at its edge. A blast inside the bounds gives
            // distance 0 and full damage.
            Vector3 closestPoint = collider.ClosestPointOnBounds(transform.position);
            float distance = Vector3.Distance(transform.position, closestPoint);
            // Example: blastRadius 10 and distance 4 give proximity 0.6, so 60% of damage.
            // Anything at 10 or beyond is clamped to 0.
            float proximity = 1 - (distance / blastRadius);
            if (proximity <= 0) {
                proximity = 0;
            }

            float currentDamage = damage * proximity;
            // The value Health.Damage returns replaces the requested amount, and that is what gets
            // reported.
            currentDamage = health.Damage(currentDamage);

            if (firingWeapon != null) {
                // DontRequireReceiver lets the message go to weapons that have no OnDamageCaused
                // handler.
                firingWeapon.gameObject.SendMessage("OnDamageCaused", currentDamage, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    protected override void Impact(GameObject go) {
        Detonate();
        Collider[] colliders = Physics.OverlapSphere(transform.position, blastRadius);
        // The object hit is damaged first; the loop skips it so it is not hit twice.
        Damage(go);
        foreach (Collider c in colliders)
        {
            if (c.gameObject != go) {
                Damage(c.gameObject);
            }
        }
    }

    private void Retarget() {
        // Takes the first enemy in list order that is outside the turning circles, not the nearest
        // one.
        foreach (Enemy enemy in EnemyManager.Instance.enemies) {
            if (!InTurningRadius(enemy.gameObject)) {
                target = enemy.gameObject;
                // Example: 400 units travelled becomes 300.
                distanceTraveled = distanceTraveled * 0.75f;
                return;
            }
        }
    }

    private void TrackTarget() {
        if (!InTurningRadius(target)) {
            Vector3 targetDir = target.transform.position - transform.position;
            float step = turnRate * Mathf.Deg2Rad * Time.deltaTime;
            Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F);

            transform.rotation = Quaternion.LookRotation(newDir);
        }
    }

    private bool InTurningRadius(GameObject target) {
        // The 10% margin counts targets just outside the exact circle as unreachable.
        float r = GetTurningRadius() * 1.1f;
        bool inTurningRadius = false;

        Vector3 leftPos = transform.position + -transform.right * r;
        if (Vector3.Distance(target.collider.transform.position, leftPos) < r) {
            inTurningRadius = true;
        }

        Vector3 rightPos = transform.position + transform.right * r;
        if (Vector3.Distance(target.collider.transform.position, rightPos) < r) {
            inTurningRadius = true;
        }

        return inTurningRadius;
    }

    private float GetTurningRadius() {
        // Same turning-radius formula as Fighter: the full-turn time multiplied by speed, divided
        // by 2π.
        float turnTime = 360 / turnRate;
        float circumference = turnTime * speed;

        return circumference / (Mathf.PI * 2);
    }
}
