// Stand-in for Unity's input, camera and 2D physics: touches, mouse and keys fed by the host; an orthographic
// Camera mapping screen to world; BoxCollider2D/CircleCollider2D (with Rigidbody2D compound bodies) and a
// plain overlap pass that sends the OnTriggerEnter2D/Stay2D/Exit2D messages; Handheld.Vibrate recorded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    /// <summary>
    /// Only three keys exist here, and their numbers differ from Unity's, where UpArrow is 273 and
    /// DownArrow 274; only None is 0 in both.
    /// </summary>
    public enum KeyCode { None, UpArrow, DownArrow }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] touchesValue = new Touch[0];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseHeld, mouseWasHeld;
        public static Vector3 mousePosition;

        public static Touch[] touches { get { return touchesValue; } }
        public static int touchCount { get { return touchesValue.Length; } }
        public static Touch GetTouch(int index) { return touchesValue[index]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Only the left button (0) is tracked, so buttons 1 and 2 always read as up here, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }

        // Fed by the host: the touches of the next frame, a key held or let go, the mouse.
        public static void SetTouches(params Touch[] t) { touchesValue = t; }
        public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
        public static void SetMouse(Vector3 position, bool held) { mousePosition = position; mouseHeld = held; }
        internal static void EndFrame() { mouseWasHeld = mouseHeld; touchesValue = touchesValue.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled).ToArray(); }
    }

    public static class Handheld
    {
        public static int vibrations;
        public static void Vibrate() { vibrations++; }
    }

    // The device's screen; the host's screen command sets it for the cameras made after it.
    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public readonly int pixelWidth = Screen.width, pixelHeight = Screen.height;
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.enabled); }
        }
        /// <summary>
        /// The camera's rotation is ignored and the view is taken as orthographic, unlike Unity,
        /// which maps through the camera's full transform and projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (pixelHeight / 2f);
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize / (pixelHeight / 2f);
            var c = transform.position;
            return new Vector3((p.x - c.x) / unit + pixelWidth / 2f, (p.y - c.y) / unit + pixelHeight / 2f, p.z - c.z);
        }
    }

    // A body makes the colliders on its object and its children one compound collider: their trigger
    // messages also go to the body's object, and they never touch each other.
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// isKinematic is only stored: no body is moved and no gravity is applied here, unlike
        /// Unity.
        /// </summary>
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponents<Rigidbody2D>().FirstOrDefault() is Rigidbody2D body) return body;
                return null;
            }
        }
        internal Vector2 center { get { return transform.TransformPoint(offset); } }
        internal Vector2 scale { get { var s = transform.lossyScale; return new Vector2(System.Math.Abs(s.x), System.Math.Abs(s.y)); } }
        internal virtual Vector2 halfExtents { get { return Vector2.zero; } }
        internal virtual bool round { get { return false; } }
        internal bool Contains(Vector2 p)
        {
            var d = p - center;
            var h = halfExtents;
            return round ? d.magnitude <= h.x : System.Math.Abs(d.x) <= h.x && System.Math.Abs(d.y) <= h.y;
        }
        internal bool Overlaps(Collider2D o)
        {
            var d = o.center - center;
            if (round && o.round) return d.magnitude < halfExtents.x + o.halfExtents.x;
            if (!round && !o.round) return System.Math.Abs(d.x) < halfExtents.x + o.halfExtents.x && System.Math.Abs(d.y) < halfExtents.y + o.halfExtents.y;
            var box = round ? o : this; var circle = round ? this : o;
            var bc = box.center; var cc = circle.center; var h = box.halfExtents;
            var nearest = new Vector2(Mathf.Clamp(cc.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(cc.y, bc.y - h.y, bc.y + h.y));
            return (cc - nearest).magnitude < circle.halfExtents.x;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The box stays axis-aligned whatever the transform's rotation, unlike Unity, where a box
        /// collider turns with its object.
        /// </summary>
        internal override Vector2 halfExtents { get { var s = scale; return new Vector2(size.x * s.x / 2, size.y * s.y / 2); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool round { get { return true; } }
        internal override Vector2 halfExtents { get { var s = scale; float r = radius * System.Math.Max(s.x, s.y); return new Vector2(r, r); } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Of several colliders at the point, the one with the lowest z, as Unity documents.
        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPointAll(point).OrderBy(c => c.transform.position.z).FirstOrDefault(); }
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.Contains(point)).ToArray();
        }

        // After each frame's updates: every pair of live colliders, one of them a trigger, tested for overlap.
        internal static void TriggerPass()
        {
            var all = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    var a = all[i]; var b = all[j];
                    // A pair counts here without any Rigidbody2D and whatever the layers, unlike
                    // Unity, which needs a body on at least one of the two colliders and applies
                    // the layer collision matrix.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)
                        && (a.attachedRigidbody == null || a.attachedRigidbody != b.attachedRigidbody)) now.Add((a, b));
                }
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }
        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (!self || !other) return;
            foreach (var b in self.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(b, message, other);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                foreach (var b in body.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(b, message, other);
        }
    }
}
