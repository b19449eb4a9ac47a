/*
 * Fills one row of the Rotation result board.
 */
using DRAVOVIA.Game.Rotation;
using DRAVOVIA.Game.UI;
using UnityEngine;
using TeldaDor;

public class RotationResultScoreItem : BaseGameResultScoreItem
{
    public UILabel ScoreLabel;
    public UILabel RoundLabel;
    public UILabel RoundTitleLabel;
    public UILabel BonusScoreLabel;
    public UIWidget Bonus;

    public GameObject crownObject;

    /// <summary>
    /// Looks up the component again on every access; nothing is cached.
    /// </summary>
    RotationGameController RotationGtl
    {
        get { return TeldaDor.GM.GJ.GameCtl.GetComponent<RotationGameController>(); }
    }

    void Start()
    {
    }

    public override void Init(DRAVOVIA.Game.GBPlayer player)
    {
        // The player argument is not used. The row finds its player from its own position in the
        // parent UIGrid, so index 0 maps to player 1.
        UIGrid parent = GetComponentInParent<UIGrid>();
        int index = parent.GetIndex(transform);
        RotationGBplayer gbp = RotationGtl.CurrentGBPlayer(index + 1);
        ScoreLabel.text = gbp.Score.ToString();
        string round = gbp.ClearRound.ToString();
        // A clear round of 0 is shown as "-".
        if (round.Equals("0"))
            round = "-";
        RoundLabel.text = round;
        BonusScoreLabel.text = gbp.BonusScore.ToString();
        Bonus.alpha = 1;
        // Normal mode hides the bonus and relabels the round column as "FINISH ROUND".
        if (RotationGtl.NomalMode)
        {
            Bonus.alpha = 0;
            RoundTitleLabel.text = "FINISH ROUND";
        }

        // A single-player game never shows a crown.
        if (GM.GJ.PlayerCount == 1)
        {
            crownObject.SetActive(false);
            return;
        }

        ShowCrown(GM.GJ.GetPlayer(index+1).GBResult.Rank);
    }

    /// <summary>
    /// Only rank 1 shows the crown, and every other rank hides it.
    /// </summary>
    void ShowCrown(int result)
    {
        if(result == 1)
        {
            crownObject.SetActive(true);
        }else
        {
            crownObject.SetActive(false);
        }
    }
}
