// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object (or below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;
    float mAlpha = 1f;

    /// <summary>
    /// Only a UIRect is looked for here; NGUI's TweenAlpha can also fade a SpriteRenderer or a
    /// material's colour.
    /// </summary>
    UIRect Rect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null)
                {
                    mRect = GetComponentInChildren<UIRect>();
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get { return Rect != null ? Rect.alpha : mAlpha; }
        set
        {
            mAlpha = value;
            if (Rect != null)
            {
                Rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
