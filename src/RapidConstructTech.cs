/*
 * A technology that, when research completes, raises the planet's base build boost stat by
 * constructBonus.
 */
using UnityEngine;

public class RapidConstructTech : Technology
{
    public int constructBonus;

    protected override void OnResearchComplete()
    {
        base.OnResearchComplete();

        Planet.Instance.AdjustBaseStat(Stat.BUILD_BOOST, constructBonus);
    }
}
