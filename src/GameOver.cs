/*
 * End-of-game screen that fades in after a delay. Setting Won picks the win or loss title and text
 * and a delay of 6 or 1, VictoryPoints fills the population, stars and reward, and NewGame loads
 * the title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {
	public string titleScene;
	public Text title;
	public Text text;

	public Text populationText;
	public System.Collections.Generic.List<Image> stars;
	public Color shadedStarColor;

	public Text rewardText;

	public string winTitle;
	public string winText;

	public string lossTitle;
	public string lossText;

	public float revealDelay;
	private float delayTimer = 0;

	private bool won = false;
	public bool Won {
		get { return won; }
		set {
			won = value;
			if (won) {
				title.text = winTitle;
				text.text = winText;
				revealDelay = 6;
			} else {
				title.text = lossTitle;
				text.text = lossText;
				revealDelay = 1;
			}
		}
	}

	public void VictoryPoints(int pop, int starCount, string reward) {
		populationText.text = "Surviving Population: " + pop + " M";
		int i = 0;
		foreach (Image star in stars) {
			// Stars before starCount are lit white and the rest are shaded; for example, starCount
			// 2 with three stars gives white, white, shaded.
			if (i < starCount) {
				star.color = Color.white;
			} else {
				star.color = shadedStarColor;
			}
			i++;
		}

		rewardText.text = reward;
	}

	private CanvasGroup group;
	// Use this for initialization
	void Start () {
		group = GetComponent<CanvasGroup>();
		group.alpha = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (delayTimer < revealDelay) {
			delayTimer += Realtime.DeltaTime;
			return;
		}

		// After the delay, alpha rises by half of each DeltaTime, so it reaches 1 about two units
		// later and is then clamped there.
		group.alpha += Realtime.DeltaTime / 2;
		if (group.alpha > 1) {
			group.alpha = 1;
		}
	}

	public void NewGame() {
		Application.LoadLevel (titleScene);
	}
}
