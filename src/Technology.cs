/*
 * A purchasable research item that advances with game time while its object exists. Once progress
 * reaches researchTime, it marks itself researched and passes its unlocks to TechnologyManager.
 * Subclasses override OnResearchComplete, calling the base first, to apply their own bonuses.
 */
using UnityEngine;

public class Technology : Buyable
{
    public float researchTime;
    public GameObject structureUnlocked;
    public GameObject techologyUnlocked;
    public GameObject powerUpUnlocked;
    
    private float researchProgress;
    private bool isResearched;

    public bool IsResearched
    {
        get
        {
            return isResearched;
        }
    }

    public float ResearchPercent
    {
        get
        {
            // Progress over the total time: 15 of 60 seconds gives 0.25.
            return researchProgress / researchTime;
        }
    }

    protected virtual void OnResearchComplete()
    {
        isResearched = true;

        TechnologyManager.Instance.CompleteResearch(this);
    }

    protected virtual void Update()
    {
        // The flag stops progress and makes completion run only once.
        if (isResearched == false)
        {
            researchProgress += Time.deltaTime;

            if (researchProgress >= researchTime)
            {
                OnResearchComplete();
            }
        }
    }
}
