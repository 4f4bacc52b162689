/*
 * Tints this label with disabledColor each frame while its parent Button is not interactable, and
 * otherwise restores the color the Text had at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonText : MonoBehaviour {
    public Color32 disabledColor;

    private Text text;
    private Button button;
    private Color32 normalColor;

    private void Start()
    {
        text = GetComponent<Text>();
        button = transform.parent.GetComponent<Button>();
        normalColor = text.color;
    }

    private void Update()
    {
        if (!button.interactable)
        {
            text.color = disabledColor;
        }
        else
        {
            text.color = normalColor;
        }
    }

}
