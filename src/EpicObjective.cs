using UnityEngine;

public class EpicObjective : MissionObjective
{


	/// <summary>
	/// Overrides the base Start to grant every technology at mission start.
	/// </summary>
	protected override void Start () {

        // add all techs for developer mode protoyping
		foreach(Technology tech in GameData.Instance.technologies){
			SceneSingleton<GameUICanvas>.Instance.technologyList.AddEntry(tech);
		}
	}

}
