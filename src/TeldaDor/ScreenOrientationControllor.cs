/*
 * At start, optionally limits which orientations auto-rotation may use, then sets the inspector's
 * default orientation from a coroutine. The change waits 0.1 s on iOS and a zero-second wait
 * elsewhere, so it always lands after Start has returned.
 */
using System.Collections;
using UnityEngine;

namespace TeldaDor
{
    public class ScreenOrientationControllor : MonoBehaviour
    {
        public ScreenOrientation _DefaultRotation = ScreenOrientation.Portrait;
        public bool _AutoRotation = false;

        public bool _Left = false;
        public bool _Right = false;
        public bool _Up = false;
        public bool _Down = false;

        void Start()
        {
            // The four flags apply only when _AutoRotation is set; _Up maps to portrait and _Down
            // to portrait upside down, and otherwise the current auto-rotation settings are left
            // as they are.
            if (_AutoRotation)
            {
                Screen.autorotateToLandscapeLeft = _Left;
                Screen.autorotateToLandscapeRight = _Right;
                Screen.autorotateToPortrait = _Up;
                Screen.autorotateToPortraitUpsideDown = _Down;
            }
            StartCoroutine(ApplyRotation(_DefaultRotation));
        }

        IEnumerator ApplyRotation(ScreenOrientation orientation)
        {
            float tDelay = 0;
            if (MoMoUtils.iOSPlatform)
            {
                tDelay = 0.1f;
            }
            yield return new WaitForSeconds(tDelay);
            Screen.orientation = orientation;
        }
    }
}
