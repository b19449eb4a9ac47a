// Stand-in for NGUI's UISpriteAnimation: steps the UISprite on its object through the atlas sprites named
// with namePrefix, framesPerSecond a second, looping or stopping on the last frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frames advance with the scaled Time.deltaTime, so a time scale of 0 freezes the animation here,
/// while NGUI's own UISpriteAnimation counts unscaled real time by default.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    public bool snap = true;

    UISprite mSprite;
    List<string> mNames = new List<string>();
    float mDelta;
    int mIndex;
    bool mActive = true;

    public bool isPlaying { get { return mActive; } }

    public int frames { get { return mNames.Count; } }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || mSprite == null || mNames.Count < 2 || framesPerSecond <= 0)
        {
            return;
        }
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (mDelta >= rate && mActive)
        {
            mDelta -= rate;
            if (++mIndex >= mNames.Count)
            {
                mIndex = loop ? 0 : mNames.Count - 1;
                mActive = loop;
            }
        }
        ShowFrame();
    }

    public void RebuildSpriteList()
    {
        mSprite = GetComponent<UISprite>();
        mNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            mNames.AddRange(mSprite.atlas.GetListOfSprites(namePrefix));
        }
    }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        ShowFrame();
    }

    void ShowFrame()
    {
        if (mSprite != null && mIndex < mNames.Count)
        {
            mSprite.spriteName = mNames[mIndex];
            if (snap)
            {
                mSprite.MakePixelPerfect();
            }
        }
    }
}
