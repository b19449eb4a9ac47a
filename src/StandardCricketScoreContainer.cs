/*
 * One player's cricket mark board. Awake hides every target sprite in the child grid. Init chooses
 * a player-state object by color and applies its background. Each Set*Score method shows the
 * sprite at the target's child index and styles it. Single, Double and Triple go through the
 * player state, so Init must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StandardCricketScoreContainer : MonoBehaviour
{
	public UISprite backGroundSprite;

	private UIGrid mGrid;
	private StandardCricketPlayerState mPlayerState;

	private void Awake()
	{
		mGrid = GetComponentInChildren<UIGrid>();
		List<Transform> ts = mGrid.GetChildList();
		foreach (var t in ts)
		{
			UISprite sprite = t.GetComponent<UISprite>(); 
			sprite.enabled = false;
		}
	}

	public void Init(StandardCricket.PlayerColor playerColor)
	{
		// The mapping is Red to the Red state, Yellow to Green, Green to Orange and Bule to the
		// Yellow state. Any other color leaves mPlayerState unassigned.
		switch (playerColor)
		{
		case StandardCricket.PlayerColor.Red:
			mPlayerState = new StandardCricketPlayerStateRed();
			break;
		case StandardCricket.PlayerColor.Yellow:
			mPlayerState = new StandardCricketPlayerStateGreen();
			break;
		case StandardCricket.PlayerColor.Green:
			mPlayerState = new StandardCricketPlayerStateOrange();
			break;
		case StandardCricket.PlayerColor.Bule:
			mPlayerState = new StandardCricketPlayerStateYellow();
			break;
		default:
			break;
		}
		mPlayerState.SetBackGround(backGroundSprite);
	}

	public void SetSingleScore(StandardCricket.Target target)
	{
		// The target's enum value is used as the child index in the grid.
		GameObject go = mGrid.GetChild((int)target).gameObject;
		UISprite sprite = go.GetComponent<UISprite>();
		sprite.enabled = true;
		mPlayerState.SetSingleSprite(sprite);
	}

	public void SetDoubleScore(StandardCricket.Target target)
	{
		GameObject go = mGrid.GetChild((int)target).gameObject;
		UISprite sprite = go.GetComponent<UISprite>();
		sprite.enabled = true;
		mPlayerState.SetDoubleSprite(sprite);
	}

	public void SetTripleScore(StandardCricket.Target target)
	{
		GameObject go = mGrid.GetChild((int)target).gameObject;
		UISprite sprite = go.GetComponent<UISprite>();
		sprite.enabled = true;
		mPlayerState.SetTripleSprite(sprite);
	}

	public void SetCloseScore(StandardCricket.Target target)
	{
		GameObject go = mGrid.GetChild((int)target).gameObject;
		UISprite sprite = go.GetComponent<UISprite>();
		sprite.enabled = true;
		// A closed target shows the triple sprite in grey (100/255), whatever the player's color.
		sprite.spriteName = "Cr_Triple";
		sprite.color = new Color((100/255f),(100/255f),(100/255f));
	}

	public void SetNoneScore(StandardCricket.Target target)
	{
		GameObject go = mGrid.GetChild((int)target).gameObject;
		UISprite sprite = go.GetComponent<UISprite>();
		sprite.enabled = true;
		sprite.spriteName = String.Empty;
    }

	public void SetGrayScale()
	{
		// Dims the board background to half-transparent black.
		backGroundSprite.spriteName = "white";
		backGroundSprite.color = Color.black;
		backGroundSprite.alpha = 0.5f;
	}
}
