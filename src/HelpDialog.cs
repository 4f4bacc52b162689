/*
 * Shows one HelpEvent at a time: assigning HelpEvent fills in the title and text and starts a
 * fade-in, and Dismiss starts a fade-out. Fades step by Realtime.DeltaTime, so they keep running
 * while Mission.Paused holds timeScale at zero. The game notification bar is hidden once the
 * dialog is fully visible. After the fade-out plus minDelay it is shown again and HelpEvent is
 * cleared, which is what lets HelpSystem pick the next event.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDialog : MonoBehaviour
{

	public float fadeIn = 0.25f;
	public float fadeOut = 0.5f;

	/// <summary>
	/// Seconds the dialog stays empty after fading out before HelpEvent becomes null and another
	/// event can be shown.
	/// </summary>
	public float minDelay;

    public Text title;
    public Text content;

	private CanvasGroup canvasGroup;

	private bool hiding;
    private bool showing;

    private HelpEvent helpEvent;
    public HelpEvent HelpEvent
    {
        get { return helpEvent; } 
        set
        {
                // Assigning null only clears the event and leaves both fade flags as they were; a
                // non-null value cancels any fade-out in progress.
                helpEvent = value;
            if(helpEvent != null)
            {
                hiding = false;
                showing = true;
                title.text = helpEvent.title;
                content.text = helpEvent.text;
            }
        }
    }

	private float hideTimer;

	void Start()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0;
	}

	void Update()
	{
		if(hiding)
		{

			if(canvasGroup.alpha > 0)
			{
				// With fadeOut 0.5 and a 0.02 s frame, alpha drops by 0.04 per frame, so a full
				// fade takes about 25 frames.
				canvasGroup.alpha -= Realtime.DeltaTime / fadeOut;
				if(canvasGroup.alpha < 0)
					canvasGroup.alpha = 0;
			}
			else
			{
				if(hideTimer < minDelay)
				{
					hideTimer += Realtime.DeltaTime;
				}
				else
				{
					SceneSingleton<GameUICanvas>.Instance.gameNotification.gameObject.SetActive(true);
					hiding = false;
					helpEvent = null;
					hideTimer = 0;
				}

			}
		}
		if(showing)
		{
			if(canvasGroup.alpha < 1)
			{
				canvasGroup.alpha += Realtime.DeltaTime / fadeIn;
				if(canvasGroup.alpha > 1f)
					canvasGroup.alpha = 1f;
			}
			else
			{
				SceneSingleton<GameUICanvas>.Instance.gameNotification.gameObject.SetActive(false);
				showing = false;
			}
		}
	}

	public void Dismiss()
	{
		hiding = true;
		// The event is recorded as seen and the mission resumes right away, while the fade-out
		// continues afterwards.
		HelpSystem.Instance.DismissHelp(helpEvent);

	}

    public void OnToggle(Toggle toggle) {

        HelpSystem.Instance.helpEnabled = toggle.isOn;

    }

}
