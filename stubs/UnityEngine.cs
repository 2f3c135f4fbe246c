// Stand-in for the Unity engine: the members ChartboostController uses, and no scene or frame loop.
#pragma warning disable 660, 661
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine;

public class GameObject
{
    internal readonly List<MonoBehaviour> components = new();
    internal volatile bool destroyed;

    /// <summary>
    /// Unlike Unity, which calls Awake on AddComponent and defers Start to the first frame, this
    /// stub never calls Awake and runs Start at once.
    /// </summary>
    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        component.Call("OnEnable");
        component.Call("Start");
        return component;
    }
}

public class MonoBehaviour
{
    public GameObject gameObject { get; internal set; }

    // As in the engine, a component of a destroyed object equals null.
    public static bool operator ==(MonoBehaviour a, MonoBehaviour b) => ReferenceEquals(Live(a), Live(b));
    public static bool operator !=(MonoBehaviour a, MonoBehaviour b) => !(a == b);
    static MonoBehaviour Live(MonoBehaviour m) => m is null || m.gameObject.destroyed ? null : m;

    internal void Call(string message) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);

    public static void Destroy(GameObject obj)
    {
        obj.destroyed = true;
        foreach (var component in obj.components)
            component.Call("OnDisable");
    }

    // No scene is ever loaded here.
    public static void DontDestroyOnLoad(MonoBehaviour target) { }

    /// <summary>
    /// Unlike Unity, the steps run on a background thread.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => new Thread(() =>
    {
        while (!gameObject.destroyed && routine.MoveNext())
            if (routine.Current is WaitForSeconds wait)
                Thread.Sleep(TimeSpan.FromSeconds(wait.seconds));
    }) { IsBackground = true }.Start();
}

public class WaitForSeconds(float seconds)
{
    public readonly float seconds = seconds;
}

public class TooltipAttribute(string tooltip) : Attribute
{
    public readonly string tooltip = tooltip;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}
