/*
 * Result-screen row for the horse challenge showing clear or failed status, the white-horse rate,
 * the max award combo and the awards earned. The row's position in its parent UIGrid plus one is
 * used as the player index for award lookups. AddAward collects awards into arrays indexed by
 * award id, then ShowAward spawns one cell per filled slot in id order.
 */
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.TargetShoot.Horse {
	public class HorseChallengeResultScoreItem : BaseGameResultScoreItem {
		public UILabel roundCountLabel;
		public UnityEngine.GameObject clearLabel;
		public UnityEngine.GameObject failedLabel;
		public UIGrid awardGrid;
		public UnityEngine.GameObject awardCellPrefab;
		public UnityEngine.GameObject crownObject;
		public UILabel[] hitPLabel = new UILabel[2];

		/// <summary>
		/// Position in this array is the award id used by AddAward.
		/// </summary>
		private static string[] awardNameType = new string[]{"-", "3 IN THE BLACK", "TON80", "3 IN A BED", "WHITE HORSE", "HAT TRICK", "HIGH TON", "LOW TON", "D BULL", "S BULL", "9COUNT", "8COUNT", "7COUNT", "6COUNT", "5COUNT"};
		private string[] awardNameArray = new string[16];
		private string[] awardCountArray = new string[16];

		private void Start ()
		{

		}

		public override void Init (GBPlayer player)
		{
			UIGrid grid = this.GetComponentInParent<UIGrid> ();
			int round = GM.GJ.CurrentRound;
			int index = grid.GetIndex (this.transform);
			if (GM.GJ.GameCtl.GetComponent<DRAVOVIA.Game.TargetShoot.TargetShoot_GameConctrollor> ().AllClear) {
				roundCountLabel.text = round + "R CLEAR";
			} else {
				clearLabel.SetActive (false);
				failedLabel.SetActive (true);
			}

			int whiteHorseCount = GM.GJ.GameCtl.GUI.Award.GetAwardCount (index + 1, BaseAwardControllor.AwardType.WhiteHorse);
			// Example: 4 white horses over 12 rounds gives 33.333…, rounded to 33.3 and shown as
			// "33.3%". A zero rate is rewritten to "0.0%" because the "#.0" format prints ".0" for
			// zero.
			float hitRate = (float)whiteHorseCount / (float)round * 100;
			hitRate = Mathf.Round (hitRate * 10) / 10;
			hitPLabel [0].text = hitRate.ToString ("#.0") + "%";
			if (hitRate == 0) {
				hitPLabel [0].text = "0.0%";
			}

			int combo = player.MaxAwardCombo;
			hitPLabel [1].text = combo.ToString ();

			foreach (KeyValuePair<int, int> item in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(index + 1)) {
				AddAward (item.Key, item.Value);
			}
			crownObject.SetActive (false);
			ShowAward ();
		}

		private void AddAward(int award, int count){
			Log.i ("award" + award + "count" + count);
			// Ids 8 and 9 and zero counts leave their slot null, so ShowAward makes no cell for
			// them.
			if (award == 8 || award == 9 || count == 0) {
				return;
			}
			awardNameArray [award] = awardNameType [award].ToString ();
			awardCountArray [award] = count.ToString ();
		}

		private void ShowAward(){
			for (int j = 0; j < awardNameArray.Length; j++) {
				if (awardNameArray [j] != null) {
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
			} else {
				crownObject.SetActive (false);
			}
		}
	}
}
