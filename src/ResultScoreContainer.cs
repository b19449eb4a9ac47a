/*
 * Fills one player's score panel: total points, PPR, one cell per nonzero award, and a crown for
 * the winner. The panel's place in the parent UIGrid picks its entry in GBB.player_info. Awards
 * pair GBB.award_typ with award_cnt by position.
 */
using UnityEngine;

public class ResultScoreContainer : MonoBehaviour
{
    public UILabel scoreLabel;
    public UILabel pprLabel;

    public UIGrid awardGrid;
    public GameObject awardCellPrefab;

    [SerializeField]
    public GameObject crownObject;

    void Start()
    {
        var indexGrid = GetComponentInParent<UIGrid>();
        var index = indexGrid.GetIndex(transform);
        var playerInfo = GBB.player_info[index];

        scoreLabel.text = playerInfo.total_pnts + "";
        // "F" uses the culture's default decimal count, usually two, so 23.456 shows as 23.46.
        pprLabel.text = playerInfo.ppr_pnts.ToString("F");

        var awardCounts = playerInfo.award_cnt;
        var awardNames = GBB.award_typ;
        for (int i = 0; i < awardNames.Length; i++)
        {
            var awardName = awardNames[i];
            var awardCount = awardCounts[i];

            // Bull awards are never shown as cells, even with a nonzero count.
            if (awardName == "D BULL" || awardName == "S BULL")
                continue;

            AddAward(awardName, awardCount);
        }
        if (GBB.player_num > 1)
            ShowCrown(playerInfo);
        else
            crownObject.SetActive(false);
        // Runs after all cells are added so the grid lays out the final set.
        awardGrid.Reposition();
    }

    private void AddAward(string award, int count)
    {
        if (count == 0)
            return;
        var gameObj = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
        var awardCell = gameObj.GetComponent<ResultAwardCell>();
        awardCell.Title = award;
        awardCell.Score = count + "";
    }

    private void ShowCrown(Player_Info playerInfo)
    {
        if (playerInfo.result_order == 1)
            crownObject.SetActive(true);
        else
            crownObject.SetActive(false);
    }
}
