// Stand-in for the Unity engine's 2D physics and pointer input, with only the members the game
// calls and the few the host needs (run a physics step, release the pointer). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        internal static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        /// <summary>
        /// The enabled colliders of the scene that overlap the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled && Meet(point, radius, c)).ToArray();

        static bool Meet(Vector2 point, float radius, CircleCollider2D c) => Vector2.Distance(point, c.transform.position) <= radius + c.radius;

        /// <summary>
        /// Moves each body by its velocity, then reports each collider a moving one newly meets
        /// to both objects' OnCollisionEnter2D.
        /// </summary>
        internal static void Step()
        {
            HashSet<CircleCollider2D> live = new HashSet<CircleCollider2D>(Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled));
            contacts.RemoveWhere(p => !live.Contains(p.Item1) || !live.Contains(p.Item2) || !Meet(p.Item1.transform.position, p.Item1.radius, p.Item2));
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.velocity.x == 0f && body.velocity.y == 0f)
                    continue;
                body.transform.position += body.velocity * Time.deltaTime;
                CircleCollider2D own = body.GetComponent<CircleCollider2D>();
                if (own == null || !own.enabled)
                    continue;
                foreach (CircleCollider2D other in live.Where(c => c != own && Meet(body.transform.position, own.radius, c)).ToList())
                {
                    if (contacts.Add((own, other)))
                    {
                        body.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                        other.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = body.gameObject });
                    }
                }
            }
        }
    }

    public static class Input
    {
        static bool released;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonUp(int button) => button == 0 && released;

        /// <summary>
        /// For the host: the pointer is released at this screen point during the next frame.
        /// </summary>
        public static void ReleasePointer(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            released = true;
        }

        internal static void EndFrame() => released = false;
    }
}
