/*
 * Shows the last eight rounds of cricket throws in eight cells. Rounds 1 to 8 write to their own
 * cell, and later rounds write to the last cell. SetRoundScore scrolls the history on the first
 * shot of round 9 or later: every cell takes the styles of the cell below it, and the last cell is
 * cleared. NewSetRoundScore writes later rounds to the last cell without scrolling.
 */
using System.Collections.Generic;
using UnityEngine;

public class StandardCricketRoundScoreContainer : RoundScoreContainer
{    
	public UIGrid roundScoreGrid;
	public GameObject roundScoreCellPrefab;

	public override void OnInitialize()
	{
		base.OnInitialize();

		//最大ラウンド数
		for (int i = 0; i < 8; i++)
		{
            // Eight cells, indices 0 to 7; index 7 is the last cell, used for round 8 onward.
            NGUITools.AddChild(roundScoreGrid.gameObject, roundScoreCellPrefab);
		}
	}

	public void NewSetRoundScore(int roundCount,int shotCount,StandardCricket.ScoreStyle scoreStyle)
	{
		if (roundCount <= 8)
		{
			SetScore(roundCount - 1,shotCount,scoreStyle);
            
		}
		else
		{
			SetScore(8 - 1,shotCount,scoreStyle);
		}

		// The label receives the round as given, as SetRoundScore does.
		GetComponentInChildren<RoundLabelGrid>().UpdateRoundCount(roundCount);
	}

	public void SetRoundScore(int roundCount,int shotCount,StandardCricket.ScoreStyle scoreStyle)
	{
		// 0 < roundCount <= 8の時該当するスコアセル、9以上の場合は最終セル
		if (roundCount <= 8)
		{
			int index = roundCount - 1;
			SetScore(index,shotCount,scoreStyle);
			GetComponentInChildren<RoundLabelGrid>().UpdateRoundCount(roundCount);
			return;
		}

		// 各スコアセルの中のスコアを一つ上のセルに移す
		if (shotCount == 1)
		{
			List<Transform> ts = roundScoreGrid.GetChildList();
			for (int i = 1; i < ts.Count; i++)
			{
				StandardCricketRoundScoreCell tempCell = ts[i].GetComponent<StandardCricketRoundScoreCell>();
				StandardCricket.ScoreStyle[] scoreArray = tempCell.ScoreArray;

				StandardCricketRoundScoreCell updateCell = ts[i - 1].GetComponent<StandardCricketRoundScoreCell>();
				UpdateScoreCell(updateCell,scoreArray);
			}

			StandardCricketRoundScoreCell cell = ts[8 - 1].GetComponent<StandardCricketRoundScoreCell>();
			cell.ResetScore();
		}

		SetScore(8 - 1,shotCount,scoreStyle);

		GetComponentInChildren<RoundLabelGrid>().UpdateRoundCount(roundCount);
    }

	private void SetScore(int index,int shotCount,StandardCricket.ScoreStyle scoreStyle)
	{
		StandardCricketRoundScoreCell cell = roundScoreGrid.GetChild(index).GetComponent<StandardCricketRoundScoreCell>();
		cell.SetScore(shotCount,scoreStyle);
	}

	/// <summary>
	/// Copies all three slots; a None slot hides the icon in the updated cell.
	/// </summary>
	private void UpdateScoreCell(StandardCricketRoundScoreCell updateCell,StandardCricket.ScoreStyle[] scoreArray)
	{
		for (int i = 0; i < 3; i++)
		{
			updateCell.SetScore(i + 1,scoreArray[i]);
		}
	}
}
