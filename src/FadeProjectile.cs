/*
 * Replaces the base Update with a fade. Travel is counted from speed, and once it exceeds maxRange
 * the material's _TintColor alpha drops over fadeOut seconds until the projectile removes itself.
 * A maxRange of zero or less disables the fade.
 */
using UnityEngine;

public class FadeProjectile : Projectile {
    public Renderer visual;
    public float fadeOut;

    public override void Update() {
        distanceTraveled += speed * Time.deltaTime;

        if (maxRange > 0 && distanceTraveled > maxRange) {
            Color c = visual.material.GetColor("_TintColor");
            // A fadeOut of zero or less is forced to 1 second so the division below has a positive
            // divisor.
            if (fadeOut <= 0) {
                fadeOut = 1;
            }
            c.a -= Time.deltaTime / fadeOut;
            if (c.a <= 0) {
                Remove();
            } else {
                visual.material.SetColor("_TintColor", c);
            }
        }
    }
}
