/*
 * Singleton that keeps the game start button disabled and grey until a first player is chosen.
 * StartRoulette hands off to matchModeGrid.SelectFirst, FinishedRoulette sets a flag read through
 * IsFinishedRoulette, and setting FirstPlayerId stores the id and enables the button.
 */
using UnityEngine;

public class Referee : MonoSingleton<Referee>
{
	public MatchModeGrid matchModeGrid;
	public UISprite gameStartButtonSprite;

	private bool mIsFinishedRoulette = false;
	/// <summary>
	/// -1 until FirstPlayerId is set; any assigned value enables the start button.
	/// </summary>
	private int mFirstPlayerId = -1;

	public override void OnInitialize()
	{
		gameStartButtonSprite.GetComponent<Collider>().enabled = false;
		gameStartButtonSprite.color = Color.gray;
	}

	public void StartRoulette()
	{
		matchModeGrid.SelectFirst();
	}

	public void FinishedRoulette()
	{
		mIsFinishedRoulette = true;
	}

	public bool IsFinishedRoulette
	{
		get { return mIsFinishedRoulette; }
	}

	public int FirstPlayerId
	{
		set
		{
			mFirstPlayerId = value;
			gameStartButtonSprite.GetComponent<Collider>().enabled = true;
			gameStartButtonSprite.color = Color.white;
		}
		get { return mFirstPlayerId; }
	}
}
