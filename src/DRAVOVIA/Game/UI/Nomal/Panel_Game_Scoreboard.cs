/*
 * Shows the round counter and up to eight per-round scores for one player. Init reads the maximum
 * round, labels the slots R1 to R8 in order and clears the scores. Refresh rewrites the counter
 * and fills the slots from player.SumOfRound, coloring each score by its size.
 */
using System;
using UnityEngine;
using DRAVOVIA.Game.UI;

namespace DRAVOVIA.Game.UI.Nomal
{
	/** 遊戲中記錄板 */
	public class Panel_Game_Scoreboard : BaseGameScoreboard {
		/** 輪數 */
		public UILabel _Lab_RoundCount;
		/** 輪數 8個 */
		public UILabel[] _Lab_Rounds;
		/** 分數 8個 */
		public UILabel[] _Lab_Scores;

		public Panel_Game_Scoreboard() {

		}
		
		void Start() {

		}

		public override void Reset() {
			Init();
		}

		public override void Init() {
			mMaxRound = TeldaDor.GM.GJ.MaxRound;

			// A maximum above 999 is shown as "f": MaxRound 20 gives "1/20", MaxRound 1000 gives
			// "1/f".
			if( mMaxRound > 999 ) {
				_Lab_RoundCount.text = "1/f";
			} else {
				_Lab_RoundCount.text = "1/" + mMaxRound.ToString();
			}
			for( int i=0; i<_Lab_Rounds.Length; i++ ) {
				_Lab_Rounds[i].text = "R" + (i+1).ToString();
			}
			for( int i=0; i<_Lab_Scores.Length; i++ ) {
				_Lab_Scores[i].text = string.Empty;
			}
		}

		public override void Refresh(int round, GBPlayer player) {
			if( TeldaDor.GM.GJ.IsOver ) {
				// After the game ends only the last slot changes, to "0" if it is still blank; the
				// counter is left as it was.
				if( _Lab_Scores[7].text.Equals(string.Empty) ) {
					_Lab_Scores[7].text = "0";
				}
				return;
			}

			int rounds = round;

			if( mMaxRound > 999 ) {
				_Lab_RoundCount.text = rounds + "/f";
			} else {
				_Lab_RoundCount.text = rounds + "/" + mMaxRound.ToString();
			}
			
			// For rounds 1 to 8, slot i shows round i+1, and a zero sum in the current round stays
			// blank: at round 3 slots 0 and 1 are filled and slot 2 stays empty if its sum is 0.
			if( rounds <= 8 ) {
				for( int i=0; i<8; i++ ) {
					_Lab_Scores[i].text = string.Empty;
					if( i <= rounds-1 ) {
						int score = player.SumOfRound(i+1);
						//算出來沒有扣到一分時
						if( rounds-1 == i && score == 0 ) {
							_Lab_Scores[i].text = string.Empty;
							continue;
						}
						_Lab_Scores[i].text = score.ToString();
						_Lab_Scores[i].color = ColorCheck(score);
					}
				}
			} else {
				// Past round 8 the window scrolls back from the last slot: at round 10, slot 7
				// shows R10 and slot 0 shows R3; only slot 7 blanks a zero score.
				for( int i=7; i>=0; i-- ) {
					_Lab_Rounds[i].text = "R" + rounds;
					int score = player.SumOfRound(rounds);
					if( i == 7 && score == 0 ) {
						_Lab_Scores[i].text = string.Empty;
						rounds--;
						continue;
					}
					_Lab_Scores[i].text = score.ToString();
					_Lab_Scores[i].color = ColorCheck(score);
					rounds--;
				}
			}
		}

		private Color32 ColorCheck(int score) {
			// Above 150 is red, exactly 150 blue, 101 to 149 yellow, and anything else white.
			if( score > 150 ) {
				return Color.red;
			} else if( score == 150 ) {
				return Color.blue;
			} else if( score > 100 ) {
				return Color.yellow;
			} else {
			return Color.white;
			}
		}
	}
}
