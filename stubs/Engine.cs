// Stand-in for Unity (UnityEngine): time, input, camera, sound, animator, attributes, the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Time
{
    public static float time, deltaTime, unscaledDeltaTime, timeScale = 1f, fixedDeltaTime = 0.02f;
}

// Set by the host; a press lasts one frame.
public static class Input
{
    public static Vector3 mousePosition;
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<string> buttonsDown = new();

    /// <summary>
    /// Unity throws for an axis that is not set up; this stub gives 0.
    /// </summary>
    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
}

public static class Screen
{
    /// <summary>
    /// Fixed at 800 by 600 in this stub; Unity reports the actual screen size.
    /// </summary>
    public static int width => 800;
    public static int height => 600;
}

// Orthographic.
public class Camera : Behaviour
{
    public float orthographicSize = 5f;

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        float unit = 2f * orthographicSize / Screen.height;
        return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
    }
}

public class AudioSource : Behaviour
{
    /// <summary>
    /// Prints a line naming the object instead of playing a clip, as Unity would.
    /// </summary>
    public void Play() => Console.WriteLine("sound: " + gameObject.name);
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> bools = new();

    public void SetBool(string name, bool value) => bools[name] = value;

    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}

public class SerializeField : Attribute
{
}

public class SpaceAttribute : Attribute
{
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

public class WaitForSeconds
{
    public WaitForSeconds(float seconds)
    {
    }
}

public static class PlayerLoop
{
    internal static readonly List<(Object obj, float due)> destroys = new();
    static float pending;

    // Awake and Start once, the fixed steps that scaled time allows (FixedUpdate, physics), Update,
    // then button presses are cleared and due destroys done.
    public static void Frame(float unscaledSeconds)
    {
        float scaled = unscaledSeconds * Time.timeScale;
        Time.unscaledDeltaTime = unscaledSeconds;
        Time.time += scaled;
        // Awake and Start run together at the next frame, and only for enabled scripts; Unity
        // calls Awake when the object is loaded or created, even for a disabled script on an
        // active object.
        foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
        {
            script.started = true;
            Send(script, "Awake");
            Send(script, "Start");
        }
        for (pending += scaled; Time.fixedDeltaTime > 0f && pending >= Time.fixedDeltaTime - 1e-6f; pending -= Time.deltaTime)
        {
            Time.deltaTime = Time.fixedDeltaTime;
            Scripts().ForEach(s => Send(s, "FixedUpdate"));
            Physics2D.Simulate(Time.deltaTime);
        }
        Time.deltaTime = scaled;
        Scripts().ForEach(s => Send(s, "Update"));
        Input.buttonsDown.Clear();
        foreach (var due in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
        {
            destroys.Remove(due);
            Kill(due.obj);
        }
    }

    static List<MonoBehaviour> Scripts()
    {
        return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
    }

    internal static void SendToAll(GameObject target, string message, object argument)
    {
        target.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, message, argument));
    }

    // Declared, private or not.
    static void Send(MonoBehaviour script, string message, params object[] arguments)
    {
        MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null)
            method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    internal static void Kill(Object obj)
    {
        obj.destroyed = true;
        if (obj is GameObject gameObject && GameObject.all.Remove(gameObject))
            gameObject.components.ForEach(c => c.destroyed = true);
    }
}
