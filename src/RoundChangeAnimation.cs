/*
 * Shows a round banner. Play chooses the final-round or normal round sound and starts a coroutine.
 * The coroutine waits one second, shows the label and background, slides the label in from the
 * left and plays the sound. The label then stays for one second before sliding out to the right,
 * and once it exits, both objects are hidden.
 */
using UnityEngine;
using System.Collections;

public class RoundChangeAnimation : MonoSingleton<RoundChangeAnimation>
{
    public UILabel roundCountLabel;
    public UITexture backgroundTexture;

    bool mFinalRound;
    /// <summary>
    /// Play sets this before starting the coroutine, and the coroutine reads it after its
    /// one-second wait, so a second Play within that second also changes the sound of the first
    /// banner.
    /// </summary>
    SE.Channel RoundSE;

    /// <summary>
    /// OnInitialize ()メソッド
    /// 初期化
    /// </summary>
    public override void OnInitialize ()
    {
        roundCountLabel.gameObject.SetActive (false);
        backgroundTexture.gameObject.SetActive (false);
        RoundSE = SE.Channel.ROUND_DISPLAY;
    }

    public void Play (int roundCount, bool finalRound)
    {
        mFinalRound = finalRound;
        if (mFinalRound) {
            RoundSE = SE.Channel.FINAL_ROUND;
        } else {
            RoundSE = SE.Channel.ROUND_DISPLAY;
        }
        StartCoroutine (StartAnimation (roundCount));
    }

    IEnumerator StartAnimation (int roundCount)
    {
        yield return new WaitForSeconds (1.0f);
        roundCountLabel.gameObject.SetActive (true);
        backgroundTexture.gameObject.SetActive (true);

        // For example, roundCount 3 gives "ROUND 3".
        roundCountLabel.text = "ROUND " + roundCount;

        // Animates from local x -1000 back to the label's current position over 0.2 seconds.
        iTween.MoveFrom (roundCountLabel.gameObject, iTween.Hash ("x", -1000, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.linear));
        TeldaDor.GM.Sound.PlaySE (RoundSE, true);
        // The callback is looked up by name on this object once the tween finishes.
        iTween.MoveTo (roundCountLabel.gameObject, iTween.Hash ("x", 1000, "islocal", true, "delay", 1.0f, "time", 0.2f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "FinishedLabelAnimation"));
    }

    void FinishedLabelAnimation ()
    {
        // The next MoveFrom ends at the label's current position, so without this reset that
        // position would stay at x 1000.
        roundCountLabel.transform.localPosition = new Vector3 (0f, 0f, 0f);
        roundCountLabel.gameObject.SetActive (false);
        backgroundTexture.gameObject.SetActive (false);
    }
}
