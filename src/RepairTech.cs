/*
 * A technology that, when research completes, raises the planet's base repair rate stat by
 * repairBonus, which Structure.Tick uses.
 */
using UnityEngine;

public class RepairTech : Technology
{
    public int repairBonus;

    protected override void OnResearchComplete()
    {
        base.OnResearchComplete();

        Planet.Instance.AdjustBaseStat(Stat.REPAIR_RATE, repairBonus);
    }
}
