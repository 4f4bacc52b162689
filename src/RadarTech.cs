/*
 * A technology that, when research completes, raises the planet's base fire range stat by
 * rangeBonus.
 */
using UnityEngine;

public class RadarTech : Technology
{
    public int rangeBonus;

    protected override void OnResearchComplete()
    {
        base.OnResearchComplete();

        Planet.Instance.AdjustBaseStat(Stat.FIRE_RANGE, rangeBonus);
    }
}
