// Stand-in for Unity (UnityEngine): 2D physics with axis-aligned boxes, gravity and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum ForceMode2D
{
    Force,
    Impulse
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public struct ContactFilter2D
{
}

public class Collider2D : Behaviour
{
    public bool isTrigger;

    internal virtual Vector2 extents => default;

    internal Vector2 Gap(Vector2 point) => new Vector2(Math.Abs(transform.position.x - point.x) - extents.x, Math.Abs(transform.position.y - point.y) - extents.y);

    internal bool Overlaps(Collider2D other) => Gap(other.transform.position).x < other.extents.x && Gap(other.transform.position).y < other.extents.y;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1f, 1f);

    /// <summary>
    /// Ignores the object's scale and rotation, which Unity applies to a box's size.
    /// </summary>
    internal override Vector2 extents => size * 0.5f;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1f, gravityScale = 1f;

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
    {
        velocity += force * ((mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f) / mass);
    }
}

public static class Physics2D
{
    public static Vector2 gravity = new(0f, -9.81f);
    static HashSet<(Collider2D, Collider2D)> touching = new();

    static List<Collider2D> Colliders(int layerMask = -1)
    {
        return GameObject.all.Where(g => g.activeSelf && (layerMask & 1 << g.layer) != 0)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
    }

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
    {
        return Colliders(layerMask).Where(c => Math.Pow(Math.Max(c.Gap(point).x, 0f), 2) + Math.Pow(Math.Max(c.Gap(point).y, 0f), 2) < radius * radius).ToArray();
    }

    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

    // Boxes stay axis-aligned: angle is not applied.
    public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle)
    {
        return Colliders().FirstOrDefault(c => c.Gap(point).x < size.x / 2f && c.Gap(point).y < size.y / 2f);
    }

    // Bodies fall and move, stopping at colliders without a body; then trigger enter messages.
    internal static void Simulate(float dt)
    {
        // Bodies stop only against colliders without a Rigidbody2D, so bodies never hit each
        // other, and only enter messages are sent; Unity also collides bodies with bodies and
        // sends stay and exit messages.
        List<Collider2D> colliders = Colliders(), walls = colliders.Where(c => !c.isTrigger && !c.GetComponent<Rigidbody2D>()).ToList();
        foreach (Rigidbody2D body in GameObject.all.Where(g => g.activeSelf).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b).ToList())
        {
            body.velocity += gravity * (body.gravityScale * dt);
            List<Collider2D> own = colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList();
            if (Slide(body.transform, own, walls, new Vector2(0f, body.velocity.y * dt)))
                body.velocity.y = 0f;
            if (Slide(body.transform, own, walls, new Vector2(body.velocity.x * dt, 0f)))
                body.velocity.x = 0f;
        }
        HashSet<(Collider2D, Collider2D)> now = new();
        foreach (var (a, b) in colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b))))
            if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) && a.Overlaps(b)
                && now.Add((a, b)) && !touching.Contains((a, b)))
            {
                PlayerLoop.SendToAll(a.gameObject, "OnTriggerEnter2D", b);
                PlayerLoop.SendToAll(b.gameObject, "OnTriggerEnter2D", a);
            }
        touching = now;
    }

    // Moves a body along one axis, then flush against any wall it overlaps.
    static bool Slide(Transform body, List<Collider2D> own, List<Collider2D> walls, Vector2 step)
    {
        bool hit = false;
        if (step.x == 0f && step.y == 0f)
            return hit;
        body.position += (Vector3)step;
        foreach (Collider2D collider in own)
            foreach (Collider2D wall in walls.Where(collider.Overlaps))
            {
                Vector2 gap = (Vector2)(body.position - wall.transform.position), reach = collider.extents + wall.extents;
                body.position += step.x != 0f ? new Vector3(-Math.Sign(step.x) * reach.x - gap.x, 0f, 0f) : new Vector3(0f, -Math.Sign(step.y) * reach.y - gap.y, 0f);
                hit = true;
            }
        return hit;
    }
}
