/*
 * Shows one power-up as a UI button. Assigning PowerUp copies its icon into both images. Each
 * frame, the charge image fills by ChargePercent, and the button is interactable only while
 * IsReady.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpButton : SelectionItem<PowerUp> {
    public Image chargeImage;
    public Image coldImage;

    private PowerUp powerUp;
    public PowerUp PowerUp {
        get {
            return powerUp;
        }
        set {
            powerUp = value;
            coldImage.sprite = powerUp.icon;
            chargeImage.sprite = powerUp.icon;
        }
    }

    public override void SetData(PowerUp data) {
        PowerUp = data;
    }

    // Update is called once per frame
    void Update() {
        // Before SetData assigns a power-up, the button is left unchanged.
        if (PowerUp != null) {
            chargeImage.fillAmount = PowerUp.ChargePercent;
            if (PowerUp.IsReady) {
                button.interactable = true;
            } else {
                button.interactable = false;
            }
        }
    }
}
