/*
 * Stand-in for the Unity engine's 2D physics, stepped once a frame: Rigidbody2D (its velocity moves
 * it), DistanceJoint2D (while enabled, holds its body at distance from connectedAnchor),
 * BoxCollider2D (its box in world space, z left out as in Unity's 2D physics), the trigger
 * messages OnTriggerEnter2D / OnTriggerExit2D, and Physics2D.OverlapAreaAll.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }
        /// <summary>
        /// Turns the body at once here, while Unity's MoveRotation applies the turn during the next
        /// physics step.
        /// </summary>
        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class DistanceJoint2D : Behaviour
    {
        public Vector2 connectedAnchor;
        public float distance = 1f;
    }

    public class Collider2D : Behaviour
    {
        internal virtual void Box(out Vector2 min, out Vector2 max) { min = max = transform.position; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override void Box(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector2 corner = transform.TransformPoint(new Vector3(offset.x + size.x * ((i & 1) - 0.5f), offset.y + size.y * ((i >> 1) - 0.5f), 0));
                min = new Vector2(System.Math.Min(min.x, corner.x), System.Math.Min(min.y, corner.y));
                max = new Vector2(System.Math.Max(max.x, corner.x), System.Math.Max(max.y, corner.y));
            }
        }
    }

    public static class Physics2D
    {
        static bool Overlap(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax)
        {
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            var min = new Vector2(System.Math.Min(pointA.x, pointB.x), System.Math.Min(pointA.y, pointB.y));
            var max = new Vector2(System.Math.Max(pointA.x, pointB.x), System.Math.Max(pointA.y, pointB.y));
            return Colliders().Where(c => { c.Box(out Vector2 cmin, out Vector2 cmax); return Overlap(min, max, cmin, cmax); }).ToArray();
        }

        static IEnumerable<Collider2D> Colliders()
        {
            return World.FindAll(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled);
        }

        /// <summary>
        /// Runs once a frame with the frame's step, with no gravity, and moves bodies by velocity
        /// alone; colliders never push each other apart, unlike Unity's non-trigger colliders.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in World.FindAll(typeof(Rigidbody2D)).ToArray())
            {
                Vector3 p = rb.transform.position;
                Vector2 next = (Vector2)p + rb.velocity * dt;
                var joint = rb.GetComponent<DistanceJoint2D>();
                if (joint != null && joint.enabled)
                {
                    next = joint.connectedAnchor + (next - joint.connectedAnchor).normalized * joint.distance;
                }
                rb.transform.position = new Vector3(next.x, next.y, p.z);
            }

            var all = Colliders().ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Every overlap of a body's collider with another collider counts as a trigger contact
            // here, since colliders have no isTrigger; Unity sends trigger messages only when one
            // of the two is a trigger.
            foreach (var a in all.Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                a.Box(out Vector2 amin, out Vector2 amax);
                foreach (var b in all)
                {
                    if (b.gameObject == a.gameObject) { continue; }
                    b.Box(out Vector2 bmin, out Vector2 bmax);
                    if (Overlap(amin, amax, bmin, bmax) && !now.Contains((b, a))) { now.Add((a, b)); }
                }
            }
            foreach (var pair in World.pairs.Where(p => !now.Contains(p)).ToArray())
            {
                World.pairs.Remove(pair);
                Tell(pair.Item1, pair.Item2, "OnTriggerExit2D");
            }
            foreach (var pair in now.Where(p => !World.pairs.Contains(p)).ToArray())
            {
                World.pairs.Add(pair);
                Tell(pair.Item1, pair.Item2, "OnTriggerEnter2D");
            }
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            if (a.destroyed || b.destroyed) { return; }
            var first = b.gameObject.components.OfType<MonoBehaviour>().ToArray();
            var second = a.gameObject.components.OfType<MonoBehaviour>().ToArray();
            foreach (var mb in first) { World.Send(mb, message, a); }
            foreach (var mb in second) { World.Send(mb, message, b); }
        }
    }
}
