/*
 * A weapon structure that, each frame its weapon is ready, scans everything within weapon range
 * and fires at the collider that scores highest under the base Structure target evaluation. Its
 * summary adds range, damage, fire rate and the damage it has actually dealt per tick.
 */
using UnityEngine;

public class IonCannon : Structure
{
    public override string StatSummary
    {
        get
        {
            string str = base.StatSummary;
            if (weapon != null)
            {
                str = str + "\nRange: " + weapon.Range.ToString("F0");
                str = str + "\nDamage: " + weapon.damage;
                str = str + "\nFire Rate: " + weapon.FireRate;
                // timeInGame rises by one per Tick, so this is damage dealt per tick; for example
                // 300 damage over 60 ticks shows 5.0.
                float realDPS = damageCaused / timeInGame;
                str = str + "\nReal DPS: " + realDPS.ToString("F1");
            }
            return str;
        }
    }

    private void Update()
    {
        if (weapon.IsReady())
        {
            GameObject target = ChooseTarget();

            if (target != null)
            {
                weapon.Fire(target);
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
            // Because the best score starts at zero, targets scoring zero never win, so null is
            // returned when nothing in range scores above zero; on a tie the first hit found is
            // kept.
            if (value > bestValue)
            {
                best = hit.gameObject;
                bestValue = value;
            }
        }

        return best;
    }
}
