/*
 * Details panel for the mission picked in a list. SelectionChange takes a MissionSelection, and
 * assigning Mission fills the name, description, image and next-objective text. The panel fades in
 * only once a mission is set. The begin button is enabled only when the player's progress marks
 * the mission unlocked; a locked mission shows a lock icon and a replacement description. OnBegin
 * shows the loading panel and starts loading the mission's scene after a 1.5 s wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MissionDetails : MonoBehaviour {
    public Text missionName;
    public Text description;
    public Text reward;
    public Image image;

    public Image lockIcon;

    public GameObject loadingPanel;
    public Button button;

    private CanvasGroup group;
    private Mission mission;
    public Mission Mission {
        get {
            return mission;
        }
        set {
            mission = value;
            if (mission != null) {
                missionName.text = mission.missionName;
                description.text = mission.description;
                MissionObjective nextObj = mission.GetNextObjective();
                if (nextObj != null) {
                    reward.text = nextObj.description;
                } else {
                    // If there is no next objective, the reward label is cleared.
                    reward.text = string.Empty;
                }
                image.sprite = mission.image;
                MissionProgress progress = Player.Instance.GetProgress(mission.id);
                if (progress.unlocked) {
                    button.interactable = true;
                    lockIcon.gameObject.SetActive(false);
                } else {
                    button.interactable = false;
                    lockIcon.gameObject.SetActive(true);
                    description.text = "You have not unlocked this mission.";
                }
            }
        }
    }

    private void Start() {
        group = GetComponent<CanvasGroup>();
        group.alpha = 0;
    }

    private void Update() {
        // Alpha rises by one per second, so the fade lasts one second.
        if (Mission != null && group.alpha < 1) {
            group.alpha += Time.deltaTime;
        }
    }

    public void SelectionChange(MissionSelection selection) {
        Debug.Log(selection);
        Mission = selection.Mission;
    }

    public void OnBegin() {
        loadingPanel.gameObject.SetActive(true);
        StartCoroutine(LoadLevel());
    }

    private IEnumerator LoadLevel() {
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevelAsync(mission.sceneName);
    }
}
