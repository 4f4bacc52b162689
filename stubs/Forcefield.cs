// Stand-in for the shield-hit effect package (Forcefield): counts hits, shows nothing.
using UnityEngine;

public class Forcefield : MonoBehaviour
{
    public int hits;
    public Vector3 lastHitPoint;

    public void OnHit(Vector3 hitPoint, float hitSize, float strength)
    {
        hits++;
        lastHitPoint = hitPoint;
    }
}
