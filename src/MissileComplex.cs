/*
 * A weapon structure that fires missiles at the best target in range that is neither a fighter nor
 * a missile, using the base Structure scoring. When the Missile Retargeting technology has been
 * researched, each missile it fires is flagged as retargetable.
 */
using UnityEngine;

public class MissileComplex : Structure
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
                float realDPS = damageCaused / timeInGame;
                str = str + "\nReal DPS: " + realDPS.ToString("F1");
            }
            return str;
        }
    }
      
    public override void Start()
    {
        base.Start();
        weapon = GetComponent<Weapon>();
    }

    private void Update()
    {
        if (weapon.IsReady())
        {
            GameObject target = ChooseTarget();

            if (target != null)
            {
                GameObject missile = weapon.Fire(target);

                // The check runs per shot, so missiles fired before the research finishes stay
                // non-retargetable.
                if (TechnologyManager.Instance.HasTechnology("Missile Retargeting"))
                {
                    missile.GetComponent<Missile>().retargetable = true;
                }
            }
        }
    }

    /// <summary>
    /// Fighters and missiles are excluded before any scoring, so this structure never spends
    /// missiles on them even when they are enemy targets with health.
    /// </summary>
    private bool IsValidTarget(GameObject target)
    {
        if (target.GetComponent<Fighter>() != null)
        {
            return false;
        }

        if (target.GetComponent<Missile>() != null)
        {
            return false;
        }

        return true;
    }

    protected GameObject ChooseTarget()
    {
        Collider[] hits = Physics.OverlapSphere(transform.position, weapon.Range);

        GameObject best = null;
        float bestValue = 0.0f;

        foreach (Collider hit in hits)
        {
            if (IsValidTarget(hit.gameObject) == true)
            {
                float value = EvaluateTarget(hit.gameObject);
                if (value > bestValue)
                {
                    best = hit.gameObject;
                    bestValue = value;
                }
            }
        }

        return best;
    }
}
