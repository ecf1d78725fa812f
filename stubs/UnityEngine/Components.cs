// A stand-in for the Unity engine, not the engine: the built-in components, assets, input and
// application calls that this game's scripts use. Nothing is rendered: what is drawn is kept for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's 2D physics, animation, rendering, input and application calls, keeping
    /// state in plain fields, lists and dictionaries for tests to read and set.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        // The area covered, in world space.
        internal abstract Rect Area { get; }

        public bool OverlapPoint(Vector2 point)
        {
            Rect a = Area;
            return point.x >= a.position.x && point.x <= a.position.x + a.size.x
                && point.y >= a.position.y && point.y <= a.position.y + a.size.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Unlike Unity, which uses world scale and rotation, this stub sizes the box only from the
        /// object's own localScale and ignores rotation.
        /// </summary>
        internal override Rect Area
        {
            get
            {
                Vector3 s = transform.localScale, p = transform.position;
                float w = size.x * s.x, h = size.y * s.y;
                return new Rect(p.x + offset.x * s.x - w / 2, p.y + offset.y * s.y - h / 2, w, h);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private static IEnumerable<Collider2D> colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            return colliders().FirstOrDefault(c => c.OverlapPoint(point));
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            return colliders().Where(c => crosses(c.Area, start, end)).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        // Whether the segment from a to b meets the rectangle (the slab test).
        private static bool crosses(Rect r, Vector2 a, Vector2 b)
        {
            float[] from = { a.x, a.y }, d = { b.x - a.x, b.y - a.y };
            float[] lo = { r.position.x, r.position.y }, hi = { lo[0] + r.size.x, lo[1] + r.size.y };
            float t0 = 0, t1 = 1;
            for (int i = 0; i < 2; ++i)
            {
                if (d[i] == 0)
                {
                    if (from[i] < lo[i] || from[i] > hi[i])
                        return false;
                    continue;
                }
                float u = (lo[i] - from[i]) / d[i], v = (hi[i] - from[i]) / d[i];
                t0 = Math.Max(t0, Math.Min(u, v));
                t1 = Math.Min(t1, Math.Max(u, v));
            }
            return t0 <= t1;
        }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // The state last played, for the host, which plays the scene's clips.
        public int State;

        public static int StringToHash(string name)
        {
            return name.GetHashCode();
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName));
        }

        public void Play(int stateNameHash)
        {
            State = stateNameHash;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.ContainsKey(name) && bools[name];
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();

        /// <summary>
        /// Unlike Unity, where this getter gives the renderer its own copy of the material, this
        /// stub returns the shared material itself.
        /// </summary>
        public Material material
        {
            get { return sharedMaterial; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    public class Texture2D : Object
    {
        private int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Vector2 texelSize
        {
            get { return new Vector2(1f / width, 1f / height); }
        }
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class MaterialPropertyBlock
    {
        private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public void AddTexture(string name, Texture2D value)
        {
            textures[name] = value;
        }

        public void SetTexture(string name, Texture2D value)
        {
            textures[name] = value;
        }

        public Texture2D GetTexture(string name)
        {
            return textures[name];
        }
    }

    public class Mesh : Object
    {
    }

    public static class Graphics
    {
        // What was drawn in the frame.
        public static List<(Matrix4x4 matrix, Material material, MaterialPropertyBlock properties)> Drawn = new List<(Matrix4x4, Material, MaterialPropertyBlock)>();

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties)
        {
            Drawn.Add((matrix, material, properties));
        }
    }

    public static class Gizmos
    {
        public static Color color;
        // What was drawn in the frame.
        public static List<(Vector3 center, Vector3 size)> Cubes = new List<(Vector3, Vector3)>();

        public static void DrawCube(Vector3 center, Vector3 size)
        {
            Cubes.Add((center, size));
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public enum KeyCode
    {
        Return,
        Escape
    }

    public static class Input
    {
        // What the host sets for the frame; cleared when it ends.
        public static Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static HashSet<string> ButtonsUp = new HashSet<string>();
        public static HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();

        /// <summary>
        /// An axis name that was never set gives 0 here, while Unity throws an ArgumentException
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return Axes.ContainsKey(axisName) ? Axes[axisName] : 0;
        }

        public static bool GetButtonUp(string buttonName)
        {
            return ButtonsUp.Contains(buttonName);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return KeysUp.Contains(key);
        }

        internal static void Clear()
        {
            Axes.Clear();
            ButtonsUp.Clear();
            KeysUp.Clear();
        }
    }

    public static class Application
    {
        // Set by the host.
        public static bool isPlaying = true;
        public static bool isMobilePlatform;

        public static string loadedLevelName = "";

        // The old scene goes, and the host's loader builds the named level.
        public static void LoadLevel(string name)
        {
            GameObject.Scene.Clear();
            loadedLevelName = name;
            if (Engine.LevelLoader != null)
                Engine.LevelLoader(name);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            if (calls != null)
                calls();
        }
    }
}
