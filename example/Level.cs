// The host's scenes: builds each scene's objects by build index in code, as a scene file would.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Layer numbers; Build turns them into masks as 1 &lt;&lt; layer, so ground gives mask 64 and
    /// water gives mask 16.
    /// </summary>
    const int ground = 6, water = 4;

    public static void Build(int buildIndex)
    {
        // The camera is made before the early return, so scene 10 gets only a camera from Build.
        new GameObject("Main Camera").AddComponent<Camera>();
        if (buildIndex == 10)
        {
            return;
        }
        // Box takes a center and a size. The floor spans x -1 to 4 with its top at y -3.5, where
        // the player box centered at (1, -3) rests.
        Box("Floor", ground, 1.5f, -4, 5, 1);
        // The wall's right face is at x -4, so a player pressed against it sits at x -3.5.
        Box("Wall", ground, -4.5f, 0, 1, 8);
        // As a trigger, bodies pass through it in Physics2D.Step and only get OnTriggerEnter2D.
        Box("Water", water, -3, 1.5f, 2, 3).isTrigger = true;
        var goal = Box("Goal", 0, 3.5f, -3, 1, 1);
        goal.isTrigger = true;
        var player = Box("Player", 0, 1, -3, 1, 1).gameObject;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<PlayerController>();
        // Offsets are local: the rabbit probe at (0, -0.5) sits on the player's bottom edge and
        // the duck probe at (-0.5, 0) on its left edge.
        var gfx = Child(player, "Gfx", 0, 0);
        Set(player.AddComponent<PlayerMovement>(),
            ("groundMask", (LayerMask)(1 << ground)),
            ("rabbitGroundDetection", Child(player, "Rabbit Ground Detection", 0, -0.5f)),
            ("rabbitGroundDetectionArea", new Vector2(0.4f, 0.1f)),
            ("duckGroundDetection", Child(player, "Duck Ground Detection", -0.5f, 0)),
            ("duckGroundDetectionArea", new Vector2(0.1f, 0.4f)),
            ("duckFloatDetection", Child(player, "Duck Float Detection", 0, 0)),
            ("floatSpeed", 1000f),
            ("waterMask", (LayerMask)(1 << water)));
        Set(player.AddComponent<PlayerGraphics>(), ("gfx", gfx), ("animator", gfx.gameObject.AddComponent<Animator>()));
        Set(player.AddComponent<PlayerSceneLoader>(), ("goal", goal));
        if (buildIndex == 0)
        {
            var timer = Child(new GameObject("Canvas"), "Timer", 0, 0).gameObject;
            timer.AddComponent<Text>();
            timer.AddComponent<Timer>();
        }
    }

    static BoxCollider2D Box(string name, int layer, float x, float y, float width, float height)
    {
        var box = new GameObject(name) { layer = layer };
        box.transform.position = new Vector2(x, y);
        var collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        return collider;
    }

    static Transform Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector2(x, y);
        return child;
    }

    static void Set(object script, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            // Only non-public instance fields are found. For a name with no such field, GetField
            // returns null and SetValue throws NullReferenceException.
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        }
    }
}
