/*
 * Shows the darts of the current turn as coloured labels. Throws are numbered from 1, and GetDart
 * maps them onto the zero-based _Pre_Darts array. Refresh takes the hit key's text from the game
 * judge and colours it by area. Single and double bulls get fixed SB and DB text, doubles are
 * green, and triples and OUT are red.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Online.Game.UI.Nomal
{
	public class Panel_OnlineShootForce_DartsBoard : DRAVOVIA.Game.UI.BaseGameDartsboard
	{
		public GameObject[] _Pre_Darts;

		private void SetDart(int index, Color co, string dart)
		{
			GetDart(index).GetComponent<UILabel>().color = co;
			GetDart(index).GetComponent<UILabel>().text = dart;
		}

		public override void Init()
		{
			Clean();
		}

		public override GameObject GetDart(int index)
		{
			// Throw 1 maps to _Pre_Darts[0]; an index of 0, or one above the array length, throws.
			return _Pre_Darts[index - 1].gameObject;
		}

		public override void Clean()
		{
			for (int i = 1; i <= _Pre_Darts.Length; i++)
			{
				SetDart(i, Color.white, string.Empty);
			}
		}

		public override void Refresh(int index, string key)
		{
			Color co = Color.white;
			string text = TeldaDor.GM.GJ.GetDart(key);
			if (TeldaDor.GM.GJ.GBDartsAreaDic[key] == TeldaDor.GameJudge.DartsAreaNames.Single_Bull)
			{
				co = Color.yellow;
				text = "SB";
			}
			else if (TeldaDor.GM.GJ.GBDartsAreaDic[key] == TeldaDor.GameJudge.DartsAreaNames.Double_Bull)
			{
				co = Color.blue;
				text = "DB";
			}
			else if (text.Contains("D"))
			{
				co = Color.green;
			}
			else if (text.Contains("T"))
			{
				co = Color.red;
			}
			else if (text == "OUT")
			{
				co = Color.red;
			}
			SetDart(index, co, text);
		}
	}
}
