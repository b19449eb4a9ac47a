/*
 * Singleton button for the target select path, hidden until Show, which leaves it unclickable
 * until UpdateState runs. UpdateState enables it only with exactly one player and greys it
 * otherwise; a press calls OnTargetSelectButtonClicked on the parent manager.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class TargetSelectButton : MonoSingleton<TargetSelectButton>
	{
		public override void OnInitialize()
		{
			this.gameObject.SetActive(false);
		}

		public void Show()
		{
			this.gameObject.SetActive(true);
			this.GetComponent<Collider2D>().enabled = false;
		}

		public void UpdateState()
		{
			if ( GBB.player_num == 1 )
			{
				this.GetComponent<Collider2D>().enabled = true;
				this.GetComponent<UISprite>().color = Color.white;
			}
			else
			{
				this.GetComponent<Collider2D>().enabled = false;
				this.GetComponent<UISprite>().color = Color.gray;
			}
		}

		void OnClick()
		{
			GetComponentInParent<PlayerSelectUIManager>().OnTargetSelectButtonClicked();
		}
	}
}
