/*
 * Result-screen row for the T20 challenge. It shows clear or failed status, the T20 hit rate, the
 * rate of other twenties, a combo figure, the awards earned, and a crown for rank 1 when there is
 * more than one player. Award lookups use the row's index in its parent UIGrid plus one as the
 * player index. AddAward gathers awards into id-indexed arrays, and ShowAward draws them in id
 * order.
 */
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.TargetShoot.T20 {
	public class T20ChallengeResultScoreItem : BaseGameResultScoreItem {
		public UILabel roundCountLabel;
		public UnityEngine.GameObject clearLabel;
		public UnityEngine.GameObject failedLabel;
		public UIGrid awardGrid;
		public UnityEngine.GameObject awardCellPrefab;
		public UnityEngine.GameObject crownObject;

		private static string[] awardNameType = new string[]{"-", "3 IN THE BLACK", "TON80", "3 IN A BED", "WHITE HORSE", "HAT TRICK", "HIGH TON", "LOW TON", "D BULL", "S BULL", "9COUNT", "8COUNT", "7COUNT", "6COUNT", "5COUNT"};
		private string[] awardNameArray = new string[16];
		private string[] awardCountArray = new string[16];
		private void Start ()
		{

		}
		public UILabel[] hitPLabel=new UILabel[3];
		public override void Init (GBPlayer player)
		{
			{
				UIGrid grid = this.GetComponentInParent<UIGrid> ();
				//最后回合数
				int round = GM.GJ.CurrentRound;
				//判断是不是清台
				int index = grid.GetIndex (this.transform);
				if (GM.GJ.GameCtl.GetComponent<DRAVOVIA.Game.TargetShoot.TargetShoot_GameConctrollor> ().AllClear) {
					roundCountLabel.text = round + "R CLEAR";
				}else{
					clearLabel.SetActive (false);
					failedLabel.SetActive (true);
				}
				//投掷飞镖
				int ballThrown = player.GetThrowCount ();
				int t20Hits = player.GetKeyCount (TeldaDor.GameJudge.DartsAreaNames.TripleTwenty);
				// Double 20 and both single 20 areas count together as the second figure.
				int ttnotHits = player.GetKeyCount (TeldaDor.GameJudge.DartsAreaNames.DoubleTwenty) + player.GetKeyCount (TeldaDor.GameJudge.DartsAreaNames.SingleTwenty_1) + player.GetKeyCount (TeldaDor.GameJudge.DartsAreaNames.SingleTwenty_2);

				float hitRate = (float)t20Hits / (float)ballThrown * 100;
				hitRate = Mathf.Round (hitRate * 10) / 10;
				// Example: 30 throws with 9 T20 hits and 12 other twenties give 30.0% and 40.0%.
				// Zero rates are rewritten below to "0.0%" because "#.0" prints ".0".
				float missRate = (float)ttnotHits / (float)ballThrown * 100;
				missRate = Mathf.Round (missRate * 10) / 10;

				hitPLabel [0].text = hitRate.ToString ("#.0") + "%";
				hitPLabel [1].text = missRate.ToString ("#.0") + "%";
				if (hitRate == 0) {
					hitPLabel [0].text = "0.0%";
				} 
				if (missRate == 0) {
					hitPLabel [1].text = "0.0%";
				} 

				// The figure shown is the player's T20 combo count plus one, so a count of 2 shows
				// as 3.
				int combo = player.GetKeyComboCount (TeldaDor.GameJudge.DartsAreaNames.TripleTwenty) + 1;
				hitPLabel [2].text = combo.ToString ();

				foreach (var item in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(index+1)) {
					AddAward (item.Key, item.Value);
				}

				Log.i ("PLAERANK"+GM.GJ.CurrentPlayerIndex);

				// The crown appears only with more than one player, and only for rank 1.
				if (GM.GJ.PlayerCount > 1) {
					ShowCrown (player.Rank);
				} else {
					crownObject.SetActive (false);
				}
				ShowAward ();
			}
		}

		private void AddAward(int award, int count){
			Log.i ("award" + award + "count" + count);
			// Ids 8 and 9 and zero counts keep a null slot, which ShowAward skips; other ids are
			// used directly as indexes into the 16-slot arrays.
			if (award == 9 || award == 8 || count == 0) {
				return ;
			}
			awardNameArray [award] = awardNameType[award].ToString();
			awardCountArray [award] = count.ToString ();
		}


		private void ShowAward(){
			for (int j = 0; j < awardNameArray.Length; j++) {
				if (awardNameArray[j] != null) {
					var go = NGUITools.AddChild (awardGrid.gameObject, awardCellPrefab);
					var cell = go.GetComponent<ResultAwardCell> ();
					Log.i ("award" + awardNameArray [j] + "count" + awardCountArray [j]);
					cell.Title = awardNameArray [j];
					cell.Score = awardCountArray [j];
				}
			}
		}

		private void ShowCrown(int result){
			if (result == 1) {
				crownObject.SetActive (true);
			}else{
				crownObject.SetActive (false);
			}
		}


	}
}
