/*
 * A technology that, once researched, raises the planet's money earned per unit of population.
 */
using UnityEngine;

public class AdvancedEconomy : Technology
{
    public float econonmyBonus;

    protected override void OnResearchComplete()
    {
        base.OnResearchComplete();

        Planet.Instance.moneyPerPop += econonmyBonus;
    }
}
