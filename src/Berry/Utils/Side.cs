/*
 * Eight sides or corners, with Null as the zero default value.
 */
using UnityEngine;

namespace Berry.Utils
{
    public enum Side
    {
        Null,
        Top,
        Bottom,
        Right,
        Left,
        TopRight,
        TopLeft,
        BottomRight,
        BottomLeft
    }
}
