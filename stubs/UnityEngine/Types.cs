// Stand-in for the Unity engine, which is not rebuilt here: maths, plain physics, components and
// settings, with only what the scripts and the engine's part call. Nothing is drawn, and there is
// no gravity or collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 right => new Vector2(1f, 0f);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public static float Distance(Vector2 a, Vector2 b) => Vector3.Distance(a, b);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) =>
            Vector3.MoveTowards(current, target, maxDistanceDelta);

        /// <summary>
        /// Up to two decimals with trailing zeros dropped, so -3.5 prints as -3.5; Unity prints a
        /// fixed number of decimals.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##})");
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        /// <summary>Lands exactly on the target once it is within one step.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            if (d <= maxDistanceDelta || d == 0f) return target;
            float k = maxDistanceDelta / d;
            return new Vector3(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k, current.z + (target.z - current.z) * k);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static readonly System.Random r = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => min < max ? r.Next(min, max) : min;

        /// <summary>The maximum is included.</summary>
        public static float Range(float min, float max) => min + (max - min) * r.Next(0x1000001) / (float)0x1000000;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    /// <summary>A box of the given size, centred on its object.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);
        public bool isTrigger;

        // Distance from a point to the box, zero inside it.
        internal float Gap(Vector2 p)
        {
            Vector2 c = transform.position;
            float dx = Math.Max(Math.Abs(p.x - c.x) - size.x / 2f, 0f), dy = Math.Max(Math.Abs(p.y - c.y) - size.y / 2f, 0f);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        internal bool Overlaps(Collider2D o) =>
            Math.Abs(transform.position.x - o.transform.position.x) < (size.x + o.size.x) / 2f &&
            Math.Abs(transform.position.y - o.transform.position.y) < (size.y + o.size.y) / 2f;
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> All => Engine.objects.SelectMany(o => o.components.OfType<Collider2D>());

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            All.Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Gap(point) <= radius).ToArray();

        public static Collider2D OverlapPoint(Vector2 point) => All.FirstOrDefault(c => c.Gap(point) == 0f);
    }

    /// <summary>Keeps a velocity; nothing moves by it.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Changes velocity at once and ignores mass; Unity applies the force, divided by mass, at
        /// the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
    }

    /// <summary>Records how often it played; nothing is heard.</summary>
    public class AudioSource : Component
    {
        public int plays;
        public void Play() => plays++;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    /// <summary>Blank placeholder art of the size the engine's part sets.</summary>
    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Bounds bounds;
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Fixed at 16:9 here; in Unity the aspect follows the screen.
        /// </summary>
        public float aspect = 16f / 9f;

        /// <summary>
        /// The first camera in the scene, whatever its tag; Unity returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ViewportToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x * 2f - 1f) * orthographicSize * aspect,
            transform.position.y + (p.y * 2f - 1f) * orthographicSize, p.z);
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android, WebGLPlayer }

    /// <summary>A desktop player whose data folder is the program's own; a test may point them elsewhere.</summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        /// <summary>
        /// Settable fields here, unlike Unity's read-only properties.
        /// </summary>
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath = dataPath;
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored; Unity adds the required component when the script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
