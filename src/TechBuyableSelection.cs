/*
 * List entry for a technology: it looks up progress by item name and replaces the cost text with a
 * percentage while researching, then with Done once researched.
 */
using UnityEngine;

public class TechBuyableSelection : BuyableSelection {
	public Color researchingColor;

	protected override void Update () {
		base.Update ();
		Technology tech = buyable as Technology;
		Technology technology = TechnologyManager.Instance.GetTechnology(tech.itemName);
		if (technology != null) {
			if (technology.IsResearched) {
				cost.text = "Done";
				cost.color = Color.white;
			} else if (technology.ResearchPercent > 0) {
				cost.text = (int)(technology.ResearchPercent * 100) + " %";
				cost.color = researchingColor;
			}
		}
	}
}
