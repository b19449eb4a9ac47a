/*
 * Removes itself unless the game is in match mode with exactly four players. Otherwise it spawns
 * four player images at the positions of the first four children of playerImagePositions. It fills
 * them from players 1 to 4 and slides them up with staggered delays.
 */
using UnityEngine;


public class ResultFourMenMatchModeManager : MonoSingleton<ResultFourMenMatchModeManager>
{
	public GameObject matchModePlayerImagePrefab;
	public Transform playerImagePositions;

	MatchModePlayerImage [] mMatchModePlayerImageArray;

	void Awake()
	{
		// マッチモードの場合のみ実行する
		if (!(TeldaDor.GM.DBM.gameInfo.isMatchMode))
		{
			// Destroy takes effect later in the frame, so the return is what stops the rest of
			// Awake.
			GameObject.Destroy(gameObject);
			return;
		}

		// 4人対戦以外は削除
		if (GBB.player_num != 4)
		{
			GameObject.Destroy(gameObject);
			return;
		}

		mMatchModePlayerImageArray = new MatchModePlayerImage[4];

		for ( int i = 0; i < 4; i++ )
		{
			GameObject obj = NGUITools.AddChild(gameObject, matchModePlayerImagePrefab);
			obj.transform.localPosition = playerImagePositions.GetChild(i).localPosition;

			MatchModePlayerImage playerImage = obj.GetComponent<MatchModePlayerImage>();
			playerImage.CreateWindow(i);
			
			mMatchModePlayerImageArray[i] = playerImage;
			
			// The delays are 0, 0.1, 0.2 and 0.3 s, so the images rise one after another.
			PlayFrameInAnimation(obj,i*0.1f);

		}

	}

	void PlayFrameInAnimation(GameObject playerImageObject, float delay)
	{
		// Each image starts at local y -400 and eases up to its placed position over 0.5 s.
		iTween.MoveFrom(playerImageObject, iTween.Hash(
			"y", -400, 
			"time", 0.5f, 
			"islocal", true, 
			"easetype", iTween.EaseType.easeOutBack, 
			"delay", delay));
	}

}
