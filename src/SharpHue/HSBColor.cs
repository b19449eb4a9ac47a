/*
 * Converts a hex colour once, in the constructor: the channels become 0..1 fractions, the largest
 * and smallest of them give brightness and saturation, and whichever channel is largest picks the
 * hue formula; a grey keeps hue 0.
 */
using System;
using System.Globalization;

namespace SharpHue
{
    /// <summary>
    /// A colour given as hex "RRGGBB" (further digits, such as alpha, are ignored) in hue,
    /// saturation and brightness, each on a 0..255 scale.
    /// </summary>
    public class HSBColor
    {
        public float H { get; private set; }
        public float S { get; private set; }
        public float B { get; private set; }

        public HSBColor(string hex)
        {
            int rgb = int.Parse(hex.Substring(0, 6), NumberStyles.HexNumber);
            float r = ((rgb >> 16) & 0xFF) / 255f;
            float g = ((rgb >> 8) & 0xFF) / 255f;
            float b = (rgb & 0xFF) / 255f;
            float max = Math.Max(r, Math.Max(g, b));
            float min = Math.Min(r, Math.Min(g, b));
            float delta = max - min;

            float degrees = 0;
            if (delta > 0)
            {
                if (max == r)
                {
                    // Red is largest, so the hue lies within 60 degrees either side of 0, and
                    // adding 6 before % 6 keeps it non-negative, e.g. FF00FF gives (0 - 1) / 1 + 6
                    // = 5, so 300 degrees.
                    degrees = 60 * (((g - b) / delta + 6) % 6);
                }
                else if (max == g)
                {
                    degrees = 60 * ((b - r) / delta + 2);
                }
                else
                {
                    degrees = 60 * ((r - g) / delta + 4);
                }
            }
            // Degrees are rescaled, so 300 becomes 212.5.
            H = degrees / 360f * 255f;
            S = max > 0 ? delta / max * 255f : 0;
            B = max * 255f;
        }
    }
}
