/*
 * Lets the player toggle practice sub-games, each stored as a PlayerPrefsX bool under
 * Online_PracticeGame_ plus its button index. Each toggle redraws its button and rebuilds a
 * selection string. ComfirmSelection passes that string to the online game selection page and
 * closes the panel.
 */
using DRAVOVIA.Game;
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Online.Ready
{
	public class Panel_PracticeGameSelect : AirPanel
	{
		public GameSwitch[] _Btns;

		public GameObject _Mask;

		private string mSubGameIndex;

		private const string SUBGAME_KEY = "Online_PracticeGame_";

		public override void Open()
		{
			base.Open();
			_Mask.SetActive(value: true);
			for (int i = 0; i < _Btns.Length; i++)
			{
				string key = "Online_PracticeGame_" + i;
				// OnSubGameClick flips the stored flag, so each entry saved as selected is
				// switched off here and its button redrawn. Entries that are already off are left
				// untouched.
				if (PlayerPrefsX.GetBool(key, false))
				{
					OnSubGameClick(i);
				}
			}
		}

		private void CheckSubGames()
		{
			// The mask stays shown unless at least one game is selected. With four buttons and
			// games 1 and 3 on, the string is "0&1&0&1". At least one button is needed, or
			// removing the last "&" fails.
			_Mask.SetActive(value: true);
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < _Btns.Length; i++)
			{
				bool flag = PlayerPrefsX.GetBool("Online_PracticeGame_" + i, false);
				stringBuilder.Append(flag ? 1 : 0);
				stringBuilder.Append("&");
				if (flag)
				{
					_Mask.SetActive(value: false);
				}
			}
			stringBuilder.Remove(stringBuilder.Length - 1, 1);
			mSubGameIndex = stringBuilder.ToString();
		}

		private void OnSubGameClick(int index)
		{
			string key = "Online_PracticeGame_" + index;
			bool flag = PlayerPrefsX.GetBool(key, false);
			flag = !flag;
			PlayerPrefsX.SetBool(key, flag);
			_Btns[index].Init(flag);
			CheckSubGames();
		}

		public void OnClickCountUp()
		{
			OnSubGameClick(0);
		}

		public void OnClickCRCountUp()
		{
			OnSubGameClick(1);
		}

		public void OnClickHalfIt()
		{
			OnSubGameClick(2);
		}

		public void OnClickShootForce()
		{
			OnSubGameClick(3);
		}

		public void ComfirmSelection()
		{
			TeldaDor.GM.PM.GetPage<Panel_Online_SelectGame>().SelectPracticeGame(mSubGameIndex);
			Close();
		}
	}
}
