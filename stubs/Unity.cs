// Stand-in for Unity (UnityEngine, UnityEngine.UI, UnityEngine.Events): a plain object model, not an
// engine. It keeps the game objects, components and values that the plugin reads and writes, and
// renders nothing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// There is no == overload here, so a destroyed object still compares unequal to null, while in
    /// Unity it compares equal to null.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        /// <summary>Copies the object and its children, each with fresh copies of its components.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            var copy = original.Copy();
            copy.transform.SetParent(parent, worldPositionStays);
            return copy;
        }

        /// <summary>Runs OnDestroy at once; the engine would wait for the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            var component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                component.Send("OnDestroy");
                return;
            }
            var go = (GameObject)obj;
            go.transform.SetParent(null, false);
            foreach (var c in go.GetComponentsInChildren<Component>(true))
                c.Send("OnDestroy");
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        private GameObject() { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // The first component is always the transform, a RectTransform when one is asked for.
            AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components)
                if (type != typeof(RectTransform))
                    AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        /// <summary>
        /// Only the flag changes; Unity would also send OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            // Awake is the only message sent on adding; Start, Update and OnEnable never run here,
            // as they would in Unity.
            c.Send("Awake");
            return c;
        }

        /// <summary>This object's components, then its children's, in hierarchy order.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!active && !includeInactive)
                return;
            foreach (var c in components)
                if (c is T) found.Add((T)(object)c);
            foreach (var child in transform.children)
                child.gameObject.Collect(found, includeInactive);
        }

        internal GameObject Copy()
        {
            // The copies get no Awake, whereas Unity's Instantiate sends it to active copies.
            var copy = new GameObject { name = name, active = active };
            foreach (var c in components)
            {
                var k = c.Copy();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            foreach (var child in transform.children)
                child.gameObject.Copy().transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual Component Copy()
        {
            // A shallow copy: fields pointing at other components or objects still point at the
            // original's, whereas Unity's Instantiate repoints references within the copied
            // hierarchy to the copies; a Toggle copy also shares its onValueChanged list here.
            return (Component)MemberwiseClone();
        }

        /// <summary>Calls a message such as Awake or OnDestroy when the component declares it.</summary>
        internal void Send(string message)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent { get; private set; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored; in Unity, true keeps the world position by changing
            // the local one.
            if (this.parent != null)
                this.parent.children.Remove(this);
            this.parent = parent;
            if (parent != null)
                parent.children.Add(this);
        }

        /// <summary>The direct child with that name, or null.</summary>
        public Transform Find(string name)
        {
            // A plain name match; Unity's Find also takes a slash-separated path to deeper
            // descendants.
            return children.Find(c => c.gameObject.name == name);
        }

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // The size is sizeDelta alone: no layout stretches the rect between its anchors here.
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public override string ToString()
        {
            return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")";
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Bilinear = 1 }
    public enum TextureWrapMode { Clamp = 1 }
    public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4 }
    public enum KeyCode { F9 = 290 }

    public sealed class Texture2D : Object
    {
        private Color32[] pixels;
        public readonly int width;
        public readonly int height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors)
        {
            pixels = (Color32[])colors.Clone();
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        // Uploading to the GPU is the engine's work; the stand-in keeps the pixels readable.
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture };
        }
    }

    public sealed class Font : Object { }

    public static class Resources
    {
        // The engine's built-in assets are its own data; the stand-in hands out a named empty asset.
        public static T GetBuiltinResource<T>(string path) where T : Object, new()
        {
            return new T { name = path };
        }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        /// <summary>The host presses a key: it is down until the next game UI frame ends.</summary>
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call();
        }

        internal T Copy<T>() where T : UnityEvent
        {
            var copy = (T)MemberwiseClone();
            copy.calls = new List<UnityAction>(calls);
            return copy;
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Selectable : MonoBehaviour
    {
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }

        // A copied button gets its own listener list.
        internal override Component Copy()
        {
            var copy = (Button)base.Copy();
            // Listeners added with AddListener come along; Unity's Instantiate copies only
            // persistent listeners, not those added at run time.
            copy.onClick = onClick.Copy<ButtonClickedEvent>();
            return copy;
        }
    }

    public class Toggle : Selectable
    {
        private bool on;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a new value raises onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public class ToggleEvent : UnityEvent<bool> { }
    }

    public class LayoutElement : MonoBehaviour
    {
        public bool ignoreLayout;
    }
}
