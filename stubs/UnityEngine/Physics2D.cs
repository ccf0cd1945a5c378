// Stand-in of the Unity engine's 2D physics: unturned boxes, gravity, forces, solid pushes, triggers and overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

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

public class Collider2D : Component
{
    public Vector2 size = new(1, 1);
    public bool isTrigger;
    internal HashSet<Collider2D> triggers = new();

    internal Vector2 Overlap(Vector2 center, Vector2 size) => new((this.size.x + size.x) / 2 - Math.Abs(center.x - transform.position.x), (this.size.y + size.y) / 2 - Math.Abs(center.y - transform.position.y));
}

public static class Physics2D
{
    public static Vector2 gravity;

    public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask) => Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Overlap((pointA + pointB) * 0.5f, pointB - pointA) is { x: >= 0, y: >= 0 });

    public static Collider2D OverlapPoint(Vector2 point, int layerMask) => OverlapArea(point, point, layerMask);

    internal static void Step()
    {
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            body.velocity += (gravity + body.force) * Time.deltaTime;
            body.force = Vector2.zero;
            body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var box = body.GetComponent<Collider2D>();
            var triggers = new HashSet<Collider2D>();
            foreach (var other in Object.FindObjectsOfType<Collider2D>())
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
