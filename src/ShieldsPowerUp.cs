using UnityEngine;

/// <summary>
/// Applies immediately with no target selection.
/// </summary>
public class ShieldsPowerUp : PowerUp {
    //How long the shields will be active after being trigered (seconds)
    public float duration = 10; 

    public override void Trigger() {
        // Activates at once, taking the cost and restarting the charge as base Update does after
        // a selection.
        if (Activate(Vector3.zero)) {
            Planet.Instance.Money -= cost;
            timer = 0;
        }
    }

    public override bool Activate(Vector3 target) {
        // Adds to any remaining shield time rather than replacing it.
        Planet.Instance.planetShields.lifetime += duration;
        return base.Activate(target);
    }
}
