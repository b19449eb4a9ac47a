// Stand-in for UnityEngine's plain asset classes (Sprite, Material, Shader, Font, TextAsset): objects that keep what
// is set on them.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Settable here, while Unity's Shader.renderQueue is read-only.
        /// </summary>
        public int renderQueue { get; set; } = 2000;

        /// <summary>
        /// Any non-empty name gives a shader, created on first request and reused after, where
        /// Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (sShaders)
            {
                Shader shader;
                if (!sShaders.TryGetValue(name, out shader) || shader == null)
                {
                    shader = new Shader();
                    shader.name = name;
                    shader.renderQueue = name.Contains("Transparent") ? 3000 : 2000;
                    sShaders[name] = shader;
                }
                return shader;
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> mProperties = new Dictionary<string, object>();
        private int mRenderQueue = -1;

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }

        public int renderQueue
        {
            get { return mRenderQueue >= 0 ? mRenderQueue : shader != null ? shader.renderQueue : 2000; }
            set { mRenderQueue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        private T Get<T>(string key, T fallback)
        {
            object v;
            return mProperties.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        /// <summary>
        /// True only for properties set on this material or copied into it, while Unity answers
        /// from the properties the shader declares; likewise the getters fall back to white, null
        /// or zero rather than the shader's defaults.
        /// </summary>
        public bool HasProperty(string propertyName) { return mProperties.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color value) { mProperties[propertyName] = value; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetTexture(string propertyName, Texture value) { mProperties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetFloat(string propertyName, float value) { mProperties[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }

        public void CopyPropertiesFromMaterial(Material source)
        {
            shader = source.shader;
            mRenderQueue = source.mRenderQueue;
            foreach (KeyValuePair<string, object> pair in source.mProperties)
            {
                mProperties[pair.Key] = pair.Value;
            }
        }
    }

    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public Material material { get; set; }
    }

    public class TextAsset : Object
    {
        private readonly byte[] mBytes;

        public TextAsset()
            : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            mBytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        public TextAsset(byte[] bytes)
        {
            mBytes = bytes ?? new byte[0];
        }

        public byte[] bytes { get { return (byte[])mBytes.Clone(); } }

        public string text { get { return WWW.DecodeText(mBytes); } }

        public override string ToString()
        {
            return text;
        }
    }
}
