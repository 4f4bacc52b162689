using UnityEngine;

public class TitleScreen : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Notifies the stats manager when the title screen opens.
        StatsManager.Instance.TitleScreen();
    }

    // Update is called once per frame
    void Update()
    {


    }
}
