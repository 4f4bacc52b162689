// Stand-in for the engine's UI (UnityEngine.UI) and events (UnityEngine.Events): texts, images,
// buttons and toggles with their listeners. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        [SerializeField] internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() { calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (Delegate d in calls.ToArray()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in calls.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;

        public static ColorBlock defaultColorBlock
        {
            // Unity's default block uses light grays for highlighted and pressed and a
            // half-transparent gray for disabled, not these plain colours.
            get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray }; }
        }
    }

    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Behaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn = true;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, InvalidData }

    /// <summary>Stand-in for the analytics service: logs each event with its data and sends nothing.</summary>
    public static class UnityAnalytics
    {
        static bool started;

        public static AnalyticsResult StartSDK(string projectId)
        {
            // The project id is ignored and any value gives Ok. The real service uses it to tie
            // events to a project.
            started = true;
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (!started) return AnalyticsResult.NotInitialized;
            var parts = new List<string>();
            foreach (var pair in eventData) parts.Add(pair.Key + "=" + pair.Value);
            Debug.Log("Analytics event '" + customEventName + "': " + string.Join(", ", parts));
            return AnalyticsResult.Ok;
        }
    }
}
