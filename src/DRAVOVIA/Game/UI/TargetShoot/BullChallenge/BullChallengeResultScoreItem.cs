/*
 * Fills one player's row on the bull challenge result screen. It shows the clear or failed state,
 * double and single bull percentages, the combo count of single and double bull hits, award cells,
 * and a crown for rank 1 when more than one player took part. The row's position in its parent
 * grid, plus one, is the player number used for award counts.
 */
using UnityEngine;
using System.Collections.Generic;
using DRAVOVIA.Game.TargetShoot;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.UI.TargetShoot.BullChallenge {
	public class BullChallengeResultScoreItem : BaseGameResultScoreItem {

		public UILabel roundCountLabel;
		public GameObject clearLabel;
		public GameObject failedLabel;

		public UIGrid awardGrid;
		public GameObject awardCellPrefab;

		public GameObject crownObject;

		public UILabel[] hitPLabel = new UILabel[3];

		/// <summary>
		/// Slots are indexed by award id. Each filled slot becomes one award cell in ShowAward, and
		/// unfilled slots stay null and are skipped.
		/// </summary>
		private string[] awardNameArray = new string[16];
		private string[] awardCountArray = new string[16];

		private static string[] awardNameType = new string[] {
			"-", "3 IN THE BLACK", "TON80", "3 IN A BED", "WHITE HORSE", "HAT TRICK", "HIGH TON", "LOW TON",
			"D BULL", "S BULL", "9COUNT", "8COUNT", "7COUNT", "6COUNT", "5COUNT"
		};

		void Start ()
		{
		}

		public override void Init (GBPlayer player)
		{
			UIGrid ownGrid = GetComponentInParent<UIGrid> ();
			int round = GM.GJ.CurrentRound;
			int index = ownGrid.GetIndex (transform);

			// When the controller reports AllClear, the round label reads, for example, 12R CLEAR.
			// Otherwise the clear label is hidden and the failed label is shown instead.
			if (GM.GJ.GameCtl.GetComponent<TargetShoot_GameConctrollor> ().AllClear) {
				roundCountLabel.text = round.ToString () + "R CLEAR";
			} else {
				clearLabel.SetActive (false);
				failedLabel.SetActive (true);
			}

			int throwCount = player.GetThrowCount ();
			int doubleBullCount = player.GetKeyCount (DartsAreaNames.Double_Bull);
			int singleBullCount = player.GetKeyCount (DartsAreaNames.Single_Bull);

			float doubleBullRate = (float)doubleBullCount / throwCount * 100f;
			doubleBullRate = Mathf.Round (doubleBullRate * 10f) / 10f;

			float singleBullRate = (float)singleBullCount / throwCount * 100f;
			singleBullRate = Mathf.Round (singleBullRate * 10f) / 10f;

			// The #.0 format drops a leading zero, so 0.5 would read .5% and 0 would read .0%. The
			// zero checks below replace the latter with 0.0%.
			hitPLabel [0].text = doubleBullRate.ToString ("#.0") + "%";
			hitPLabel [1].text = singleBullRate.ToString ("#.0") + "%";

			if (doubleBullRate == 0f) {
				hitPLabel [0].text = "0.0%";
			}
			if (singleBullRate == 0f) {
				hitPLabel [1].text = "0.0%";
			}

			int comboCount = player.GetKeyComboCount (new DartsAreaNames[] { DartsAreaNames.Single_Bull, DartsAreaNames.Double_Bull });
			hitPLabel [2].text = comboCount.ToString ();

			// Award counts are fetched by grid position plus one, so row order in the grid must
			// match player order.
			foreach (KeyValuePair<int, int> award in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts (index + 1)) {
				AddAward (award.Key, award.Value);
			}

			Log.i ("PLAERANK" + GM.GJ.CurrentPlayerIndex);

			if (GM.GJ.PlayerCount > 1) {
				ShowCrown (player.Rank);
			} else {
				crownObject.SetActive (false);
			}

			ShowAward ();
		}

		private void AddAward (int award, int count)
		{
			Log.i ("award" + award + "count" + count);

			// Award ids 8 and 9 are not listed, and neither are awards with a zero count.
			if (award == 8 || award == 9 || count == 0) {
				return;
			}

			awardNameArray [award] = awardNameType [award];
			awardCountArray [award] = count.ToString ();
		}

		private void ShowAward ()
		{
			// Cells are added in ascending award id order.
			for (int i = 0; i < 16; i++) {
				if (awardNameArray [i] == null) {
					continue;
				}

				GameObject cellObject = NGUITools.AddChild (awardGrid.gameObject, awardCellPrefab);
				ResultAwardCell cell = cellObject.GetComponent<ResultAwardCell> ();

				Log.i ("award" + awardNameArray [i] + "count" + awardCountArray [i]);

				cell.Title = awardNameArray [i];
				cell.Score = awardCountArray [i];
			}
		}

		/// <summary>
		/// Only rank 1 shows the crown.
		/// </summary>
		private void ShowCrown (int result)
		{
			if (result == 1) {
				crownObject.SetActive (true);
			} else {
				crownObject.SetActive (false);
			}
		}
	}
}
