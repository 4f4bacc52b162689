/*
 * List item for one mission. SetData assigns Mission, which fills in the name, the image and the
 * row of stars. Each frame, Update colors the name and shows or hides the lock icon according to
 * whether the mission is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MissionSelection : SelectionItem<Mission> {
    public Text nameText;
    public Image image;
    public Image lockIcon;
    public Color shadedStarColor;
    public List<Image> stars;

    public Color lockedColor;
    public Color unlockedColor;

    private Mission mission;
    public Mission Mission {
        get {
            return mission;
        }
        set {
            mission = value;
            if (mission != null) {
                nameText.text = mission.missionName;
                image.sprite = mission.image;
                int i = 0;
                // Stars appear only for an unlocked mission. The first bestStars of them are white
                // and the rest use shadedStarColor, so bestStars 2 of 3 shades only the third.
                // This is set only when Mission is assigned, unlike the name color and lock icon.
                foreach (Image star in stars) {
                    if (mission.Progress.unlocked) {
                        star.gameObject.SetActive(true);
                    } else {
                        star.gameObject.SetActive(false);
                    }
                    if (i < mission.Progress.bestStars) {
                        star.color = Color.white;
                    } else {
                        star.color = shadedStarColor;
                    }
                    i++;
                }
            }
        }
    }

    public override void SetData(Mission data) {
        Mission = data;
    }

    private void Start() {

    }

    private void Update() {
        if (mission != null) {
            if (mission.Progress.unlocked) {
                nameText.color = unlockedColor;
                lockIcon.gameObject.SetActive(false);
            } else {
                nameText.color = lockedColor;
                lockIcon.gameObject.SetActive(true);
            }
        }

    }
}
