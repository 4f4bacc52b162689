/*
 * Base class for player power-ups. The timer charges up to coolDown. Trigger opens target
 * selection, and the next left click is projected to the z = 0 plane and passed to Activate. If
 * Activate succeeds, the cost is taken from Planet money, selection ends, and the cooldown
 * restarts; if it fails, selection just ends with no charge. Subclasses override Activate for the
 * effect, Update for timed effects (calling base.Update first), and GetStatModifier to change
 * stats while attached.
 */
using UnityEngine;

public abstract class PowerUp : MonoBehaviour {
    public Sprite icon;
    public new string name;
    public string description;
    public string activationString;
    public AudioClip triggerSound;
    public AudioClip activateSound;

    //How long it takes to charge up
    public float coolDown;
    /// <summary>
    /// Seconds charged, from 0 up to coolDown; it equals coolDown when the power-up is ready.
    /// </summary>
    protected float timer;
    
    /// <summary>
    /// Real time at which Trigger was called, used to ignore a click that comes too soon after it.
    /// </summary>
    private float selectionTimer;

    //How much it costs
    public int cost;

    private bool selectingTarget;

    /// <summary>
    /// Set by subclasses while a timed effect is running.
    /// </summary>
    protected bool active;

    // Use this for initialization
    void Start() {
        // Starts fully charged, so the power-up can be used right away.
        timer = coolDown;
    }

    public float ChargePercent {
        get {
            // A cooldown of zero or less reports as fully charged, which also avoids dividing by
            // zero.
            if (coolDown <= 0) {
                return 1;
            }
            return timer / coolDown;
        }
    }

    public bool IsSelecting {
        get {
            return selectingTarget;
        }
    }

    public bool IsActive {
        get {
            return active;
        }
    }

    public bool IsReady {
        get {
            // Ready needs a full charge, enough money, and no selection already in progress.
            if (timer < coolDown) {
                return false;
            }
            if (cost > Planet.Instance.Money) {
                return false;
            }
            if (selectingTarget) {
                return false;
            }
            return true;
        }
    }

    // Update is called once per frame
    public virtual void Update () {
        if (timer < coolDown) {
            timer += Time.deltaTime;
            // Clamps overshoot; for example, coolDown 5 with timer 4.99 plus a 0.02 s frame
            // becomes 5.
            if (timer > coolDown) {
                timer = coolDown;
            }
        }

        if (selectingTarget && Input.GetMouseButtonDown(0)) {
            // Uses real time, which is unaffected by timeScale. A click within 0.1 s of Trigger is
            // ignored and selection stays open.
            if (Time.realtimeSinceStartup - selectionTimer < 0.1f) {
                Debug.Log("too soon, ignoring trigger");
                return;
            }
            Vector3 pos = GetSelectionCoordinates();
            if (Activate(pos)) {
                // Money is deducted only after Activate succeeds.
                Planet.Instance.Money -= cost;
                selectingTarget = false;
                timer = 0;
            } else {
                selectingTarget = false;
            }
        }
    }

    public virtual void Trigger() {
        selectingTarget = true;
        selectionTimer = Time.realtimeSinceStartup;
        if (triggerSound != null) {
            AudioSource.PlayClipAtPoint(triggerSound, Camera.main.transform.position);
        }
    }

    /// <summary>
    /// Plays the activation sound at the power-up's position and always succeeds. Overrides call it
    /// last to report success.
    /// </summary>
    public virtual bool Activate(Vector3 target) {
        if (activateSound != null) {
            AudioSource.PlayClipAtPoint(activateSound, transform.position);
        }
        return true;
    }

    /// <summary>
    /// No stat change by default.
    /// </summary>
    public virtual int GetStatModifier(Stat stat) {
        return 0;
    }

    /// <summary>
    /// Determines the coordinates on the Z == 0 plane that the user
    /// had their cursor over.
    /// </summary>
    /// <returns>The selection coordinates.</returns>
    private Vector3 GetSelectionCoordinates() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Uses the ray's origin with z set to 0. Under an orthographic camera this origin has the
        // cursor's world x and y.
        Vector3 mousePos = ray.origin;
        mousePos.z = 0;

        return mousePos;
    }
}
