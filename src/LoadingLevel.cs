/*
 * Fades its CanvasGroup in from 0 over half a second and appends " ." to the text every half
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingLevel : MonoBehaviour {
    public Text text;
    private CanvasGroup canvas;
    private float loadingTimer;

    private void Start() {
        canvas = GetComponent<CanvasGroup>();
        canvas.alpha = 0;
    }

    private void Update() {
        if (canvas.alpha < 1) {
            canvas.alpha += Time.deltaTime * 2;
        }
        loadingTimer += Time.deltaTime;
        if (loadingTimer > .5f) {
            text.text += " .";
            loadingTimer = 0;
        }
    }
}
