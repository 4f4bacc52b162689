/*
 * Fades its CanvasGroup from 0 to 1 over fadeIn seconds, so 2 adds 0.5 per second. A fadeIn of 0
 * or less shows it at once.
 */
using UnityEngine;

public class MissionPanel : MonoBehaviour {
    private CanvasGroup group;
    public float fadeIn = 1f;


    private void Start() {
        group = GetComponent<CanvasGroup>();
        group.alpha = 0;
    }

    private void Update() {
        Debug.Log(Time.timeScale);
        if (group.alpha < 1) {
            if (fadeIn <= 0f) {
                group.alpha = 1f;
            } else {
                group.alpha += (1f / fadeIn) * Time.deltaTime;
            }
        }
    }
}
