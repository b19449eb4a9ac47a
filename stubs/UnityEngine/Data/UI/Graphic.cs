// Stand-in for uGUI's graphics (Graphic, MaskableGraphic, Text, Image, RawImage) with the text enums and RectOffset:
// components that keep their colour, text, sprite, texture and fill; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }

    public class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// Left unset, this stays null, while Unity's getter falls back to the graphic's default
        /// material.
        /// </summary>
        public Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// Null in this stub, while Unity's Graphic returns a plain white texture.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        private string mText = string.Empty;

        public string text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public override Texture mainTexture { get { return font != null && font.material != null ? font.material.mainTexture : null; } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3,
        }

        private float mFillAmount = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
        public override Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture { get { return texture; } }
    }
}
