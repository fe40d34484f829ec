// Stand-in for Unity's maths, input, camera and box-collider physics, written for the game's scripts
// and the host; it is not Unity's code. Boxes are centred on their object, with no rotation or gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 one => new Vector3(1, 1, 1);
        /// <summary>
        /// Any axis other than 0 or 1 reads z here, so 3 or -1 give z; Unity's indexer throws for
        /// an index outside 0 to 2.
        /// </summary>
        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    /// <summary>Kept, never used: the stand-in does not rotate anything.</summary>
    public struct Quaternion
    {
        public float x, y, z;

        public static Quaternion identity => new Quaternion();
        /// <summary>
        /// The angles are kept as given in x, y and z, with no w; Unity's Euler turns them into a
        /// unit rotation quaternion.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { x = x, y = y, z = z };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error rather than to the Unity console or player log.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
        public Collider collider;
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public static class Physics
    {
        /// <summary>The nearest box that the ray enters within maxDistance; a box holding the origin is passed over.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Engine.Colliders())
            {
                Vector3 centre = c.transform.position;
                float enter = 0, exit = float.PositiveInfinity;
                bool inside = true;
                for (int a = 0; a < 3; a++)
                {
                    float min = centre[a] - c.size[a] / 2, max = centre[a] + c.size[a] / 2, o = ray.origin[a], d = ray.direction[a];
                    inside &= o > min && o < max;
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < min || o > max) exit = -1;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (!inside && enter < exit && enter <= best)
                {
                    best = enter;
                    hit = new RaycastHit { point = ray.origin + ray.direction * enter, transform = c.transform, collider = c };
                }
            }
            return hit.collider != null;
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            for (int i = 0; i < 3; i++)
                if (Math.Abs(pa[i] - pb[i]) >= (a.size[i] + b.size[i]) / 2 - 0.001f)
                    return false;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Looks straight down: screen x and y are world x and z.</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, 100, position.y), new Vector3(0, -1, 0));
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>What the host sets for one frame; cleared at the frame's end.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> keysUp = new HashSet<string>(), buttonsUp = new HashSet<string>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static bool mouseButton;

        /// <summary>
        /// An axis the host has not set reads 0 here, while Unity throws for an axis name that is
        /// not set up. Raw and smoothed values are the same here.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetKeyUp(string name) => keysUp.Contains(name);
        public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);
        /// <summary>
        /// Buttons 1 and 2 always read false here; Unity reports them too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButton;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void Clear()
        {
            axes.Clear();
            keysUp.Clear();
            buttonsUp.Clear();
            touches.Clear();
            mouseButton = false;
        }
    }
}
