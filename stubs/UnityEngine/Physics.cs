// A stand-in for Unity's engine: physics with boxes only, no gravity and no friction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        internal Vector3 center;
        public Vector3 extents;

        internal Bounds Moved(Vector3 by) => new Bounds { center = center + by, extents = extents };

        // Boxes that only touch do not overlap.
        internal bool Overlaps(Bounds o)
        {
            for (int i = 0; i < 3; i++) if (Math.Abs(center[i] - o.center[i]) >= extents[i] + o.extents[i]) return false;
            return true;
        }

        internal bool Contains(Vector3 p)
        {
            for (int i = 0; i < 3; i++) if (Math.Abs(p[i] - center[i]) > extents[i]) return false;
            return true;
        }

        // A ray that runs along a face does not meet the box, as boxes that only touch do not overlap.
        internal bool Hit(Vector3 origin, Vector3 direction, float maxDistance)
        {
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (Math.Abs(origin[i] - center[i]) >= extents[i]) return false;
                    continue;
                }
                float a = (center[i] - extents[i] - origin[i]) / direction[i], b = (center[i] + extents[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far;
        }
    }

    public class Collider : Component
    {
        internal Vector3 size;
        public bool isTrigger;

        public Bounds bounds => new Bounds { center = transform.position, extents = size * 0.5f };
        /// <summary>
        /// Looks only on the collider's own object, while Unity's attachedRigidbody also finds a
        /// Rigidbody on a parent.
        /// </summary>
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class CharacterController : Collider
    {
        // Moves one axis at a time; a step that would run into a solid box stops at its face, so
        // that a fall lands on the ground rather than hanging one step above it.
        public void Move(Vector3 motion)
        {
            List<Collider> triggersBefore = Physics.Triggers(this), hits = new List<Collider>();
            for (int i = 0; i < 3; i++)
            {
                float step = motion[i];
                Vector3 by = Vector3.zero;
                by[i] = step;
                Bounds from = bounds;
                foreach (Collider c in Physics.Blocking(this, from.Moved(by)))
                {
                    float face = step > 0 ? c.bounds.center[i] - c.bounds.extents[i] - from.extents[i] : c.bounds.center[i] + c.bounds.extents[i] + from.extents[i];
                    step = step > 0 ? Math.Min(step, face - from.center[i]) : Math.Max(step, face - from.center[i]);
                    hits.Add(c);
                }
                Vector3 position = transform.position;
                position[i] += step;
                transform.position = position;
            }
            Vector3 direction = motion;
            direction.Normalize();
            foreach (Collider c in hits) Host.SendAll(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = direction });
            Physics.EnterTriggers(this, triggersBefore);
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    /// <summary>
    /// Carries no data in this stub, unlike Unity's Collision, which gives the other collider, the
    /// contacts and the relative velocity.
    /// </summary>
    public class Collision
    {
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders() => Object.FindObjectsOfType<Collider>();

        // The solid boxes that a mover would come to overlap at that place.
        internal static IEnumerable<Collider> Blocking(Collider mover, Bounds to) =>
            Colliders().Where(c => !c.isTrigger && c != mover && to.Overlaps(c.bounds) && !mover.bounds.Overlaps(c.bounds)).ToList();

        internal static List<Collider> Triggers(Collider mover) =>
            Colliders().Where(c => c.isTrigger && c != mover && mover.bounds.Overlaps(c.bounds)).ToList();

        internal static void EnterTriggers(Collider mover, List<Collider> before)
        {
            foreach (Collider trigger in Triggers(mover).Except(before))
            {
                Host.SendAll(trigger.gameObject, "OnTriggerEnter", mover);
                if (mover != null) Host.SendAll(mover.gameObject, "OnTriggerEnter", trigger);
            }
        }

        // A body moves by its velocity; where that runs into a solid box it stays and stops.
        internal static void MoveBody(Rigidbody body)
        {
            Vector3 motion = body.velocity * Time.deltaTime;
            Collider box = body.GetComponent<Collider>();
            if (box == null)
            {
                body.transform.position = body.transform.position + motion;
                return;
            }
            Collider hit = Blocking(box, box.bounds.Moved(motion)).FirstOrDefault();
            if (hit != null)
            {
                body.velocity = Vector3.zero;
                Host.SendAll(body.gameObject, "OnCollisionEnter", new Collision());
                Host.SendAll(hit.gameObject, "OnCollisionEnter", new Collision());
                return;
            }
            List<Collider> triggersBefore = Triggers(box);
            body.transform.position = body.transform.position + motion;
            EnterTriggers(box, triggersBefore);
        }

        /// <summary>
        /// Trigger boxes are never hit in this stub, while Unity's Raycast hits triggers by default
        /// unless Physics.queriesHitTriggers is turned off.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Colliders().Any(c => !c.isTrigger && !c.bounds.Contains(origin) && c.bounds.Hit(origin, direction, maxDistance));
    }
}
