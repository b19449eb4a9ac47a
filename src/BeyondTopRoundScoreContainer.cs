/*
 * Shows a rolling strip of at most eight round marks (clear, miss or blank) in roundScoreGrid.
 * OnInitialize hides every slot. For the first eight rounds, SetRoundScore turns on slot
 * roundCount - 1. After that it shifts every sprite name one slot left, writes the newest mark
 * into the last slot and lets the RoundLabelGrid child relabel the rounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeyondTopRoundScoreContainer : RoundScoreContainer
{
	public UIGrid roundScoreGrid;
	List<Transform> mScoreChildList;

	public override void OnInitialize()
	{
		base.OnInitialize();
		mScoreChildList = roundScoreGrid.GetChildList();
		foreach (var scoreChild in mScoreChildList)
		{
			scoreChild.gameObject.SetActive(false);
		}
	}

	public void SetRoundScore(int roundCount, BeyondTop.Score score)
	{
		if (roundCount <= 8)
		{
			// Rounds are 1-based: round 1 fills slot 0 and round 8 fills slot 7. A roundCount of 0
			// or less would index below zero.
			var scoreObject = mScoreChildList[roundCount - 1].gameObject;
			scoreObject.SetActive(true);
			var uiSprite = scoreObject.GetComponent<UISprite>();
			SetScoreSprite(uiSprite, score);
		}
		else
		{
			// From round 9 on, slot i takes slot i+1's sprite for i from 0 to 6, which drops the
			// oldest round; at round 9 the slots show rounds 2 to 9.
			for (int i = 0; i < 7; i++)
			{
				var uiSprite = mScoreChildList[i].GetComponent<UISprite>();
				uiSprite.spriteName = mScoreChildList[i + 1].GetComponent<UISprite>().spriteName;
				uiSprite.MakePixelPerfect();
			}
			var latestScoreObject = mScoreChildList[7].gameObject;
			SetScoreSprite(latestScoreObject.GetComponent<UISprite>(), score);
			GetComponentInChildren<RoundLabelGrid>().UpdateRoundCount(roundCount);
		}
	}

	void SetScoreSprite(UISprite sprite, BeyondTop.Score score)
	{
		switch (score)
		{
		case BeyondTop.Score.Clear:
			sprite.spriteName = "clear";
			sprite.MakePixelPerfect();
			break;
		case BeyondTop.Score.Miss:
			sprite.spriteName = "miss";
			sprite.MakePixelPerfect();
			break;
		// None clears the sprite name and skips MakePixelPerfect, so the slot stays active but
		// blank.
		case BeyondTop.Score.None:
			sprite.spriteName = string.Empty;
			break;
		}
	}
}
