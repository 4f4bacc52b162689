/*
 * Steers a homing bomb toward a fixed world point set by AntimatterPowerUp. Each frame it turns
 * toward the point at up to turnRate degrees per second, moves at constant speed along its new
 * facing, and flickers its flare alpha. Once within 1 unit of the point, it spawns explosionPrefab
 * and passes its own damage to the blast as maxDamage, then removes itself and leaves its
 * particles to finish.
 */
using UnityEngine;

public class AntimatterBomb : MonoBehaviour {
    public Vector3 target;
    public float speed;
    public float turnRate;
    public float damage;

    public GameObject explosionPrefab;

    private ProFlare flare;
    private float peakBrightness;

    void Start() {
        flare = GetComponent<ProFlare>();
        if (flare != null) {
            peakBrightness = flare.GlobalBrightness;
        }
    }
    
    void Update() {
        TrackTarget();
        // Velocity is reassigned after each turn, so the bomb always travels along its current
        // forward at exactly speed.
        rigidbody.velocity = transform.forward * speed;
        Flicker();
        if (Vector3.Distance(transform.position, target) < 1) {
            Detonate();
        }
    }

    private void Detonate() {
        GameObject o = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
        AntimatterBlast blast = o.GetComponent<AntimatterBlast>();
        // The blast scales this value down as it expands, so it is the damage at the instant of
        // detonation.
        blast.maxDamage = damage;
        Remove();
    }
    
    private void TrackTarget() {
        Vector3 targetDir = target - transform.position;
        // RotateTowards takes radians, so the degree rate is converted; for example, turnRate 90
        // over a 0.02 s frame gives about 0.0314 rad (1.8 degrees). The 0 magnitude delta keeps
        // the direction's length unchanged.
        float step = turnRate * Mathf.Deg2Rad * Time.deltaTime;
        Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F);

        transform.rotation = Quaternion.LookRotation(newDir);
    }

    private void Flicker() {
        if (flare != null) {
            // On about 80% of frames the alpha is a random value between half and full
            // peakBrightness; otherwise it is full. Only the alpha of the tint changes.
            if (Random.Range(0, 1f) < 0.8f) {
                flare.GlobalTintColor = new Color(flare.GlobalTintColor.r, flare.GlobalTintColor.g, flare.GlobalTintColor.b, Random.Range(peakBrightness / 2, peakBrightness));
            } else {
                flare.GlobalTintColor = new Color(flare.GlobalTintColor.r, flare.GlobalTintColor.g, flare.GlobalTintColor.b, peakBrightness);
            }
        }
    }

    protected void Remove() {
        // We send the particles off to die on their own while the projectile is destroyed
        ParticleSystem[] childEffects = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in childEffects) {
            ps.Stop();
            ps.transform.parent = null;
            Destroy(ps.gameObject, 8); // Deparented particle effects are automatically destroyed after 8 seconds
        }
        Destroy(gameObject);
        return;
    }
}
