/*
 * Score board showing a round counter and eight rows of throw marks. Init reads the maximum round,
 * which RefreshScore also uses, so Init must run first. A maximum above 999 is shown as "free"
 * instead of a number.
 */
using UnityEngine;

using DRAVOVIA.Game.UI.Nomal;
using TeldaDor;

namespace DRAVOVIA.Game.UI.Pairates
{
	public class Panel_Pairates_ScoreBoard : BaseGameScoreboard
	{
		public UILabel _Lab_RoundCount;
		public UILabel[] _Lab_Rounds;
		public PairatesScoreBoardItem[] _Items;


		// Use this for initialization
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
			if (mMaxRound > 999) {
				_Lab_RoundCount.text = "1/free";
			} else {
				_Lab_RoundCount.text = "1/" + mMaxRound.ToString();
			}
			for (int i = 0; i < _Lab_Rounds.Length; ++i) {
				_Lab_Rounds [i].text = "R" + (i + 1).ToString ();
			}
			foreach (var item in _Items) {
				item.Clean ();
			}
		}

		public override void Refresh (int round, GBPlayer player)
		{
			
		}

		public void RefreshScore (int round, PairatesGBPlayer player)
		{
			int showRoundCount = round;

			if (mMaxRound > 999) {
				_Lab_RoundCount.text = showRoundCount + "/free";
			} else {
				_Lab_RoundCount.text = showRoundCount + "/" + mMaxRound.ToString ();
			}

			// Up to round 8, the rows show rounds 1 to 8 in place. After that the rows slide: at
			// round 11, rows 7 down to 0 are relabelled and filled with rounds 11 down to 4. Both
			// _Items and _Lab_Rounds need at least eight entries.
			if (showRoundCount <= 8) {
				for (int i = 0; i < 8; i++) {
					_Items [i].Clean ();
					_Items [i].Refresh (player.GetKeys (i + 1), false);
				}
			} else {
				for (int i = 7; i >= 0; i--) {
					_Items [i].Clean ();
					_Lab_Rounds [i].text = "R" + showRoundCount;
					_Items [i].Refresh (player.GetKeys (showRoundCount), false);
					showRoundCount--;
				}
			}
		}
	}

}
