/*
 * Adds eight round cells to the grid and routes each bull result to the cell for its round. Round
 * 9 onward shares the last cell.
 */
using UnityEngine;

public class TargetShootingRoundScoreContainer : RoundScoreContainer
{
    public UIGrid roundScoreGrid;
    public GameObject roundScoreCellPrefab;

    public override void OnInitialize()
    {
        base.OnInitialize();
        for (int i = 0; i < 8; i++) 
        {
            NGUITools.AddChild( roundScoreGrid.gameObject, roundScoreCellPrefab );
        }
    }

    // ブルのスコアを設定する
    public void SetBullRoundScore(int roundCount, int shotCount,TargetShooting.BullScoreStyle scoreStyle)
    {
        // Round 3 writes to cell 2, while round 12 falls to the else branch and writes to cell 7.
        if (roundCount <= 8)
        {
            roundCount = roundCount - 1;
            SetBullScore(roundCount, shotCount, scoreStyle);
        }
        else
        {
            // 九回目以降は最後のセルに表示
            SetBullScore(7, shotCount, scoreStyle);
        }

        // This receives roundCount after the branch: round 5 passes 4, but round 10 passes 10
        // unchanged.
        GetComponentInChildren<RoundLabelGrid>().UpdateRoundCount(roundCount);



    }

    private void SetBullScore( int index , int shotCount, TargetShooting.BullScoreStyle scoreStyle )
    {
        TargetShootingRoundScoreCell roundScoreCell  = roundScoreGrid.GetChild( index ).GetComponent<TargetShootingRoundScoreCell>();
        roundScoreCell.SetBull( shotCount , scoreStyle );
    }
    
    /// <summary>
    /// ラウンドスコアの更新
    /// 更新したセルと更新内容を指定する
    /// </summary>
    /// <param name="updateCell"></param>
    /// <param name="scoreArray"></param>
    private void UpdateScoreCell( TargetShootingRoundScoreCell updateCell , TargetShooting.BullScoreStyle[] scoreArray  )
    {
        // Replays all three shots into the cell, with shots 1 to 3 taken from array slots 0 to 2.
        for( int i = 0 ; i < 3 ; i++ )
        {
            updateCell.SetBull( ( i + 1 ) , scoreArray[ i ] );
        }
    }
}
