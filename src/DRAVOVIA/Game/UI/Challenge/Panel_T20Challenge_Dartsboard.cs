/*
 * Dartboard panel for the T20 challenge. It plays a hit effect on the slot matching the dart's
 * area and shows the current player's running counts. Items 0 to 3 each carry a target area, and a
 * key matching none of them plays the effect on item 4. Counts are read from the player on each
 * call rather than kept here, so a null key just redraws the numbers.
 */
using UnityEngine;
using DRAVOVIA.Game.UI.TargetShoot;
using System;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.UI.Challenge
{
	public class Panel_T20Challenge_Dartsboard : BaseGameDartsboard
	{
		//	** 引用
		public TargetShootDartsBoardItem[] _Items;
		//  ** Method
		private void Start()
		{
		}

		private void SetDart(int index, Color co, string dart)
		{
			_Items [index - 1]._Lab_Count.color = co;
			_Items [index - 1]._Lab_Count.text = dart;
		}

		public override void Init()
		{
			Clean ();
		}

		public override GameObject GetDart (int index)
		{
			return _Items [index - 1]._Lab_Count.gameObject;
		}

		public override void Clean()
		{
			for (int i = 1; i <= _Items.Length; i++) {
				SetDart (i, Color.white, "0");
			}
		}
		public override void Refresh (int index, string key)
		{
			//播放特效
			if (key != null) {
				// Item order is fixed by the counting below: item 0 feeds label 1, items 1 and 2
				// are summed into label 2, and item 3 feeds label 4.
				if (GM.GJ.GetAreaName (key) == _Items [0]._Target_Key) {
					NGUITools.AddChild (_Items [0]._Effect_Anchor.gameObject, _Items [0]._Pre_Effect);
				} else if (GM.GJ.GetAreaName (key) == _Items [1]._Target_Key) {
					NGUITools.AddChild (_Items [1]._Effect_Anchor.gameObject, _Items [1]._Pre_Effect);
				} else if (GM.GJ.GetAreaName (key) == _Items [2]._Target_Key) {
					NGUITools.AddChild (_Items [2]._Effect_Anchor.gameObject, _Items [2]._Pre_Effect);
				} else if (GM.GJ.GetAreaName (key) == _Items [3]._Target_Key) {
					NGUITools.AddChild (_Items [3]._Effect_Anchor.gameObject, _Items [3]._Pre_Effect);			
				} else {
					NGUITools.AddChild (_Items [4]._Effect_Anchor.gameObject, _Items [4]._Pre_Effect);
				}
			}

			Color co = Color.white;
			int ballThrown = GM.GJ.CurrentPlayer.GetThrowCount ();
			int t20 = GM.GJ.CurrentPlayer.GetKeyCount (_Items [0]._Target_Key);
			int d20 = GM.GJ.CurrentPlayer.GetKeyCount (_Items [1]._Target_Key);
			int s20 = GM.GJ.CurrentPlayer.GetKeyCount (_Items [2]._Target_Key);
			int non = GM.GJ.CurrentPlayer.GetKeyCount (_Items [3]._Target_Key);
			// Label 3 is not written here, so it keeps the "0" from Clean. Example: 20 throws with
			// t20 6, d20 2, s20 5 and non 3 shows 6, 7, 3 and 20-6-7-3 = 4 others.
			int nsf = d20 + s20;
			int others = ballThrown - t20 - nsf - non;

			SetDart (1, co, t20.ToString());
			SetDart (2, co, nsf.ToString());
			SetDart (4, co, non.ToString());
			SetDart (5, co, others.ToString());
		}

		//  ** Struct
		[Serializable]
		public class TargetShootDartsBoardItem
		{
			public TeldaDor.GameJudge.DartsAreaNames _Target_Key;
			public UILabel _Lab_Count;
			public GameObject _Pre_Effect;
			public Transform _Effect_Anchor;
		}
	}
}
