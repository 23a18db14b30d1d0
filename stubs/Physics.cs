// A stand-in for the Unity engine's 2D physics, not Unity itself: axis-aligned boxes, gravity, drag,
// resting contacts and rays. No friction, bounce, sliding or toppling.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object { }

    public class Rigidbody2D : Component
    {
        public bool freezeRotation;
        public float gravityScale = 1;
        public float drag;
        public float mass = 1;
        internal float fallSpeed;
        // Where the body's bottom was after the last step: a key may move it into a box between steps.
        internal float lastBottom = float.NegativeInfinity;
    }

    public class Collider2D : Component
    {
        public PhysicsMaterial2D sharedMaterial;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // The box in the world; width and height swap at odd quarter turns.
        internal (float left, float bottom, float right, float top) Box
        {
            get
            {
                var position = transform.position;
                var turned = ((int)Math.Round(transform.eulerAngles.z / 90) & 1) == 1;
                float halfWidth = (turned ? size.y : size.x) / 2, halfHeight = (turned ? size.x : size.y) / 2;
                return (position.x - halfWidth, position.y - halfHeight, position.x + halfWidth, position.y + halfHeight);
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
    }

    public struct LayerMask
    {
        // The project's layer names: 6 holds the falling, controlled block.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Falling" };
        int mask;

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(n => Array.IndexOf(names, n)).Where(i => i >= 0).Sum(i => 1 << i);
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f, Touch = 0.001f;
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>The nearest box along the ray whose layer is in the mask; a miss has point (0, 0).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                var (left, bottom, right, top) = box.Box;
                float enter = 0, exit = distance;
                if (Slab(origin.x, direction.x, left, right, ref enter, ref exit) && Slab(origin.y, direction.y, bottom, top, ref enter, ref exit))
                {
                    distance = enter;
                    hit.point = new Vector2(origin.x + direction.x * enter, origin.y + direction.y * enter);
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float low, float high, ref float enter, ref float exit)
        {
            if (direction == 0) return origin >= low && origin <= high;
            float a = (low - origin) / direction, b = (high - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }

        /// <summary>Moves each body, lowest first; one that comes into a box below it is set on its top and stopped.
        /// A contact new in this step sends OnCollisionEnter2D to both objects.</summary>
        internal static void Step()
        {
            var boxes = Object.FindObjectsOfType<BoxCollider2D>();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (var body in boxes.Where(b => b.GetComponent<Rigidbody2D>() != null).OrderBy(b => b.Box.bottom))
            {
                var rigidbody = body.GetComponent<Rigidbody2D>();
                var before = Math.Max(rigidbody.lastBottom, body.Box.bottom);
                rigidbody.fallSpeed = (rigidbody.fallSpeed + Gravity * rigidbody.gravityScale * Time.deltaTime) / (1 + Time.deltaTime * rigidbody.drag);
                body.transform.position.y += rigidbody.fallSpeed * Time.deltaTime;
                var (left, bottom, right, _) = body.Box;
                rigidbody.lastBottom = bottom;
                var below = boxes.Where(o => o != body && o.Box.left < right && left < o.Box.right
                    && before >= o.Box.top - Touch && bottom <= o.Box.top + Touch).ToList();
                if (below.Count == 0) continue;
                var top = below.Max(o => o.Box.top);
                if (bottom < top)
                {
                    body.transform.position.y += top - bottom;
                    rigidbody.fallSpeed = 0;
                    rigidbody.lastBottom = top;
                }
                foreach (var other in below.Where(o => o.Box.top >= top - Touch)) touching.Add((body, other));
            }
            foreach (var (body, other) in touching.Where(pair => !contacts.Contains(pair)))
            {
                Collide(body, other);
                Collide(other, body);
            }
            contacts = touching;
        }

        static void Collide(Component self, Component other)
        {
            foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>())
                behaviour.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
        }
    }
}
