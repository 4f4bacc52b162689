/*
 * Help that appears after minimumTime and is dismissed as soon as the technology manager has any
 * child entry.
 */
using UnityEngine;

public class TechHelp : HelpEvent {
	public override bool IsTriggered() {
		if(Mission.Instance.gameTime < minimumTime)
			return false;
		if(TechnologyManager.Instance.transform.childCount == 0)
			return true;
		// The base returns true, so once minimumTime has passed this triggers whatever the child
		// count is.
		return base.IsTriggered();
    }

	public override bool IsSatisfied()
	{
		if(TechnologyManager.Instance.transform.childCount > 0)
			return true;
		return base.IsSatisfied();
	}

	public float minimumTime;
}
