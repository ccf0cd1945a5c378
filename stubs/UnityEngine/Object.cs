// Stand-in of the Unity engine: objects, components, scripts, transforms, camera, animator and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public static void Destroy(Object obj) => ((GameObject)obj).destroyed = true;

    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => !g.dead).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal static List<GameObject> all = new();
    internal List<Component> components = new();
    internal bool destroyed, kept;
    public string name;
    public int layer;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    internal bool dead => destroyed || transform.parent != null && transform.parent.gameObject.dead;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName, object value = null)
    {
        foreach (var script in components.OfType<MonoBehaviour>())
        {
            script.Call(methodName, value == null ? null : new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool awake, started;
    internal List<(IEnumerator routine, int frame)> routines = new();

    internal void Call(string methodName, object[] args = null) => GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((routine, Time.frameCount));
        }
    }
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, eulerAngles, localScale = new(1, 1, 1);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
}

public class Camera : Component
{
    const float size = 5, aspect = 16f / 9;

    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        var d = position - transform.position;
        double angle = -transform.eulerAngles.z * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
        return new Vector3((float)(d.x * cos - d.y * sin) / (2 * size * aspect) + 0.5f, (float)(d.x * sin + d.y * cos) / (2 * size) + 0.5f, d.z);
    }
}

public class Animator : Component
{
    public string state;

    public void Play(string stateName) => state = stateName;
}

public static class Engine
{
    public static Action<int> buildScene;

    public static void Frame(params KeyCode[] held)
    {
        Input.down = held.Except(Input.held).ToHashSet();
        Input.held = held.ToHashSet();
        Time.frameCount++;
        SceneManager.LoadPending();
        Call("Awake", s => !s.awake && (s.awake = true));
        Call("Start", s => !s.started && (s.started = true));
        Physics2D.Step();
        Call("Update", s => true);
        foreach (var script in Object.FindObjectsOfType<MonoBehaviour>())
        {
            script.routines.RemoveAll(r => r.frame < Time.frameCount && !r.routine.MoveNext());
        }
        Call("LateUpdate", s => true);
        GameObject.all.RemoveAll(g => g.dead);
    }

    static void Call(string methodName, Func<MonoBehaviour, bool> due)
    {
        foreach (var script in Object.FindObjectsOfType<MonoBehaviour>().Where(due))
        {
            script.Call(methodName);
        }
    }
}
