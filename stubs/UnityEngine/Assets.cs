// Stand-in for the Unity engine's assets and renderers: TextAsset, Texture2D, Sprite, ScriptableObject, Material, Font, renderers, Camera, Canvas.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] mBytes;
        public TextAsset(string text) { mBytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { mBytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(mBytes); } }
        public byte[] bytes { get { return mBytes; } }
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// format and mipChain are ignored in this stub; Unity builds the texture in that format
        /// and, when mipChain is true, with mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Reads the size from a PNG or JPEG header; false when the data is neither.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity also decodes the pixels into the texture; this stub changes only width and
            // height and keeps no pixel data.
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16);
                height = BigEndian(data, 20);
                return true;
            }
            if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        static int BigEndian(byte[] d, int at) { return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture == null ? "" : texture.name };
        }

        /// <summary>
        /// pixelsPerUnit is ignored here; Unity uses it to scale the sprite into world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        /// <summary>
        /// Here material and sharedMaterial are one field; in Unity, reading material makes a copy
        /// of the shared material for this renderer alone.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public TextAnchor anchor;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's Camera.main is the first enabled camera tagged MainCamera; this stub returns any
        /// Camera it finds, whatever its tag.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public float orthographicSize = 5.0f;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1.0f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        /// <summary>
        /// Only the name is recorded and no state machine runs, unlike Unity's Animator, which acts
        /// on the trigger.
        /// </summary>
        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Linear between the keys (sorted by time); before the first and after the last it holds.</summary>
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0.0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : Mathf.Lerp(a.value, b.value, (t - a.time) / (b.time - a.time));
                }
            }
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
        public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
    }
}
