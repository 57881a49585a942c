// Stand-in for the Unity engine's physics (UnityEngine.Collider, BoxCollider, Rigidbody2D,
// Collision2D, Physics2D): state only, no collision solving. Physics2D.Collide is the host's way
// to deliver an OnCollisionEnter2D.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public bool simulated = true;

        // A force acts for one fixed step; an impulse changes the velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity = velocity + force * ((mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass);
        }
    }

    public class Collision2D
    {
        public Collision2D(Rigidbody2D other) { rigidbody = other; }
        public Rigidbody2D rigidbody { get; private set; }
        public Transform transform { get { return rigidbody.transform; } }
        public GameObject gameObject { get { return rigidbody.gameObject; } }
    }

    public static class Physics2D
    {
        // Layer pairs that IgnoreLayerCollision turned off.
        static readonly HashSet<long> ignored = new HashSet<long>();

        static Physics2D() { Host.OnReset += ignored.Clear; }

        static long Pair(int a, int b) { return (long)System.Math.Min(a, b) << 32 | (uint)System.Math.Max(a, b); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2)); else ignored.Remove(Pair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains(Pair(layer1, layer2)); }

        // Host side: sends OnCollisionEnter2D(a collision with other) to the scripts on receiver.
        public static void Collide(GameObject receiver, Rigidbody2D other)
        {
            receiver.SendMessage("OnCollisionEnter2D", new Collision2D(other));
        }
    }
}
