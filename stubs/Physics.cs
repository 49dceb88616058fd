// Stand-in for the Unity engine (no registry serves it): box triggers that turn with their object's yaw.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    internal static class Physics
    {
        internal static HashSet<Tuple<BoxCollider, BoxCollider>> contacts = new HashSet<Tuple<BoxCollider, BoxCollider>>();

        /// <summary>OnTriggerEnter/Exit to both objects when two active boxes start or stop overlapping;
        /// a deactivated or destroyed object leaves its contacts without a message.</summary>
        internal static void Step()
        {
            // Every BoxCollider counts as a trigger and no Rigidbody is needed, unlike Unity,
            // which needs isTrigger and a Rigidbody on one side; other collider types are ignored.
            List<BoxCollider> boxes = Engine.objects.Where(o => o.scene != null && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (Overlap(boxes[i], boxes[j]))
                    {
                        touching.Add(Tuple.Create(boxes[i], boxes[j]));
                    }
                }
            }
            foreach (Tuple<BoxCollider, BoxCollider> pair in contacts.Where(p => !touching.Contains(p)).ToList())
            {
                contacts.Remove(pair);
                Send(pair, "OnTriggerExit");
            }
            // OnTriggerStay is never sent, unlike Unity.
            foreach (Tuple<BoxCollider, BoxCollider> pair in touching.Where(p => !contacts.Contains(p)).ToList())
            {
                contacts.Add(pair);
                Send(pair, "OnTriggerEnter");
            }
        }

        static void Send(Tuple<BoxCollider, BoxCollider> pair, string message)
        {
            if (Alive(pair.Item1) && Alive(pair.Item2))
            {
                pair.Item1.gameObject.SendMessage(message, pair.Item2);
            }
            if (Alive(pair.Item1) && Alive(pair.Item2))
            {
                pair.Item2.gameObject.SendMessage(message, pair.Item1);
            }
        }

        static bool Alive(BoxCollider box)
        {
            return box && box.gameObject.activeInHierarchy;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 ca = a.transform.position + a.transform.rotation * a.center;
            Vector3 cb = b.transform.position + b.transform.rotation * b.center;
            // Scale is never applied and tilt is ignored, so the height test runs along world y.
            if (Math.Abs(ca.y - cb.y) >= (a.size.y + b.size.y) / 2)
            {
                return false;
            }
            Vector3[] axes = { a.transform.rotation * new Vector3(1, 0, 0), a.transform.rotation * new Vector3(0, 0, 1),
                b.transform.rotation * new Vector3(1, 0, 0), b.transform.rotation * new Vector3(0, 0, 1) };
            foreach (Vector3 n in axes)
            {
                float distance = Math.Abs((cb.x - ca.x) * n.x + (cb.z - ca.z) * n.z);
                if (distance >= Radius(a, n) + Radius(b, n))
                {
                    return false;
                }
            }
            return true;
        }

        static float Radius(BoxCollider box, Vector3 n)
        {
            Vector3 x = box.transform.rotation * new Vector3(1, 0, 0), z = box.transform.rotation * new Vector3(0, 0, 1);
            return box.size.x / 2 * Math.Abs(x.x * n.x + x.z * n.z) + box.size.z / 2 * Math.Abs(z.x * n.x + z.z * n.z);
        }
    }
}
