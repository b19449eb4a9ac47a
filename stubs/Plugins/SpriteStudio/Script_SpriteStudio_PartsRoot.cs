// Stand-in for SpriteStudio's Script_SpriteStudio_PartsRoot: draws nothing; AnimationPlay keeps the animation
// asked for as state, and a play with a finite count ends on the next frame, calling FunctionPlayEnd (a false
// answer destroys the object, as the plug-in does). A count of 0 plays until another animation is asked for.
using UnityEngine;

public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
    public enum PlayStyle
    {
        NO_CHANGE = -1,
        NORMAL = 0,
        PINGPONG = 1
    }

    public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;

    private int mAnimationNo = -1;
    private int mTimesPlay;
    private bool mPlaying;

    public bool AnimationPlay(int no, int timesPlay, int frameInitial, float rateTime, PlayStyle kindStylePlay,
        string labelStart, int frameOffsetStart, string labelEnd, int frameOffsetEnd)
    {
        if (no < 0)
        {
            return false;
        }
        mAnimationNo = no;
        mTimesPlay = timesPlay;
        mPlaying = true;
        return true;
    }

    private void Update()
    {
        if (!mPlaying || mTimesPlay <= 0)
        {
            return;
        }
        mPlaying = false;
        if (FunctionPlayEnd != null && !FunctionPlayEnd(gameObject))
        {
            Destroy(gameObject);
        }
    }
}
