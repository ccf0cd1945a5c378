// Stand-in of the Unity engine: objects, scripts, input, maths, 2D box physics and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// This casts to GameObject, so passing a component throws InvalidCastException, unlike Unity,
    /// which destroys just that component.
    /// </summary>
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
        // Awake waits for the next Engine.Frame instead of running inside AddComponent as in
        // Unity, and RequireComponent is not applied.
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName, object value = null)
    {
        foreach (var script in components.OfType<MonoBehaviour>())
        {
            // A script without the method is skipped silently, whereas Unity's default SendMessage
            // reports an error when nothing receives it.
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

    /// <summary>
    /// Yielded values are never read, so every yield resumes one frame later after Update, unlike
    /// Unity's wait objects.
    /// </summary>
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
        // Only parent positions are summed; parent rotation and scale are ignored, unlike Unity.
        get => (parent?.position ?? default) + localPosition;
        set => localPosition = value - (parent?.position ?? default);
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
        // Exactly one physics step runs per frame with the fixed deltaTime, whereas Unity runs
        // fixed steps on elapsed time, possibly none or several per frame.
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

public enum KeyCode { LeftArrow, RightArrow, Space, R, P }

public enum Color { red, yellow }

public static class Input
{
    internal static HashSet<KeyCode> held = new(), down = new();

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);

    /// <summary>
    /// There is no smoothing and the axis name is ignored: any axis reads the arrow keys, unlike
    /// Unity.
    /// </summary>
    public static float GetAxis(string axisName) => GetAxisRaw(axisName);

    public static float GetAxisRaw(string axisName) => (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
}

public static class Time
{
    public const float deltaTime = 0.02f;
    public static int frameCount;
}

public static class Mathf
{
    public static float Floor(float f) => (float)Math.Floor(f);
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public static Vector2 zero => new(0, 0);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int intVal) => new() { value = intVal };
}

public static class Gizmos
{
    public static Color color;

    public static void DrawWireCube(Vector3 center, Vector3 size) => Console.WriteLine($"{color} wire cube {center} {size}");
}

public class RequireComponent(Type requiredComponent) : Attribute;

public class HideInInspector : Attribute;

public class SerializeField : Attribute;

public class SpaceAttribute(float height) : Attribute;

public class HeaderAttribute(string header) : Attribute;

public enum ForceMode2D { Force, Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    internal Vector2 force;

    public void AddForce(Vector2 force, ForceMode2D mode)
    {
        if (mode == ForceMode2D.Impulse)
        {
            velocity += force;
        }
        else
        {
            this.force += force;
        }
    }
}

public abstract class Collider2D : Component
{
    public bool isTrigger;
    internal HashSet<Collider2D> triggers = new();
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1, 1);

    internal Vector2 Overlap(Vector2 center, Vector2 size) => new((this.size.x + size.x) / 2 - Math.Abs(center.x - transform.position.x), (this.size.y + size.y) / 2 - Math.Abs(center.y - transform.position.y));
}

public static class Physics2D
{
    /// <summary>
    /// Gravity starts at zero here, where Unity's default is (0, -9.81).
    /// </summary>
    public static Vector2 gravity;

    public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask) => Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Overlap((pointA + pointB) * 0.5f, pointB - pointA) is { x: >= 0, y: >= 0 });

    public static Collider2D OverlapPoint(Vector2 point, int layerMask) => OverlapArea(point, point, layerMask);

    internal static void Step()
    {
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            body.velocity += (gravity + body.force) * Time.deltaTime;
            body.force = Vector2.zero;
            body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var box = body.GetComponent<BoxCollider2D>();
            var triggers = new HashSet<Collider2D>();
            foreach (var other in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Vector2 d = body.transform.position - other.transform.position, overlap = other.Overlap(body.transform.position, box.size);
                if (other == box || overlap.x <= 0 || overlap.y <= 0)
                {
                    continue;
                }
                if (other.isTrigger)
                {
                    triggers.Add(other);
                    if (!box.triggers.Contains(other))
                    {
                        body.gameObject.SendMessage("OnTriggerEnter2D", other);
                    }
                }
                else if (overlap.x < overlap.y)
                {
                    body.transform.position += new Vector3(Math.Sign(d.x) * overlap.x, 0, 0);
                    body.velocity.x = 0;
                }
                else
                {
                    body.transform.position += new Vector3(0, Math.Sign(d.y) * overlap.y, 0);
                    body.velocity.y = 0;
                }
            }
            box.triggers = triggers;
        }
    }
}
