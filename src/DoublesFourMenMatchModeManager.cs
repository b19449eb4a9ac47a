/*
 * In match mode with exactly four players, spawns four player image windows at the local positions
 * of the first four children of playerImagePositions, creating them with window numbers 0 through
 * 3. Otherwise the object destroys itself in Awake.
 */
using UnityEngine;
using TeldaDor;


public class DoublesFourMenMatchModeManager : MonoSingleton<DoublesFourMenMatchModeManager>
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

		// playerImagePositions needs at least four children, because GetChild(i) is read for i
		// from 0 to 3.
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
}
