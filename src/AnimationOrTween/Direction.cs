/*
 * Play direction as a signed value, with Toggle as the zero middle.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }
}
