/*
 * When to disable after playing; values match Direction's -1, 0 and 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1
    }
}
