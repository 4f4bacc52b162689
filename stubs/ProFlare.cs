// Stand-in for the lens-flare renderer package (ProFlare): keeps the flare's settings, draws nothing.
using UnityEngine;

public class ProFlare : MonoBehaviour
{
    public float GlobalScale = 100f;
    public float GlobalBrightness = 1f;
    public Color GlobalTintColor = Color.white;
}
