/*
 * What to do with a disabled target: nothing, enable then play, or ignore.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState
    }
}
