// Stand-in for the Unity engine's 2D physics: bodies moved by velocity, circle and box colliders
// centred on their transform, and overlap queries by layer.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        internal virtual Vector2 Half => Vector2.zero;
        internal virtual float Radius => 0;

        // Each shape is a box with rounded corners (a circle has no box, a box no rounding); two
        // overlap when their centres are closer than the summed shape.
        internal bool Overlaps(Vector2 center, Vector2 half, float radius)
        {
            Vector2 position = transform.position;
            float dx = Math.Abs(position.x - center.x), dy = Math.Abs(position.y - center.y);
            float hx = Half.x + half.x, hy = Half.y + half.y, r = Radius + radius;
            float ex = Math.Max(dx - hx, 0), ey = Math.Max(dy - hy, 0);
            return ex * ex + ey * ey < r * r || dx < hx && dy < hy;
        }

        internal bool Overlaps(Collider2D other) => Overlaps(other.transform.position, other.Half, other.Radius);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Half => size * 0.5f;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.Components<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Overlaps(point, Vector2.zero, radius));
    }
}
