/*
 * Static helpers that the scene builders use to create GameObjects and set up their components in
 * a single expression. Obj makes an object, with an optional RectTransform and parent. Add
 * attaches a component and runs an optional setter on it. Child, Label, Picture and Press layer
 * these to build UI pieces, and Body, Particles and Hull do the same for physics, particles and
 * health.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Scene-building helpers: objects, components, labels, pictures, buttons and bodies.</summary>
public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool rect = false)
    {
        // A RectTransform is created only when rect is true; Child always asks for one and
        // Particles never does.
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // worldPositionStays false keeps the child's local position, rotation and scale as created
        // instead of adjusting them to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        // The setter runs before the component is returned, so callers can fold all configuration
        // into the call that creates it.
        set?.Invoke(c);
        return c;
    }

    public static T Child<T>(GameObject parent, string name, Action<T> set = null) where T : Component
    {
        return Add(Obj(name, parent, true), set);
    }

    public static Text Label(GameObject parent, string name, string text = "")
    {
        return Child<Text>(parent, name, t => t.text = text);
    }

    public static Image Picture(GameObject parent, string name, string sprite = null)
    {
        return Child<Image>(parent, name, i => i.sprite = sprite == null ? null : Art(sprite));
    }

    public static Button Press(GameObject parent, string name, UnityAction onClick, string label = null)
    {
        Button b = Child<Button>(parent, name);
        if (onClick != null) b.onClick.AddListener(onClick);
        // The label child is named "Text", and Greyed finds it by that name, so a button that will
        // be greyed needs a label here.
        if (label != null) Label(b.gameObject, "Text", label);
        return b;
    }

    /// <summary>Greys the button's label while the button is not interactable.</summary>
    public static Button Greyed(Button b)
    {
        Add<ButtonText>(b.transform.Find("Text").gameObject, t => t.disabledColor = Color.gray);
        return b;
    }

    public static Sprite Art(string name) { return Sprite.Create(name); }

    public static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

    public static SphereCollider Body(GameObject go, float radius, bool trigger, bool rigid, bool kinematic = false)
    {
        // The Rigidbody is added only when rigid is true; the sphere collider is added in every
        // case.
        if (rigid) Add<Rigidbody>(go, r => r.isKinematic = kinematic);
        return Add<SphereCollider>(go, c => { c.radius = radius; c.isTrigger = trigger; });
    }

    public static ParticleSystem Particles(GameObject parent, string name, bool loop, float duration = 1f, float lifetime = 1f, float rate = 10f)
    {
        return Add<ParticleSystem>(Obj(name, parent), p =>
        {
            p.loop = loop;
            p.duration = duration;
            p.startLifetime = lifetime;
            p.emissionRate = rate;
        });
    }

    public static Health Hull(GameObject go, Health.Owner owner, int maxHealth, float tacticalValue = 1f, bool destructible = true)
    {
        // An existing Health is reused, so calling Hull on an object that already has one
        // overwrites its settings instead of adding a second.
        Health h = go.GetComponent<Health>() ?? go.AddComponent<Health>();
        h.owner = owner;
        h.maxHealth = maxHealth;
        h.tacticalValue = tacticalValue;
        h.destructible = destructible;
        return h;
    }
}
