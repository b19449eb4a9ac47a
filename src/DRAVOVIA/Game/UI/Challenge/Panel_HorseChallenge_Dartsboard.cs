/*
 * Dartboard panel for the horse challenge with two counters: the current player's white-horse
 * awards in slot 1 and misses in slot 2. Refresh derives misses as rounds thrown minus white-horse
 * awards. It spawns the slot 2 effect each time that count rises above the last value seen.
 */
using UnityEngine;
using DRAVOVIA.Game.UI.TargetShoot;
using System;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.UI.Challenge
{
	public class Panel_HorseChallenge_Dartsboard : BaseGameDartsboard
	{
		//	** 引用
		public TargetShootDartsBoardItem[] _Items;
		private int mBeforeMissCount;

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
			int ballThrown;
			// OnTurnFinish passes "Refresh" and counts the whole current round; other callers
			// count one round fewer. Example: round 5 with 3 white horses gives 4-3 = 1 miss, or
			// 5-3 = 2 on "Refresh".
			if (key == "Refresh") {
				ballThrown = GM.GJ.CurrentRound;
			} else {
				ballThrown = GM.GJ.CurrentRound-1;
			}
			Color co = Color.white;
			int white = GM.GJ.GameCtl.GUI.Award.GetAwardCount (GM.GJ.CurrentPlayerIndex, BaseAwardControllor.AwardType.WhiteHorse);
			int miss = ballThrown - white;

			if (miss < 0) {
				miss = 0;
			}
			// mBeforeMissCount is only ever raised here, so the effect plays once per increase
			// rather than on every refresh.
			if (mBeforeMissCount < miss) {
				NGUITools.AddChild (_Items[1]._Effect_Anchor.gameObject, _Items[1]._Pre_Effect);
				mBeforeMissCount = miss;
			}
			SetDart (1, co, white.ToString());
			SetDart (2, co, miss.ToString());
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
