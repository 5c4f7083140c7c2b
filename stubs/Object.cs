// Stand-in for Unity (UnityEngine): objects, components, transforms and Unity's null.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public string name;

    // A destroyed object equals null and is false as a bool.
    public static bool operator ==(Object a, Object b)
    {
        bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
        return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object obj) => obj != null;

    // At the end of the frame in which t scaled seconds have passed.
    public static void Destroy(Object obj, float t = 0f) => PlayerLoop.destroys.Add((obj, Time.time + t));

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy is always active and gets no children; Unity copies the hierarchy and keeps the
        // copy of an inactive original inactive.
        var copy = new GameObject(original.name) { layer = original.layer };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.components.AddRange(original.components.Where(c => !(c is Transform)).Select(c => c.CopyTo(copy)));
        return copy;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public Transform transform { get; }

    // Inactive: out of frames and physics.
    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => all.Find(g => g.activeSelf && g.name == name);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
}

// A child follows its parent. Position and rotation are set on root objects.
public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new(1f, 1f, 1f);
    public Transform parent;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * new Vector3(localPosition.x * parent.localScale.x, localPosition.y * parent.localScale.y, 0f);
        // Stored as local even for a child; Unity converts a world position into the parent's
        // space.
        set => localPosition = value;
    }

    // What is set is normalized.
    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = value.normalized;
    }

    public Vector3 up => rotation * Vector3.up;

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}
