/*
 * Shows one round's row of up to three throw icons. Awake hides every icon. SetScore shows the
 * icon for a 1-based shot and picks its sprite from the score style. ScoreArray exposes the
 * recorded styles so a container can copy this row into another cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StandardCricketRoundScoreCell : MonoBehaviour 
{    
	private UIGrid mGrid;
	private StandardCricket.ScoreStyle[] mScoreArray;

	private void Awake()
	{
		mGrid = GetComponentInChildren<UIGrid>();
		mScoreArray = new StandardCricket.ScoreStyle[3];

		List<Transform> ts = mGrid.GetChildList();
		foreach (Transform t in ts)
		{
			t.gameObject.SetActive(false);
		}
	}

	public void SetScore(int shotCount, StandardCricket.ScoreStyle scoreStyle)
	{
		// shotCount must be 1 to 3, mapping to slots 0 to 2.
		int index = shotCount - 1;
		mScoreArray[index] = scoreStyle;
		GameObject go = mGrid.GetChild(index).gameObject;

		go.SetActive(true);
		UISprite sprite = go.GetComponent<UISprite>();

		switch (scoreStyle)
		{
		case StandardCricket.ScoreStyle.Single:
			sprite.spriteName = "standard_cricket_single_white";
			break;
		case StandardCricket.ScoreStyle.Double:
			sprite.spriteName = "standard_cricket_double_white";
			break;
		case StandardCricket.ScoreStyle.Triple:
			sprite.spriteName = "standard_cricket_triple_white";
			break;
		case StandardCricket.ScoreStyle.Miss :
			sprite.spriteName = "standard_cricket_miss_white";
			break;
		// None hides the icon again; MakePixelPerfect still runs on it.
		case StandardCricket.ScoreStyle.None:
			go.SetActive(false);
			break;
		}

		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Only hides the icons; mScoreArray keeps its old styles until SetScore overwrites them.
	/// </summary>
	public void ResetScore()
	{
		List<Transform> ts = mGrid.GetChildList();
		foreach (Transform t in ts)
		{
			t.gameObject.SetActive(false);
		}
	}

	public StandardCricket.ScoreStyle[] ScoreArray
	{
		get
		{
			return mScoreArray; 
		}
	}
}
