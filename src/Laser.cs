/*
 * A point-defense structure that targets only enemy missiles. Each frame its weapon is ready, it
 * picks the best missile in range, fires a beam, turns the beam toward the predicted intercept
 * point and marks the missile as a laser target.
 */
using UnityEngine;

public class Laser : Structure
{
    private void Update()
    {
        if (weapon.IsReady())
        {
            GameObject target = ChooseTarget();

            if (target != null)
            {
                GameObject laser = weapon.Fire(target);

                Rigidbody targetRB = target.rigidbody;
                if (targetRB != null)
                {
                    Rigidbody laserRB = laser.rigidbody;
                    LaserBeam laserBeam = laser.GetComponent<LaserBeam>();

                    // The beam is aimed at where the target will be when a beam moving at
                    // laserBeam.speed from the laser's position and velocity can reach it, not at
                    // the target's current position.
                    Vector3 aimPoint = Intercept.FirstOrderIntercept(laser.transform.position, laserRB.velocity, laserBeam.speed, targetRB.transform.position, targetRB.velocity);

                    laserBeam.transform.LookAt(aimPoint);

                    // Marking the missile makes EvaluateTarget score it zero, so later shots from
                    // this or other lasers go to missiles not yet claimed.
                    Missile targetMissile = target.GetComponent<Missile>();
                    if (targetMissile != null)
                    {
                        targetMissile.laserTarget = true;
                    }

                    ExterminatorMissile targetEMissile = target.GetComponent<ExterminatorMissile>();
                    if (targetEMissile != null)
                    {
                        targetEMissile.laserTarget = true;
                    }
                }
            }
        }
    }

    protected GameObject ChooseTarget()
    {
        Collider[] hits = Physics.OverlapSphere(transform.position, weapon.Range);

        GameObject best = null;
        float bestValue = 0.0f;

        foreach (Collider hit in hits)
        {
            float value = EvaluateTarget(hit.gameObject);
                       
            if (value > bestValue)
            {
                best = hit.gameObject;
                bestValue = value;
            }
        }

        return best;
    }

    public override float EvaluateTarget(GameObject target)
    {
        Projectile projectile = target.GetComponent<Projectile>();
        // Anything that is not a Missile or ExterminatorMissile scores zero, including objects
        // with no Projectile, since the type checks are false for null.
        if (!(projectile is Missile) && !(projectile is ExterminatorMissile))
        {
            return 0.0f;
        }

        if (projectile.owner != Health.Owner.Enemy)
        {
            return 0.0f;
        }

        if (projectile is ExterminatorMissile && (projectile as ExterminatorMissile).laserTarget == true)
        {
            return 0.0f;
        }

        if (projectile is Missile && (projectile as Missile).laserTarget == true)
        {
            return 0.0f;
        }

        // Missiles that have flown less than 20 units are not engaged yet.
        if (projectile.DistanceTraveled < 20.0f)
        {
            return 0.0f;
        }

        float value = projectile.damage;

        float distance = Vector3.Distance(transform.position, target.transform.position);

        if (distance > weapon.Range)
        {
            return 0.0f;
        }

        // Higher damage and nearer missiles score higher: damage 40 at distance 10 scores 4, and
        // at distance 20 scores 2.
        value /= distance;

        return value;
    }
}
