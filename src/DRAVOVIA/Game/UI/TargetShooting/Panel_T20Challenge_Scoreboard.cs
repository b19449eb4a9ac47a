/*
 * Scoreboard for the T20 challenge showing the round counter and eight rows of dart marks from
 * TargetShootScoreBoardItem. Refresh fills rows for rounds 1 to 8. Past round 8 it relabels the
 * rows so row 7 holds the current round and row 0 the round seven earlier. Each row is passed
 * false as its second argument.
 */
using UnityEngine;
using DRAVOVIA.Game.UI.TargetShooting;
using DRAVOVIA.Game.UI;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.UI.TargetShooting
{
	public class Panel_T20Challenge_Scoreboard : BaseGameScoreboard
	{
		//	** 引用
		public UILabel _Lab_RoundCount;
		public UILabel[] _Lab_Rounds;
		public TargetShootScoreBoardItem[] _Items;
		//  ** Method
		private void Start()
		{
		}

		public override void Reset ()
		{
			Init ();
		}

		public override void Init()
		{
			mMaxRound = GM.GJ.MaxRound;
			// A limit above 999, such as the 1000 set for 50 or 100 targets, reads "free".
			if (mMaxRound > 999) {
				_Lab_RoundCount.text = "1/free";
			} else {
				_Lab_RoundCount.text = "1/" + mMaxRound.ToString ();
			}
			for (int i = 0; i < _Lab_Rounds.Length; i++) {
				_Lab_Rounds [i].text = "R" + (i + 1).ToString ();
			}

			foreach (var item in _Items) {
				item.Clean ();
			}
		}

		public override void Refresh (int round, GBPlayer player)
		{
			int currentRound = round;

			if (mMaxRound > 999) {
				_Lab_RoundCount.text = currentRound + "/free";
			} else {
				_Lab_RoundCount.text = currentRound + "/" + mMaxRound.ToString ();
			}
			if (currentRound <= 8) {
				for (int i = 0; i < 8; i++) {
					_Items [i].Clean ();
					_Items [i].Refresh (player.GetKeys (i + 1), false);
				}
			} else {
				for (int i = 7; i >= 0; i--) {
					_Items [i].Clean ();
					_Lab_Rounds [i].text = "R" + currentRound;
					_Items [i].Refresh (player.GetKeys (currentRound), false);
					currentRound--;
				}
			}
		}
	}
}
