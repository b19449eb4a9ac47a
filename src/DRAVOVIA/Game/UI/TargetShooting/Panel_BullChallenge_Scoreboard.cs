/*
 * Shows the round counter and eight rows of per-round hit marks for one player, and scrolls the
 * rows once play passes round eight.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.UI.TargetShooting {
	public class Panel_BullChallenge_Scoreboard : BaseGameScoreboard {

		public UILabel _Lab_RoundCount;
		public UILabel[] _Lab_Rounds;
		public TargetShootScoreBoardItem[] _Items;

		void Start ()
		{
		}

		public override void Reset ()
		{
			Init ();
		}

		public override void Init ()
		{
			mMaxRound = GM.GJ.MaxRound;

			// A MaxRound above 999 is shown as free, for example 1/free; otherwise it reads like
			// 1/15.
			if (mMaxRound > 999) {
				_Lab_RoundCount.text = "1/free";
			} else {
				_Lab_RoundCount.text = "1/" + mMaxRound.ToString ();
			}

			for (int i = 0; i < _Lab_Rounds.Length; i++) {
				_Lab_Rounds [i].text = "R" + (i + 1).ToString ();
			}

			foreach (TargetShootScoreBoardItem item in _Items) {
				item.Clean ();
			}
		}

		public override void Refresh (int round, GBPlayer player)
		{
			int current = round;

			if (mMaxRound > 999) {
				_Lab_RoundCount.text = current + "/free";
			} else {
				_Lab_RoundCount.text = current + "/" + mMaxRound.ToString ();
			}

			// Up to round 8, rows R1 to R8 show rounds 1 to 8. After that the rows show the last
			// eight rounds with the newest at the bottom: at round 11 the labels run from R4 to
			// R11. These relabels stay until Init runs again.
			if (current <= 8) {
				for (int i = 0; i < 8; i++) {
					_Items [i].Clean ();
					_Items [i].Refresh (player.GetKeys (i + 1), false);
				}
			} else {
				for (int i = 7; i >= 0; i--) {
					_Items [i].Clean ();
					_Lab_Rounds [i].text = "R" + current;
					_Items [i].Refresh (player.GetKeys (current), false);
					current--;
				}
			}
		}
	}
}
