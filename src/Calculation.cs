/*
 * Displays a two-number sum or product mission. Reset shows the first two list values and the
 * operator, Hit writes the running score into the total label, and Clear or Miss reveal a correct
 * or incorrect result sprite with its sound.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;

public class Calculation : FunMissionGame
{
    public UILabel[] _Valuelabel;
    public UILabel _TotalLabel;
    public UILabel _CalculationLabel;
    public UISprite _GameResult;

    UIWidget mwidget;

    void Start()
    {
 
    }

    public override void Reset(int number, List<int> List)
    {
        mwidget = this.GetComponent<UIWidget>();
        // The widget is hidden while the labels are rewritten and is shown again at the end of
        // Reset.
        mwidget.alpha = 0f;
        _Valuelabel[0].text = List[0].ToString();
        _Valuelabel[1].text = List[1].ToString();
        // Number 1 shows multiplication; any other value shows addition.
        if (number == 1)
        {
            _CalculationLabel.text = "×";
        }
        else
        {
            _CalculationLabel.text = "+";
        }
        _TotalLabel.text = "0";
        _GameResult.alpha =  0f;
        mwidget.alpha = 1f;
    }

    public override void Hit(int score, int gThrow, int hitscore= 0)
    {
        _TotalLabel.text = score.ToString();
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
