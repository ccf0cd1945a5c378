// Stand-in of the Unity engine: input, time, maths, vectors, colours, layer masks, gizmos and the scripts' attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode { LeftArrow, RightArrow, Space, R, P }

public enum Color { red, yellow }

public static class Input
{
    internal static HashSet<KeyCode> held = new(), down = new();

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);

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

    public static void DrawWireCube(Vector3 center, Vector3 size) => Console.WriteLine($"gizmo: {color} wire cube at {center}, size {size}");
}

public class RequireComponent(Type requiredComponent) : Attribute;

public class HideInInspector : Attribute;

public class SerializeField : Attribute;

public class SpaceAttribute(float height) : Attribute;

public class HeaderAttribute(string header) : Attribute;
