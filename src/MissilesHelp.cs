/*
 * Triggers once the technology named "Missiles" has been acquired.
 */
using UnityEngine;

public class MissilesHelp : HelpEvent
{
	public override bool IsTriggered() {
		if(TechnologyManager.Instance.HasTechnology("Missiles"))
			return true;
		return false;
    }
}
