/*
 * Keeps a single button hidden at start. When shown, it is enabled or grayed out by the current
 * scene and player count, and a click is passed to the parent PlayerSelectUIManager's doubles-mode
 * handler.
 */
using UnityEngine;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class MatchModeButton : MonoSingleton<MatchModeButton>
	{

		// 初期化
		public override void OnInitialize ()
		{
			gameObject.SetActive(false);
		}

		public void Show()
		{
			gameObject.SetActive(true);	
			// The collider is turned off first and UpdateState turns it back on only when the
			// player count fits, so the button never accepts a click before that check has run.
			GetComponent<Collider2D>().enabled = false;
			UpdateState();
		}

		public void DisShow()
		{
			gameObject.SetActive(false);	
			GetComponent<Collider2D>().enabled = false;
		}

		public void UpdateState()
		{
			// In FunMission only exactly four players enable the button, while other scenes accept
			// three or four. Any other count grays the sprite and turns the collider off, so the
			// button ignores clicks.
			if (TeldaDor.GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.FunMission) {
				if (GBB.player_num == 4) {
					GetComponent<Collider2D>().enabled = true;
					GetComponent<UISprite>().color = Color.white;
				} else {
					GetComponent<Collider2D>().enabled = false;
					GetComponent<UISprite>().color = Color.gray;
				}
			}else{
				if ( GBB.player_num == 4|| GBB.player_num == 3)
				{
					GetComponent<Collider2D>().enabled = true;
					GetComponent<UISprite>().color = Color.white;
				}
				else
				{
					GetComponent<Collider2D>().enabled = false;
					GetComponent<UISprite>().color = Color.gray;
				}
			}

		}

		void OnClick()
		{
			GetComponentInParent<PlayerSelectUIManager>().OnDoublesModeButtonClicked();
		}
	}
}
