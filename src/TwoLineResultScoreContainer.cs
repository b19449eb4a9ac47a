/*
 * Fills one player's result panel from ResultManager's score array. The panel's position among its
 * UIGrid siblings serves as the player index for both the scores and GBB.player_info. The crown is
 * shown only for result_order 1, and battleRoundCountLabel shows BullShuffleCount.
 */
using UnityEngine;

public class TwoLineResultScoreContainer : MonoBehaviour
{
    public UILabel scoreLabel;

    public UILabel totalBingoCountLabel;

    public UILabel battleRoundCountLabel;

    public GameObject crownObject;

    private void Start()
    {
        UIGrid componentInParent = base.GetComponentInParent<UIGrid>();
        int index = componentInParent.GetIndex(base.transform);
        TwoLineScore twoLineScore = MonoSingleton<ResultManager>.instance.TwoLineScoreArray[index];
        scoreLabel.text = "SCORE:" + twoLineScore.Score;
        totalBingoCountLabel.text = "1LINE GET COUNT:" + twoLineScore.TotalBingoCount;
        battleRoundCountLabel.text = "BULL SHUFFLE COUNT:" + twoLineScore.BullShuffleCount;
        Player_Info player_Info = GBB.player_info[index];
        if (player_Info.result_order == 1)
        {
            crownObject.SetActive(true);
        }
        else
        {
            crownObject.SetActive(false);
        }
    }
}
