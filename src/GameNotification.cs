/*
 * Shows one message in the attached Text and fades it out. Setting Notification sets the text and
 * color, and it needs Start to have fetched the Text first. Update then removes 0.33 alpha per
 * unit of Realtime.DeltaTime, so a fully opaque message fades out in about three units.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameNotification : MonoBehaviour {
	private Text text;
	
	private Notification notification;
	
	public Notification Notification {
		get { return notification; }
		set {
			notification = value;
			text.text = notification.text;
			text.color = notification.color;
		}
	}

	public void ShowNotification (string text, Color color) {
		Notification = new Notification (text, color);
	}

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		text.color = Color.clear;
	}

	void Update () {
		Color color = text.color;
		if (color.a > 0) {
			color.a -= Realtime.DeltaTime * .33f;
		}
		text.color = color;
	}
}

public struct Notification {
	public string text;
	public Color color;
	
	public Notification(string txt, Color c) {
		text = txt; color = c;
	}
}
