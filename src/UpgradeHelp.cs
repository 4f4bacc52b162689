/*
 * Prompts for an upgrade after minimumTime once a non-empty structure exists and none is above
 * level 1. It is dismissed as soon as any cell starts upgrading.
 */
using UnityEngine;

public class UpgradeHelp : HelpEvent {
	public float minimumTime;

    public override bool IsTriggered() {
		if(Mission.Instance.gameTime < minimumTime)
			return false;
		bool hasUpgraded = false;
		bool hasBuilt = false;
        foreach (Structure structure in Planet.Instance.structures) {
			// If this is an upgrading state, do not show help.
			if(structure.cell.IsUpgrading)
				return false;
			if(structure.level > 1)
				hasUpgraded = true;


			if(!(structure is EmptyStructure))
				hasBuilt = true;

        }
		if(hasBuilt && !hasUpgraded)
			return true;
        // The base returns true, so after minimumTime this triggers even when the checks above
        // fail, as long as no cell is upgrading.
        return base.IsTriggered();
    }

	public override bool IsSatisfied()
	{
		foreach(Structure structure in Planet.Instance.structures)
		{
			if(structure.cell.IsUpgrading)
				return true;
		}
		return base.IsSatisfied();
	}
}
