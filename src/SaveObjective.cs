/*
 * Objective that is satisfied when any object tagged objectTag exists at Evaluate, regardless of
 * winning or stars.
 */
using UnityEngine;

public class SaveObjective : MissionObjective {
    public string objectTag;

    public override void Evaluate () {
        GameObject obj = GameObject.FindGameObjectWithTag(objectTag);
        if (obj != null) {
            isSatisfied = true;
        }
    }
}
