/*
 * In match mode with exactly four players, spawns four player image windows at the positions of
 * the first four children of playerImagePositions, creating them with window numbers 0 through 3.
 * Otherwise it destroys itself in Awake. SetActivePlayer marks exactly one window as the player's
 * turn.
 */
using UnityEngine;
using TeldaDor;


public class FourMenMatchModeManager : MonoSingleton<FourMenMatchModeManager>
{
	public GameObject matchModePlayerImagePrefab;
	public Transform playerImagePositions;

	private MatchModePlayerImage[] mMatchModePlayerImageArray;
	void Awake()
	{
		if (!GM.DBM.gameInfo.isMatchMode)
		{
			Destroy(gameObject);
			return;
		}
		
		if (GBB.player_num != 4)
		{
			Destroy(gameObject);
			return;
		}

		mMatchModePlayerImageArray = new MatchModePlayerImage[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject obj = NGUITools.AddChild(gameObject,matchModePlayerImagePrefab);
			obj.transform.localPosition = playerImagePositions.GetChild(i).localPosition;
			MatchModePlayerImage matchModePlayerImage = obj.GetComponent<MatchModePlayerImage>();
			matchModePlayerImage.CreateWindow(i);
			mMatchModePlayerImageArray[i] = matchModePlayerImage;
		}
	}

	public void SetActivePlayer(int playerNumber)
	{
		// playerNumber is 1-based: for example, 3 clears PlayerTurn on all four windows and then
		// sets it on index 2, so valid numbers are 1 to 4.
		int playerIndex = playerNumber-1;
		foreach(MatchModePlayerImage image in mMatchModePlayerImageArray)
		{
			image.PlayerTurn = false;
		}
		mMatchModePlayerImageArray[playerIndex].PlayerTurn = true;
	}

}
