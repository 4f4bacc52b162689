using UnityEngine;

public class PowerUpHelp : HelpEvent
{
    // Activate after power ups are started
    public override bool IsTriggered()
    {
		// Counts UI children, so any entry in the power-up list counts as an active power-up.
		if(SceneSingleton<GameUICanvas>.Instance.powerUpList.transform.childCount > 0)
			return true;
        return false;
    }
}
