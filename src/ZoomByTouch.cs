/*
 * Pinch-zooms this transform uniformly in x and y, with an eased fall-off. Update detects a
 * two-finger pinch, sets a per-frame scale step, and turns the sibling UIDragScrollView off during
 * two-finger touches so dragging and zooming do not mix. Zoom runs every frame, adds the step to
 * the scale and decays it.
 */
using UnityEngine;

public class ZoomByTouch : MonoBehaviour
{

    private float _MoveSpeed = 0.008f;
    private Vector2 lastTouchPos1;
    private Vector2 lastTouchPos2;

    private float _ZoomBase;
    private float _Smoothly = 7;
    public bool _Reverse;

    private UIDragScrollView mUIDragScrollView;

    void OnEnable()
    {
        transform.localScale = Vector3.one;
        mUIDragScrollView = GetComponent<UIDragScrollView>();
    }

    void Update()
    {
        Zoom();
        if (Input.touchCount == 2)
        {
            // Requires a UIDragScrollView on the same object, fetched in OnEnable.
            mUIDragScrollView.enabled = false;

            Touch _Touch1 = Input.touches[0];
            Touch _Touch2 = Input.touches[1];
            Vector2 p1 = _Touch1.position;
            Vector2 p2 = _Touch2.position;
            Vector2 p1diff = p1 - lastTouchPos1;
            Vector2 p2diff = p2 - lastTouchPos2;
            if (_Touch1.phase == TouchPhase.Moved && _Touch2.phase == TouchPhase.Moved)
            {
                float _Cos = Vector2.Dot(p1diff, p2diff);
                // A negative dot product means the fingers moved in opposing directions, as in a
                // pinch.
                if (_Cos < 0)
                {
                    Vector2 deltaL = p1 - p2;
                    // Subtracting each finger's movement recovers the previous positions, so
                    // deltaV is previous minus current finger distance.
                    Vector2 deltaL2 = (p1 - p1diff) - (p2 - p2diff);
                    float deltaV = deltaL2.magnitude - deltaL.magnitude;
                    if (Mathf.Abs(deltaV) > 0.5f)
                    {
                        Log.i("start zoom");
                        // Fingers closing (deltaV > 0) shrink the scale; spreading enlarges it.
                        int _Sig = deltaV > 0 ? -1 : 1;
                        _ZoomBase = _MoveSpeed * _Sig;
                    }
                }
            }
            // Stored each two-touch frame so the next frame's differences cover one frame of
            // movement.
            lastTouchPos1 = p1;
            lastTouchPos2 = p2;
        }
        else
        {
            mUIDragScrollView.enabled = true;
        }

    }
    void Zoom()
    {
        Vector3 _OldScale = transform.localScale;
        Vector3 newScale = _OldScale + Vector3.one * _ZoomBase;
        // z is pinned to 1 whatever the step.
        transform.localScale = new Vector3(newScale.x, newScale.y, 1);

        // At 60 fps the factor is 1 - 0.0167*7 ≈ 0.88, so a step of 0.008 fades to about 0.0023
        // after ten frames.
        _ZoomBase *= (1 - Time.deltaTime * _Smoothly);
    }



}
