/*
 * Singleton single mode button that starts hidden and, once shown, enables or greys itself by
 * player count. Show turns the collider off and lets UpdateState decide. A press goes to the
 * parent PlayerSelectUIManager's single mode handler.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class SingleModeButton : MonoSingleton<SingleModeButton>
	{
		public override void OnInitialize()
		{
			this.gameObject.SetActive(false);
		}

		public void Show()
		{
			this.gameObject.SetActive(true);
			this.GetComponent<Collider2D>().enabled = false;
			this.UpdateState();
		}

		public void DisShow()
		{
			this.gameObject.SetActive(false);
			// Hiding also disables the collider, so a hidden button takes no press.
			this.GetComponent<Collider2D>().enabled = false;
		}

		public void UpdateState()
		{
			// Match mode needs at least two players, FunMission allows one or two, and any other
			// game needs at least one; a disabled button is also greyed out.
			if ( GM.GJ.IsMatchMod )
			{
				if ( GBB.player_num < 2 )
				{
					this.GetComponent<Collider2D>().enabled = false;
					this.GetComponent<UISprite>().color = Color.gray;
				}
				else
				{
					this.GetComponent<Collider2D>().enabled = true;
					this.GetComponent<UISprite>().color = Color.white;
				}
			}
			else if ( GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.FunMission)
			{
				// まっちモードはないが、指定のSceneの場合はVSモードで始められる様にする専用
				if ( GBB.player_num == 0 || GBB.player_num >= 3)
				{
					this.GetComponent<Collider2D>().enabled = false;
					this.GetComponent<UISprite>().color = Color.gray;
				}
				else
				{
					this.GetComponent<Collider2D>().enabled = true;
					this.GetComponent<UISprite>().color = Color.white;
				}
			}
			else
			{
				if ( GBB.player_num == 0 )
				{
					this.GetComponent<Collider2D>().enabled = false;
					this.GetComponent<UISprite>().color = Color.gray;
				}
				else
				{
					this.GetComponent<Collider2D>().enabled = true;
					this.GetComponent<UISprite>().color = Color.white;
				}
			}
		}

		/// <summary>
		/// Raises the click event.
		/// </summary>
		void OnClick()
		{
			GetComponentInParent<PlayerSelectUIManager>().OnSingleModeButtonClicked();
		}
	}
}
