/*
 * When a power-up button is selected, shows its details and, if it is ready, calls Trigger so the
 * next click picks a target.
 */
using UnityEngine;

public class PowerUpList : SelectionList<PowerUp> {
    public DetailsPanel detailsPanel;

    public void SelectionChange(PowerUpButton button) {
        detailsPanel.ShowPowerUp(button.PowerUp);
        if (button.PowerUp.IsReady) {
            button.PowerUp.Trigger();
        }
    }
}
