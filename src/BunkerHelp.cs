/*
 * Help that appears once an ion cannon exists but no bunker does. It clears as soon as a bunker is
 * standing or queued for building on any structure's cell.
 */
using UnityEngine;

public class BunkerHelp : HelpEvent
{
    public override bool IsTriggered()
    {
        bool doesHaveIon = false;
		bool doesHaveBunker = false;
		foreach(Structure structure in Planet.Instance.structures)
        {
            if (structure is IonCannon)
                doesHaveIon = true;
			if(structure is Bunker)
				doesHaveBunker = true;
			// A bunker still being built on a cell counts, so the hint neither triggers nor stays
			// up once one has been ordered.
			if(structure.cell.CurrentBuild is Bunker)
				doesHaveBunker = true;
        }
        if (doesHaveIon && !doesHaveBunker)
            return true;
		return false;
    }

	public override bool IsSatisfied()
	{
		foreach(Structure structure in Planet.Instance.structures)
		{
			if(structure is Bunker)
				return true;
			if(structure.cell.CurrentBuild is Bunker)
				return true;
		}
		// With no bunker found, the base returns false and the dialog stays up.
		return base.IsSatisfied();
	}
}
