// Stand-in for the engine's visual and sound parts (UnityEngine): they keep their state and
// simulate particles and playback time, but draw and play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        // The first use gives this renderer its own copy, as the engine does.
        public Material material
        {
            get
            {
                // The copy keeps the source's name, while Unity's instance gets (Instance) added
                // to it.
                if (!ownMaterial) sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Sprite : Object
    {
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float playedFor = -1;

        public bool isPlaying { get { return playedFor >= 0; } }
        public void Play() { playedFor = 0; }
        public void Stop() { playedFor = -1; }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!isPlaying) return;
            playedFor += deltaTime;
            float length = clip == null ? 1f : clip.length;
            if (playedFor >= length) playedFor = loop ? 0 : -1;
        }

        /// <summary>
        /// Does nothing here. Unity makes a temporary object with an AudioSource at the position,
        /// plays the clip and destroys the object when done.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    /// <summary>Emits particles at emissionRate while playing; each lives startLifetime seconds.</summary>
    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 1f;
        public float startLifetime = 1f;
        public float emissionRate = 10f;
        public bool playOnAwake = true;
        public bool enableEmission = true;
        bool playing, begun;
        float elapsed, owed;
        readonly List<float> ages = new List<float>();

        public bool isPlaying { get { return playing; } }
        public int particleCount { get { return ages.Count; } }

        public void Play(bool withChildren = true)
        {
            begun = true;
            playing = true;
            elapsed = 0;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop(bool withChildren = true)
        {
            begun = true;
            playing = false;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        void ForChildren(Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this)) action(p);
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!begun && playOnAwake) Play(false);
            begun = true;
            for (int i = 0; i < ages.Count; i++) ages[i] += deltaTime;
            ages.RemoveAll(a => a >= startLifetime);
            if (!playing) return;
            elapsed += deltaTime;
            if (!loop && elapsed > duration)
            {
                if (ages.Count == 0) playing = false;
                return;
            }
            if (!enableEmission) return;
            owed += emissionRate * deltaTime;
            for (; owed >= 1; owed--) ages.Add(0);
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Interpolates linearly between keys and holds the end values beyond them.</summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // Unity curves follow each key's tangents, which are smooth by default, so
                    // values between keys differ from this straight line. At the keys themselves
                    // the values match.
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
