/*
 * Displays per-throw scores for a countdown mission. Reset sets every hit label to "00" and hides
 * the result, Hit writes a score into the label for its throw, and Clear or Miss show the result
 * sprite with a sound.
 */
using UnityEngine;
using TeldaDor;

public class CountDown : FunMissionGame
{
    public UILabel[] _hitlabel;
    public UISprite _GameResult;

    UIWidget mwidget;

    void Start()
    {

    }

    public override void Reset(int safe)
    {
        mwidget = this.GetComponent<UIWidget>();
        mwidget.alpha = 0f;
        foreach (UILabel hitlabel in _hitlabel)
        {
            hitlabel.text = "00";
        }
        _GameResult.alpha = 0f;
        mwidget.alpha = 1f;
    }

    public override void Hit(int score, int gThrow, int hitscore = 0)
    {
        // gThrow is taken as 1-based, so throw 1 fills _hitlabel[0]; a value outside the array
        // length throws.
        _hitlabel[gThrow - 1].text = score.ToString();
    }

    public override void Clear()
    {
        base.Clear();
        _GameResult.alpha = 1f;
        GM.Sound.PlaySE(SE.Channel.Funmission_Success, true);
        _GameResult.spriteName = "CorrectAnswer";
    }

    public override void Miss()
    {
        _GameResult.alpha = 1f;
        GM.Sound.PlaySE(SE.Channel.Funmission_Miss, true);
        _GameResult.spriteName = "IncorrectAnswer";

    }

}
