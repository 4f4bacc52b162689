/*
 * A selection list filled at Start with one entry per mission in GameData.
 */
using UnityEngine;


public class MissionList : SelectionList<Mission> {
    protected override void Start() {
        base.Start();
        foreach (Mission m in GameData.Instance.missions) {
            AddEntry(m);
        }
    }
}
