// Stands in for the Unity engine's 2D physics, plainly: bodies fall and move by their velocity, boxes without a body push them out,
// touching colliders get their messages, and rays along an axis hit boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// A kinematic body is not moved at all here; in Unity, its velocity still moves it.
/// </summary>
public class Rigidbody2D : Component { public Vector2 velocity; public bool isKinematic; }
public class Collider2D : Behaviour { public bool isTrigger; }
public class BoxCollider2D : Collider2D { } // its size is the transform's scale
public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
public class Collision2D { public GameObject gameObject; }

public struct RaycastHit2D
{
    public Collider2D collider;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
    const float Gravity = -9.81f, Touching = 0.01f;
    internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

    static Collider2D[] Live() => Engine.All<Collider2D>().Where(c => c.enabled).ToArray();

    static Vector3 Half(Collider2D box) => box.transform.localScale * 0.5f;

    static bool Solid(Collider2D collider) => collider is BoxCollider2D && !collider.isTrigger;

    internal static void Simulate()
    {
        // Only boxes without a body push bodies out; bodies never push each other, unlike Unity.
        Collider2D[] live = Live(), walls = live.Where(c => Solid(c) && !c.GetComponent<Rigidbody2D>()).ToArray();
        foreach (Rigidbody2D body in Engine.All<Rigidbody2D>().Where(b => !b.isKinematic))
        {
            body.velocity.y += Gravity * Time.fixedDeltaTime;
            body.transform.position += (Vector3)body.velocity * Time.fixedDeltaTime;
            Collider2D own = body.GetComponent<Collider2D>();
            foreach (Collider2D wall in live.Contains(own) && Solid(own) ? walls : [])
            {
                Vector3 offset = own.transform.position - wall.transform.position, reach = Half(own) + Half(wall);
                float x = reach.x - Math.Abs(offset.x), y = reach.y - Math.Abs(offset.y);
                if (x > 0 && y > 0)
                {
                    own.transform.position += x < y ? new Vector3(Math.Sign(offset.x) * x, 0) : new Vector3(0, Math.Sign(offset.y) * y);
                }
            }
        }

        // Any two touching colliders on different objects get messages, even with no body between
        // them; Unity sends none unless one of them has a Rigidbody2D.
        var now = live.SelectMany((a, i) => live.Skip(i + 1).Where(b => a.gameObject != b.gameObject && Touch(a, b)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now)
        {
            Notify(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
        }
        foreach (var (a, b) in contacts.Where(pair => !now.Contains(pair)))
        {
            Notify(a, b, "Exit");
        }
        contacts = now;
    }

    static bool Touch(Collider2D a, Collider2D b)
    {
        if (a is CircleCollider2D)
        {
            (a, b) = (b, a);
        }
        Vector3 offset = b.transform.position - a.transform.position, half = Half(a);
        if (b is CircleCollider2D circle)
        {
            float x = Math.Max(Math.Abs(offset.x) - half.x, 0), y = Math.Max(Math.Abs(offset.y) - half.y, 0);
            return MathF.Sqrt(x * x + y * y) <= circle.radius + Touching;
        }
        return Overlap(offset, half + Half(b));
    }

    // Whether two boxes whose centres are offset so, with their half sizes added up to reach, overlap or touch.
    static bool Overlap(Vector3 offset, Vector3 reach) => Math.Abs(offset.x) <= reach.x + Touching && Math.Abs(offset.y) <= reach.y + Touching;

    static void Notify(Collider2D a, Collider2D b, string phase)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            Engine.Send(self.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
        }
    }

    // Hits an enabled box on the mask's layers that a ray along an axis starts in or reaches.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        Vector3 half = (Vector3)direction * (distance / 2), centre = (Vector3)origin + half, reach = new Vector3(Math.Abs(half.x), Math.Abs(half.y));
        // Returns the first match in scene order, not the nearest as in Unity.
        return new RaycastHit2D { collider = Live().FirstOrDefault(c => c is BoxCollider2D && (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(c.transform.position - centre, Half(c) + reach)) };
    }
}
