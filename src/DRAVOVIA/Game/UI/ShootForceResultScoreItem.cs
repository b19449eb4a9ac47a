/*
 * Result-screen row for a shoot force game that fills labels from a ShootForceScore and decides
 * whether to show a crown. Init does nothing, so the row is filled only by SetShootForceScore.
 */
using TeldaDor;
using UnityEngine;
using DRAVOVIA.Game.UI;
using static GBEntities;

namespace DRAVOVIA.Game.UI {
	public class ShootForceResultScoreItem : BaseGameResultScoreItem {
		public UnityEngine.GameObject crownObject;

		public UILabel scoreLabel;
		public UILabel consectiveHitLabel;
		public UILabel tripleBonusLabel;
		public UILabel bullTryLabel;

		public override void Init (GBPlayer player)
		{

		}

		public void SetShootForceScore(ShootForceScore score) {
			scoreLabel.text = score.GetTotalScore ().ToString ();
			consectiveHitLabel.text = score.MaxConsectiveCount.ToString ();
			tripleBonusLabel.text = score.TripleBonusCount.ToString ();
			bullTryLabel.text = score.BullChallengeTryCount.ToString ();
			// While the current player index is 1 the crown stays hidden whatever IsWinner says;
			// otherwise it follows IsWinner.
			if (GM.GJ.CurrentPlayerIndex == 1) {
				crownObject.SetActive (false);
			} else {
				if(score.IsWinner){
					crownObject.SetActive (true);
				}else{
					crownObject.SetActive (false);
				}
			}
		}
	}
}
