using UnityEngine;

[ExecuteInEditMode]
public class MissionEvaluator : MonoBehaviour
{
    /// <summary>
    /// Inspector-only data. The empty Update runs in edit mode and does nothing.
    /// </summary>
    public int missionDuration;
    public int maxPopulation;

    // Update is called once per frame
    void Update()
    {
    }
}
