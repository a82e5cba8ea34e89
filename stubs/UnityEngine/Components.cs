// A plain stand-in for Unity's physics, input, camera, audio, animator and renderers, written for
// this project's scripts and host: not the engine. No rendering, no collision response, no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal Vector3 WorldCenter => transform.position + transform.rotation * center;
        internal virtual Vector3 Extents => Vector3.zero;
        internal virtual float Radius => 0;
    }

    /// <summary>An axis-aligned box: the object's turn moves its center but does not turn the box.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Extents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        internal Vector3? moveTo;
        public void MovePosition(Vector3 position) => moveTo = position;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> LiveColliders() =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

        static Rigidbody Body(Collider c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
            return null;
        }

        /// <summary>Moves the bodies, then sends enter messages for overlaps that begin and exit messages for those that end.</summary>
        internal static void Step()
        {
            foreach (var body in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
            {
                if (body.moveTo is Vector3 p) body.transform.position = p;
                else if (!body.isKinematic) body.transform.position += body.velocity * Time.deltaTime;
                body.moveTo = null;
            }
            var colliders = LiveColliders();
            var bodies = colliders.ToDictionary(c => c, Body);
            var moving = colliders.Where(c => bodies[c] != null).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < moving.Count; i++)
                foreach (var other in colliders)
                {
                    var pair = (moving[i], other);
                    bool seen = bodies[other] != null && moving.IndexOf(other) <= i;
                    if (!seen && bodies[other] != bodies[moving[i]] && Overlap(moving[i], other)) touching.Add(pair);
                }
            foreach (var (a, b) in touching.Where(p => !contacts.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter", new Collision { collider = b });
                    Send(b, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            foreach (var (a, b) in contacts.Where(p => !touching.Contains(p)).ToList())
            {
                if ((a.isTrigger || b.isTrigger) && bodies.ContainsKey(a) && bodies.ContainsKey(b))
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            }
            contacts = touching;
        }

        static void Send(Collider to, string message, object arg)
        {
            if (to == null || !to.gameObject.activeInHierarchy) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message, arg);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a.Radius > 0 && b.Radius > 0) return Vector3.Distance(a.WorldCenter, b.WorldCenter) < a.Radius + b.Radius;
            if (a.Radius > 0) return Overlap(b, a);
            var (ca, cb, ea) = (a.WorldCenter, b.WorldCenter, a.Extents);
            if (b.Radius > 0)
            {
                var closest = new Vector3(Mathf.Clamp(cb.x, ca.x - ea.x, ca.x + ea.x), Mathf.Clamp(cb.y, ca.y - ea.y, ca.y + ea.y), Mathf.Clamp(cb.z, ca.z - ea.z, ca.z + ea.z));
                return Vector3.Distance(closest, cb) < b.Radius;
            }
            var eb = b.Extents;
            return Math.Abs(ca.x - cb.x) < ea.x + eb.x && Math.Abs(ca.y - cb.y) < ea.y + eb.y && Math.Abs(ca.z - cb.z) < ea.z + eb.z;
        }

        /// <summary>The nearest collider on the masked layers that the segment enters.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            var dir = end - start;
            foreach (var c in LiveColliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float t = Enter(c, start, dir);
                if (t < 0 || t > 1 || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, point = start + dir * t, distance = dir.magnitude * t };
            }
            return hitInfo.collider != null;
        }

        /// <summary>The fraction of dir at which the segment enters the collider, or -1.</summary>
        static float Enter(Collider c, Vector3 start, Vector3 dir)
        {
            var center = c.WorldCenter;
            var e = c.Radius > 0 ? new Vector3(c.Radius, c.Radius, c.Radius) : c.Extents;
            float tMin = 0, tMax = 1;
            float[] s = { start.x, start.y, start.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { center.x - e.x, center.y - e.y, center.z - e.z }, hi = { center.x + e.x, center.y + e.y, center.z + e.z };
            // As in Unity, a segment that starts inside a collider does not hit it.
            if (Enumerable.Range(0, 3).All(i => s[i] > lo[i] && s[i] < hi[i])) return -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (s[i] < lo[i] || s[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - s[i]) / d[i], t2 = (hi[i] - s[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            return tMin;
        }
    }

    public enum KeyCode { None, A, D, R, S, W, Space, Mouse0 }

    /// <summary>Input as the host feeds it: held keys, keys pressed this frame, the wheel and the mouse.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static float wheel;
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxis(string axisName)
        {
            float Key(KeyCode k) => held.Contains(k) ? 1 : 0;
            switch (axisName)
            {
                case "Horizontal": return Key(KeyCode.D) - Key(KeyCode.A);
                case "Vertical": return Key(KeyCode.W) - Key(KeyCode.S);
                case "Mouse ScrollWheel": return wheel;
                default: return 0;
            }
        }

        public static void Hold(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release() => held.Clear();
        public static void Scroll(float delta) => wheel = delta;

        internal static void EndFrame()
        {
            down.Clear();
            wheel = 0;
        }
    }

    /// <summary>A plain top-down camera: screen x, y are world x, z, and screen z the depth below the camera.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x, p.z, transform.position.y - p.y);
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x, transform.position.y - p.z, p.y);
    }

    /// <summary>A named blank placeholder for a sound.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Prints what it plays, the stand-in for a speaker.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("music " + clip?.name);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("sound " + oneShot?.name);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class TrailRenderer : Component
    {
        public bool emitting;
    }

    /// <summary>A named blank placeholder for a picture.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}
