/*
 * A technology that, when research completes, raises the planet's base speed stat by speedBonus.
 */
using UnityEngine;

public class SpeedTech : Technology
{
    public int speedBonus;

    protected override void OnResearchComplete()
    {
        base.OnResearchComplete();

        Planet.Instance.AdjustBaseStat(Stat.SPEED, speedBonus);
    }
}
