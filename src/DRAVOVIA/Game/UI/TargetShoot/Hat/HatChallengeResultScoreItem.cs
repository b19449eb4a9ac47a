/*
 * Fills one player's row on the hat challenge result screen: clear or failed status, hit rate,
 * best award combo, and one cell per earned award. The row's position in its parent UIGrid decides
 * whose awards are read, as grid index plus one; the GBPlayer argument supplies only the combo.
 * AddAward collects awards into arrays indexed by award number, and ShowAward then spawns the
 * cells in that order.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game.TargetShoot;

namespace DRAVOVIA.Game.UI.TargetShoot.Hat
{
	public class HatChallengeResultScoreItem : BaseGameResultScoreItem
	{
		public UILabel roundCountLabel;
		public GameObject clearLabel;
		public GameObject failedLabel;
		public UIGrid awardGrid;
		public GameObject awardCellPrefab;
		public GameObject crownObject;
		public UILabel[] hitPLabel = new UILabel[2];

		private string[] awardNameArray = new string[16];
		private string[] awardCountArray = new string[16];

		private static string[] awardNameType = new string[]
		{
			"-", "3 IN THE BLACK", "TON80", "3 IN A BED", "WHITE HORSE", "HAT TRICK", "HIGH TON", "LOW TON",
			"D BULL", "S BULL", "9COUNT", "8COUNT", "7COUNT", "6COUNT", "5COUNT"
		};

		void Start()
		{
		}

		public override void Init(GBPlayer player)
		{
			UIGrid grid = GetComponentInParent<UIGrid>();
			int round = GM.GJ.CurrentRound;
			int gridIndex = grid.GetIndex(transform);

			// On a clear the round label reads, for example, "18R CLEAR"; otherwise the clear
			// label is hidden and the failed label shown.
			if (GM.GJ.GameCtl.GetComponent<TargetShoot_GameConctrollor>().AllClear)
			{
				roundCountLabel.text = round.ToString() + "R CLEAR";
			}
			else
			{
				clearLabel.SetActive(false);
				failedLabel.SetActive(true);
			}

			int hitCount = 0;
			hitCount = GM.GJ.GameCtl.GUI.Award.GetAwardCount(gridIndex + 1, BaseAwardControllor.AwardType.ThreeInTheBlack)
				+ GM.GJ.GameCtl.GUI.Award.GetAwardCount(gridIndex + 1, BaseAwardControllor.AwardType.HatTrick);
			// Three In The Black plus Hat Trick awards per round, to one decimal: 5 over 20 rounds
			// gives 25.0%.
			float hitPercent = ((float)hitCount / (float)round) * 100;
			hitPercent = (Mathf.Round(hitPercent * 10)) / 10.0f;
			hitPLabel[0].text = hitPercent.ToString("0.0") + "%";
			if (hitPercent == 0)
			{
				hitPLabel[0].text = "0.0%";
			}

			int maxCombo = player.MaxAwardCombo;
			hitPLabel[1].text = maxCombo.ToString();

			foreach (var item in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(gridIndex + 1))
			{
				AddAward(item.Key, item.Value);
			}

			crownObject.SetActive(false);
			ShowAward();
		}

		private void AddAward(int award, int count)
		{
			Log.i("award" + award + "count" + count);
			// Award numbers 8 and 9 (the D BULL and S BULL entries in awardNameType) and zero
			// counts are left out of the result cells.
			if (award == 8 || award == 9 || count == 0)
			{
				return;
			}

			awardNameArray[award] = awardNameType[award];
			awardCountArray[award] = count.ToString();
		}

		private void ShowAward()
		{
			for (int i = 0; i < 16; i++)
			{
				if (awardNameArray[i] == null)
				{
					continue;
				}

				GameObject cellObject = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
				ResultAwardCell cell = cellObject.GetComponent<ResultAwardCell>();
				Log.i("award" + awardNameArray[i] + "count" + awardCountArray[i]);
				cell.Title = awardNameArray[i];
				cell.Score = awardCountArray[i];
			}
		}

		private void ShowCrown(int result)
		{
			// Shows the crown only when result is 1.
			if (result == 1)
			{
				crownObject.SetActive(true);
			}
			else
			{
				crownObject.SetActive(false);
			}
		}
	}
}
