/*
 * Shows a round banner: ShowUp picks the final-round or ordinary round sound and sets the text,
 * and one second later RealShow reveals the label and background, slides the label in from x =
 * -1000, holds it, slides it out to x = 1000 and has iTween call CloseDown by name to hide
 * everything.
 */
using DRAVOVIA.Game.UI;
using TeldaDor;
using UnityEngine;
using static TeldaDor.GameJudge;

public class Panel_RotationRoundChange : BaseGameRoundChangeboard
{
    public UILabel _Lab_Round;
    public UITexture _Tex_Bg;
    private SE.Channel RoundSE;

    void Start()
    {
    }

    public override void Init()
    {
        CloseDown();
    }

    public override void ShowUp(int round, bool finalRound)
    {
        if (finalRound)
        {
            RoundSE = SE.Channel.FINAL_ROUND;
        }
        else
        {
            RoundSE = SE.Channel.ROUND_DISPLAY;
        }
        _Lab_Round.text = "ROUND " + round;
        // While a show is pending, later calls only update the text and sound, which RealShow
        // reads when it runs, so quick calls for rounds 2 and 3 show one banner reading ROUND 3.
        if (IsInvoking("RealShow"))
            return;
        Invoke("RealShow", 1f);
    }

    private void RealShow()
    {
        _Lab_Round.gameObject.SetActive(true);
        _Tex_Bg.gameObject.SetActive(true);
        if (GM.DBM.GetNativeThemeId(1) == 0)
        {
            GM.Sound.PlaySE(RoundSE, true);
        }
        else
        {
            if (!SetThemeGame())
                GM.Sound.PlaySE(RoundSE, true);
        }

        iTween.MoveFrom(_Lab_Round.gameObject,
                    iTween.Hash("x", -1000,
                    "islocal", true,
                    "time", 0.2f,
                    "easetype", iTween.EaseType.linear));
        // Both tweens start together, so after its 0.2 s entry the label rests about 0.8 s before
        // the delayed exit begins.
        iTween.MoveTo(_Lab_Round.gameObject,
                    iTween.Hash("x", 1000,
                    "islocal", true,
                    "delay", 1.0f,
                    "time", 0.2f,
                    "easetype", iTween.EaseType.linear,
                    "oncompletetarget", gameObject,
                    "oncomplete", "CloseDown"));
    }

    public override void CloseDown()
    {
        _Lab_Round.gameObject.SetActive(false);
        _Tex_Bg.gameObject.SetActive(false);
        // Resetting to local zero means the next MoveFrom slides the label in to its rest spot and
        // not to x = 1000, where the exit left it.
        _Lab_Round.transform.localPosition = Vector3.zero;
    }

    private bool SetThemeGame()
    {
        return false;
    }
}
