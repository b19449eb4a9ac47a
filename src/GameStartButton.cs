/*
 * Each frame, enables the start button or grays it out according to the selected game and the
 * player count. The collider is toggled together with the sprite color, so a grayed button takes
 * no clicks. In the MatchMode scene Awake grays the button once and Update then leaves it
 * unchanged. Update also skips the AnimalButtleReady scene. Show, Hide and a slide-down exit tween
 * let other code control it.
 */
using UnityEngine;

public class GameStartButton : MonoBehaviour
{
	UISprite mSprite;

	void Awake()
	{
		mSprite = GetComponent<UISprite>();
		// The active scene's name is compared with the enum member's name as a string.
		if ( UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(Conster.SceneName.MatchMode.ToString()) )
		{
			GetComponent<Collider2D>().enabled = false;
			mSprite.color = Color.gray;
		}
	}

	void Update()
	{
		// アニマルゲーム
		if ( UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(Conster.SceneName.MatchMode.ToString()) 
		    || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(Conster.SceneName.AnimalButtleReady.ToString()) ) {
			return;
		}

		
		if( TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.CUT_THORAT 
		   || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.HIDDEN_CUT_THORAT)
		{
			// These two games need three or more players.
			if (GBB.player_num >= 3)
			{
				GetComponent<Collider2D>().enabled = true;
				mSprite.color = Color.white;
			}
			else
			{
				GetComponent<Collider2D>().enabled = false;
				mSprite.color = Color.gray;
			}
		}
		else if(TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.BEYOND_TOP
		        || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.HIDDEN_CRICKET
		        || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.HIDE_AND_SEEK)
		{			
			// These three games need at least two players.
			if (GBB.player_num >= 2)
			{
				GetComponent<Collider2D>().enabled = true;
				mSprite.color = Color.white;
			}
			else
			{
				GetComponent<Collider2D>().enabled = false;
				mSprite.color = Color.gray;
			}
		}
		else if(TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.TARGET_BULL 
		        || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.TARGET_T20
		        || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.TARGET_HAT
		        || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.TARGET_HORSE
		        || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.TARGET_CHOICE
		        || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.ANIMAL
		        ) 
		{
			// Target games and ANIMAL start only with exactly one player; for example, player_num
			// 2 grays the button.
			if (GBB.player_num == 1)
			{
				GetComponent<Collider2D>().enabled = true;
				mSprite.color = Color.white;
			}
			else
			{
				GetComponent<Collider2D>().enabled = false;
				mSprite.color = Color.gray;
			}
		}
		else if(TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.TWO_LINE_BATTLE
		        || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.TICTACTOE)
		{
			// These games need exactly two players.
			if (GBB.player_num == 2)
			{
				GetComponent<Collider2D>().enabled = true;
				mSprite.color = Color.white;
			}
			else
			{
				GetComponent<Collider2D>().enabled = false;
				mSprite.color = Color.gray;
			}
		}
		else
		{
			// Any other game enables the button for any nonzero count and grays it only at zero.
			if (GBB.player_num == 0)
			{
				GetComponent<Collider2D>().enabled = false;
				mSprite.color = Color.gray;
			}
			else
			{
				GetComponent<Collider2D>().enabled = true;
				mSprite.color = Color.white;
			}
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void PlayFrameOutAnimation()
	{
		// Slides the button to local y -400 over 0.3 s with easeInBack.
		iTween.MoveTo(gameObject, iTween.Hash(
			"y", -400, 
			"islocal", true, 
			"time", 0.3f, 
			"easetype", iTween.EaseType.easeInBack
			));
	}

}
