using UnityEngine;

/// <summary>
/// Applies immediately with no target selection.
/// </summary>
public class ShieldsPowerUp : PowerUp {
    //How long the shields will be active after being trigered (seconds)
    public float duration = 10; 

    public override void Trigger() {
        // Called directly, so base Update never subtracts cost or resets the cooldown for this
        // power-up.
        Activate(Vector3.zero);
    }

    public override bool Activate(Vector3 target) {
        // Adds to any remaining shield time rather than replacing it.
        Planet.Instance.planetShields.lifetime += duration;
        return base.Activate(target);
    }
}
