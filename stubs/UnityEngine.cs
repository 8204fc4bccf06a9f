// A plain stand-in for the Unity engine (4.x API): only the members that the scripts, the example
// and the tests call. The engine's part (the scene, its messages) is the host's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class GameObject
    {
        public string tag = "Untagged";
        public Transform transform;
        private List<Component> components = new List<Component>();

        public GameObject()
        {
            transform = AddComponent<Transform>();
        }

        /// <summary>Sends no Awake: the host sends it once it has set the fields.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls methodName, public or private, on every component that has it, enabled or not.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components)
            {
                var m = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // A component without the method is skipped silently here; Unity's SendMessage by
                // default logs an error when nothing receives it.
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing this calls nothing here; in Unity it sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Collider : Component { }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Only root reads parent here; in Unity a child's world position follows its parent, but
        /// here position stays as set.
        /// </summary>
        public Transform parent;
        public Transform root => parent == null ? this : parent.root;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>Translation by minus the camera's position, z flipped: camera space looks down -z.</summary>
        public Matrix4x4 worldToCameraMatrix =>
            new Matrix4x4(N.Matrix4x4.CreateTranslation(-transform.position.n) * N.Matrix4x4.CreateScale(1, 1, -1));

        /// <summary>Orthographic: the screen's centre is the camera's x and y, its height spans 2 x orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            float k = 2 * orthographicSize / Screen.height;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }
    }

    public class Material
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        private Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

        public void SetMatrix(string name, Matrix4x4 matrix) => matrices[name] = matrix;
        public Matrix4x4 GetMatrix(string name) => matrices.GetValueOrDefault(name);
    }

    public class Texture
    {
        public int width;
        public int height;
    }

    /// <summary>Pixels in rows from the bottom left; a coordinate outside wraps round (Repeat).</summary>
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        private int Index(int x, int y) => (y % height + height) % height * width + (x % width + width) % width;

        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var colors = new Color[blockWidth * blockHeight];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = GetPixel(x + i % blockWidth, y + i / blockWidth);
            }
            return colors;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int i = 0; i < blockWidth * blockHeight; i++)
            {
                SetPixel(x + i % blockWidth, y + i / blockWidth, colors[i]);
            }
        }

        /// <summary>No GPU here: nothing to upload.</summary>
        public void Apply() { }
    }

    public record struct Vector2(float x, float y);

    /// <summary>
    /// Equality is exact, field by field; Unity's Vector3 == treats vectors within about 1e-5 of
    /// each other as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        internal N.Vector3 n => new N.Vector3(x, y, z);
        private static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.n - b.n);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target.n - current.n;
            float length = d.Length();
            return length <= maxDistanceDelta ? target : From(current.n + d / length * maxDistanceDelta);
        }

        public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    /// <summary>Column vectors, [row, column]; kept as System.Numerics' row-vector form, its transpose.</summary>
    public struct Matrix4x4
    {
        private N.Matrix4x4 m;

        internal Matrix4x4(N.Matrix4x4 m) => this.m = m;

        public float this[int row, int column] => m[column, row];

        public static Matrix4x4 identity => new Matrix4x4(N.Matrix4x4.Identity);

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4(N.Matrix4x4.CreateScale(s.n)
            * N.Matrix4x4.CreateFromQuaternion(new N.Quaternion(q.x, q.y, q.z, q.w)) * N.Matrix4x4.CreateTranslation(pos.n));

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(b.m * a.m);
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color green => new Color(0, 1, 0);
        public static Color magenta => new Color(1, 0, 1);
    }

    public static class Time
    {
        /// <summary>
        /// The host sets this here; Unity's deltaTime is read-only and measured from the frame.
        /// </summary>
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width;
        public static int height;
        public static bool showCursor = true;
    }

    public enum KeyCode { Space }

    /// <summary>pressed: the buttons and keys down this frame, filled by the host.</summary>
    public static class Input
    {
        public static List<string> pressed = new List<string>();

        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>Stands in for the editor's drawing: one line on standard output a call.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"DrawLine {color} {from} {to}");
        public static void DrawWireCube(Vector3 center, Vector3 size) => Console.WriteLine($"DrawWireCube {color} {center} {size}");
    }

    public class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped here; in Unity it adds an entry to the component's context menu
        /// in the inspector.
        /// </summary>
        public ContextMenu(string itemName) { }
    }

    public class ExecuteInEditMode : Attribute { }
}
