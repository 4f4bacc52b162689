/*
 * Acts as a small craft. It pitches about its own right axis toward its target at turnRate degrees
 * per second and flies at constant speed. It fires projectilePrefab when pointed within 2 degrees,
 * inside fireRange, and once charge has built up for 1/fireRate seconds. It does not turn when the
 * target lies inside either of its turning circles, since a turn at this speed would not reach it.
 * Its Impact is empty, and OnKilled spawns an explosion that carries 90% of its velocity.
 */
using UnityEngine;

public class Fighter : Projectile {
    public GameObject projectilePrefab;
    public float fireRate;
    public float fireRange;
    public float turnRate;
    public float unveerDistance;

    private float angleToTarget;
    private float _currentTurnDir;

    /// <summary>
    /// Seconds accumulated since the last shot; Fire resets it to zero.
    /// </summary>
    private float charge;

    public override void Update() {
        if (target != null) {
            Vector3 toTarget = target.transform.position - transform.position;
            angleToTarget = Vector3.Angle(transform.forward, toTarget);
            TrackTarget();
            // Without a target, velocity is not updated, so the fighter keeps its last velocity.
            rigidbody.velocity = transform.forward * speed;
        }

        // Example: fireRate 2 needs 0.5 s of charge. After that, charge stops growing and a shot
        // is fired on the first frame where the aim and range conditions hold.
        if (charge < 1/fireRate) {
            charge += Time.deltaTime;
        } else {
            if (target != null) {
                float distanceToTarget = Vector3.Distance(transform.position, target.transform.position);

                if (angleToTarget < 2 && distanceToTarget < fireRange) {
                    Fire(target);
                }
            }
        }
    }

    protected override void Impact(GameObject go) {
    }

    public virtual GameObject Fire(GameObject target) {
        if (projectilePrefab == null) {
            return null;
        }
        GameObject o = Instantiate(projectilePrefab, transform.position, Quaternion.identity) as GameObject;
        o.transform.rotation = transform.rotation;
        Projectile fp = o.GetComponent<Projectile>();
        // The shot inherits this fighter's fire range as its maximum range, plus its damage and
        // target.
        fp.maxRange = fireRange;
        fp.damage = damage;
        fp.target = target;

        // Resetting here starts the next charge whenever Fire is called, including from overrides.
        charge = 0;

        return o;

    }

    public void OnKilled() {
        // Explosion because it blew up
        if (explosionPrefab != null) {
            GameObject o = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
            Rigidbody rb = o.GetComponent<Rigidbody>();
            if (rb != null) {
                // The explosion keeps most of the fighter's motion instead of appearing at rest.
                rb.velocity = rigidbody.velocity * 0.9f;
            }
        }
    }
    
    private void TrackTarget() {
        // A target inside a turning circle cannot be reached by turning, so the fighter holds its
        // heading until it has moved clear.
        if (!InTurningRadius(target)) {
            float step = turnRate * Time.deltaTime;

            Vector3 toTarget = target.transform.position - transform.position;

            //Determine if the target is to the left or right: a positive pitch about the
            //fighter's right axis swings its nose towards this side
            Vector3 side = Vector3.Cross(transform.right, transform.forward);
            // Mathf.Sign returns 1 for zero, so a target exactly on the plane turns the nose one
            // fixed way.
            float turnSign = Mathf.Sign(Vector3.Dot(toTarget, side));

            // Within 0.1 degrees of the target, no rotation is applied.
            if (angleToTarget > 0.1f) {
                float distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
                // When the target is 170 degrees or more behind and closer than unveerDistance,
                // the fighter keeps flying straight until the distance grows past unveerDistance,
                // then turns back.
                if (angleToTarget < 170f || distanceToTarget > unveerDistance) {
                    // Clamps the step to the remaining angle so the turn does not overshoot the
                    // target direction.
                    if (step > Mathf.Abs(angleToTarget)) {
                        step = Mathf.Abs(angleToTarget);
                    }
                    // Transform.Rotate defaults to local space, so this pitches about the
                    // fighter's own right axis.
                    transform.Rotate(Vector3.right * step * turnSign);
                }
            }
        }
    }
    
    /// <summary>
    /// Places two circles of radius r, centred r units to the left and right. A target inside
    /// either one is within the area the fighter cannot reach by turning at its current speed.
    /// </summary>
    private bool InTurningRadius(GameObject target) {
        float r = GetTurningRadius();
        bool intersects = false;
        Vector3 leftPos = transform.position + -transform.right * r;
        if (Vector3.Distance(target.collider.transform.position, leftPos) < r) {
            intersects = true;
        }

        Vector3 rightPos = transform.position + transform.right * r;
        if (Vector3.Distance(target.collider.transform.position, rightPos) < r) {
            intersects = true;
        }
       
        return intersects;
    }

    /// <summary>
    /// Full-turn time multiplied by speed gives the circumference; divided by 2π it gives the radius.
    /// </summary>
    private float GetTurningRadius() {
        // Example: turnRate 90 deg/s and speed 10 give a 4 s turn, a circumference of 40, and a
        // radius of about 6.37.
        float turnTime = 360 / turnRate;
        float circumference = turnTime * speed;

        return circumference / (Mathf.PI * 2);
    }
}
