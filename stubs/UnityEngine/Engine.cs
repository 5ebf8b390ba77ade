// Stand-in for the Unity engine's API (UnityEngine), not Unity itself: only the members that the
// game's scripts, the example host and the tests call, enough for the scripts to run.
#pragma warning disable 660, 661
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None, DontSave = 52 }
    public enum KeyCode { UpArrow, DownArrow }
    public enum ForceMode { Acceleration }
    public enum MaterialGlobalIlluminationFlags { None, RealtimeEmissive }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color cyan => new Color(0, 1, 1);
        public static Color magenta => new Color(1, 0, 1);
        public static Color white => new Color(1, 1, 1);
        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws ArgumentException when min is greater than max, unlike Unity's
        /// Mathf.Clamp, which does not throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The host sets the key state before each frame.
    public static class Input
    {
        /// <summary>
        /// Here a settable field that the host writes, unlike Unity, where anyKeyDown is a
        /// read-only property.
        /// </summary>
        public static bool anyKeyDown;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public static class DynamicGI
    {
        /// <summary>
        /// Both methods have empty bodies in this stub, unlike Unity, which updates realtime global
        /// illumination.
        /// </summary>
        public static void SetEmissive(Renderer renderer, Color color) { }
        public static void UpdateEnvironment() { }
    }

    // A destroyed Object is false and equals null, as in Unity.
    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        bool destroyed;

        /// <summary>
        /// Marks the object destroyed at once, unlike Unity, which destroys it only after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroyed = true;
        /// <summary>
        /// The clone keeps the original's name, unlike Unity, which adds "(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original) => original.Clone();
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class Shader : Object
    {
        static readonly string[] builtIn = { "Standard", "Unlit/Color", "Hidden/Internal-Colored" };
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name) => builtIn.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count;
            return id;
        }
    }

    public class Material : Object
    {
        public MaterialGlobalIlluminationFlags globalIlluminationFlags;
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        /// <summary>
        /// The shader argument is ignored, unlike Unity, where the new material uses that shader.
        /// </summary>
        public Material(Shader shader) { }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<int, Color>(source.colors);
            floats = new Dictionary<int, float>(source.floats);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => colors[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(Shader.PropertyToID(name));
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.GetValueOrDefault(nameID);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Collider : Component { }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material instance;

        // The first use gives this renderer its own copy of the shared material.
        public Material material => instance ?? (instance = sharedMaterial = new Material(sharedMaterial));
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        // Acceleration over one fixed step of 0.02 s, capped at maxAngularVelocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // The change is applied at once and ignores the mode and the body's rotation, unlike
            // Unity, which applies torque in the next physics step on local axes.
            angularVelocity = angularVelocity + torque * 0.02f;
            float speed = angularVelocity.magnitude;
            if (speed > maxAngularVelocity)
                angularVelocity = angularVelocity * (maxAngularVelocity / speed);
        }
    }

    public class Transform : Component
    {
        List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 anchoredPosition, anchorMin, anchorMax, offsetMin, offsetMax, sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool activeSelf = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => Add(new T());

        // A RectTransform takes the place of the Transform.
        T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        internal GameObject Clone()
        {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            foreach (Component c in components)
                clone.Add(c.Copy());
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.Clone().transform.SetParent(clone.transform);
            return clone;
        }

        // Calls the named method, private ones too, on every component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component has does nothing here, unlike Unity, whose default
            // options log an error.
            foreach (Component c in components.ToArray())
            {
                MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}
