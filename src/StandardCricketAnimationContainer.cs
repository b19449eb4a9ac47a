/*
 * Shows a three-dart cricket result as three sprites in a UIGrid, one every 0.8 seconds and tinted
 * by player, and then hides them. PlayAnimation takes players 1–4. NewPlayAnimation takes players
 * 0–3 and also steps the LED controller in time with the sprites. Each slot's UISprite gets a
 * sprite name from its ScoreStyle and a colour from CheckColor, except close sprites and some miss
 * sprites, which stay white. OnInitialize finds mGrid and must run before anything else.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class StandardCricketAnimationContainer : MonoSingleton<StandardCricketAnimationContainer>
{
	private UIGrid mGrid;
	public override void OnInitialize()
	{
		mGrid = GetComponentInChildren<UIGrid>();
		HideAllChild();
	}
	/// <summary>
	/// Numbers outside 1–4 start nothing, but the grid is still hidden. Earlier coroutines are not
	/// stopped, so a second call during an animation lets both run.
	/// </summary>
	public void PlayAnimation(int playerNumber, StandardCricket.ScoreStyle firstScoreStyle, StandardCricket.ScoreStyle secondScoreStyle, StandardCricket.ScoreStyle thirdScoreStyle)
	{
		HideAllChild();
		switch (playerNumber)
		{
		case 1:
			StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Red, firstScoreStyle, secondScoreStyle, thirdScoreStyle));
			break;
		case 2:
			StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Green, firstScoreStyle, secondScoreStyle, thirdScoreStyle));
			break;
		case 3:
			StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Bule, firstScoreStyle, secondScoreStyle, thirdScoreStyle));
			break;
		case 4:
			StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Yellow, firstScoreStyle, secondScoreStyle, thirdScoreStyle));
			break;
		}
	}
	/// <summary>
	/// Works like PlayAnimation but for 0-based players, and each player also starts LEDAction with
	/// its own colour code.
	/// </summary>
	public void NewPlayAnimation(int playerNumber, StandardCricket.ScoreStyle firstScoreStyle, StandardCricket.ScoreStyle secondScoreStyle, StandardCricket.ScoreStyle thirdScoreStyle)
	{
		HideAllChild();
		switch (playerNumber)
		{
		case 0:
			StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Red, firstScoreStyle, secondScoreStyle, thirdScoreStyle));
			StartCoroutine(LEDAction(1));
			break;
		case 1:
			StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Green, firstScoreStyle, secondScoreStyle, thirdScoreStyle));
			StartCoroutine(LEDAction(4));
			break;
		case 2:
			StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Bule, firstScoreStyle, secondScoreStyle, thirdScoreStyle));
			StartCoroutine(LEDAction(5));
			break;
		case 3:
			StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Yellow, firstScoreStyle, secondScoreStyle, thirdScoreStyle));
			StartCoroutine(LEDAction(3));
			break;
		}
	}
	/// <summary>
	/// Shows slots 0, 1 and 2 at 0.8, 1.6 and 2.4 seconds, then hides them all at 3.2 seconds.
	/// </summary>
	private IEnumerator PlayAnimationCoroutine(StandardCricket.PlayerColor playerColor, StandardCricket.ScoreStyle firstScoreStyle, StandardCricket.ScoreStyle secondScoreStyle, StandardCricket.ScoreStyle thirdScoreStyle)
	{
		yield return new WaitForSeconds(0.8f);
		ShowScore(0, firstScoreStyle, playerColor);
		yield return new WaitForSeconds(0.8f);
		ShowScore(1, secondScoreStyle, playerColor);
		yield return new WaitForSeconds(0.8f);
		ShowScore(2, thirdScoreStyle, playerColor);
		yield return new WaitForSeconds(0.8f);
		HideAllChild();
	}
	/// <summary>
	/// Calls MarkCount at 0.8, 1.6 and 2.4 seconds to match the three ShowScore calls. At 3.2
	/// seconds it restores the background for GJ.CurrentPlayerIndex.
	/// </summary>
	private IEnumerator LEDAction(int AnimationColor)
	{
		var delay = 0.8f;
		yield return new WaitForSeconds(delay);
		for (var i = 0; i < 3; i++)
		{
			TeldaDor.GM.LEDController.MarkCount(AnimationColor);
			yield return new WaitForSeconds(delay);
		}
		TeldaDor.GM.LEDController.LightUpBackGround(0f, TeldaDor.GM.GJ.CurrentPlayerIndex);
	}
	private void ShowScore(int index, StandardCricket.ScoreStyle scoreStyle, StandardCricket.PlayerColor playerColor)
	{
		TeldaDor.GM.Sound.PlaySE(SE.Channel.CRICKET_MARK, true);
		// The grid needs at least three children for the 0–2 indexes PlayAnimationCoroutine
		// passes.
		var gameObject = mGrid.GetChild(index).gameObject;
		gameObject.SetActive(true);
		var sprite = gameObject.GetComponent<UISprite>();
		switch (scoreStyle)
		{
		case StandardCricket.ScoreStyle.Single:
			ShowSingleScore(playerColor, sprite);
			break;
		case StandardCricket.ScoreStyle.Double:
			ShowDoubleScore(playerColor, sprite);
			break;
		case StandardCricket.ScoreStyle.Triple:
			ShowTripleScore(playerColor, sprite);
			break;
		case StandardCricket.ScoreStyle.Close:
			ShowColoseScore(playerColor, sprite);
			break;
		case StandardCricket.ScoreStyle.Miss:
			ShowMissScore(playerColor, sprite);
			break;
		}
	}
	private void ShowSingleScore(StandardCricket.PlayerColor playerColor, UISprite sprite)
	{
		sprite.spriteName = "Cr_Single";
		CheckColor(playerColor, sprite);
	}
	private void ShowDoubleScore(StandardCricket.PlayerColor playerColor, UISprite sprite)
	{
		sprite.spriteName = "Cr_Double";
		CheckColor(playerColor, sprite);
	}
	private void ShowTripleScore(StandardCricket.PlayerColor playerColor, UISprite sprite)
	{
		sprite.spriteName = "Cr_Triple";
		CheckColor(playerColor, sprite);
	}
	/// <summary>
	/// Resets the tint to white, so only the per-player sprite name varies.
	/// </summary>
	private void ShowColoseScore(StandardCricket.PlayerColor playerColor, UISprite sprite)
	{
		sprite.color = new Color(1f, 1f, 1f);
		switch (playerColor)
		{
		case StandardCricket.PlayerColor.Red:
			sprite.spriteName = "standard_cricket_close_red";
			break;
		case StandardCricket.PlayerColor.Yellow:
			sprite.spriteName = "standard_cricket_close_green";
			break;
		case StandardCricket.PlayerColor.Green:
			sprite.spriteName = "standard_cricket_close_orange";
			break;
		case StandardCricket.PlayerColor.Bule:
			sprite.spriteName = "standard_cricket_close_yellow";
			break;
		}
	}
	/// <summary>
	/// Blue uses its own untinted sprite. The other colours are tinted by CheckColor, but Yellow is
	/// then reset to white, so only Red and Green misses stay tinted.
	/// </summary>
	private void ShowMissScore(StandardCricket.PlayerColor playerColor, UISprite sprite)
	{
		if (playerColor == StandardCricket.PlayerColor.Bule)
		{
			sprite.spriteName = "standard_cricket_miss_yellow";
		}
		else
		{
			sprite.spriteName = "standard_cricket_miss_green";
			CheckColor(playerColor, sprite);
		}
		if (playerColor == StandardCricket.PlayerColor.Bule || playerColor == StandardCricket.PlayerColor.Yellow)
		{
			sprite.color = new Color(1f, 1f, 1f);
		}
	}
	private void CheckColor(StandardCricket.PlayerColor playerColor, UISprite sprite)
	{
		switch (playerColor)
		{
		case StandardCricket.PlayerColor.Red:
			SetRedColor(sprite);
			break;
		case StandardCricket.PlayerColor.Yellow:
			SetYellowColor(sprite);
			break;
		case StandardCricket.PlayerColor.Green:
			SetGreenColor(sprite);
			break;
		case StandardCricket.PlayerColor.Bule:
			SetBlueColor(sprite);
			break;
		}
	}
	/// <summary>
	/// Colour channels are 0–1 floats, so values are divided by 255; for example, red is (1, 30/255
	/// ≈ 0.118, 0.118).
	/// </summary>
	private void SetRedColor(UISprite sprite)
	{
		sprite.color = new Color(1f, 30f / 255f, 30f / 255f);
	}
	private void SetGreenColor(UISprite sprite)
	{
		sprite.color = new Color(40f / 255f, 1f, 40f / 255f);
	}
	private void SetBlueColor(UISprite sprite)
	{
		sprite.color = new Color(0f, 140f / 255f, 1f);
	}
	private void SetYellowColor(UISprite sprite)
	{
		sprite.color = new Color(1f, 190f / 255f, 0f);
	}
	/// <summary>
	/// Deactivates every grid child and is called before each animation and at its end.
	/// </summary>
	private void HideAllChild()
	{
		var list = mGrid.GetChildList();
		foreach (var item in list)
		{
			item.gameObject.SetActive(false);
		}
	}
}
