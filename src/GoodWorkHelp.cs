/*
 * Triggers once any structure has been upgraded past level 1, and never dismisses itself.
 */
using UnityEngine;

public class GoodWorkHelp : HelpEvent
{
	public override bool IsTriggered() {
		foreach(Structure structure in Planet.Instance.structures) {
			if(structure.level > 1)
				return true;
		}
		return false;
    }
}
