/*
 * Fills one row of the results grid for the player that matches the row's position, so row index 0
 * shows player 1. Score, destroy count and bonus round count come from that player's game data,
 * and the bull counts come from the award tally. A crown marks rank 1, but only when more than one
 * player took part.
 */
using UnityEngine;

using DRAVOVIA.Game.UI.Nomal;
using TeldaDor;
using DRAVOVIA.Game.Pairates;

namespace DRAVOVIA.Game.UI.Pairates
{
	public class PairatesResultScoreItem : BaseGameResultScoreItem
	{
		public UILabel ScoreLabel;
		public UILabel SbullLabel;
		public UILabel DbullLabel;
		public UILabel DestroyLabel;
		public UILabel ChanceLabel;
		public GameObject crownObject;

		private PairatesGameController PairatesGtl {
			get {
				return GM.GJ.GameCtl.GetComponent<PairatesGameController> ();
			}
		}

		void Start ()
		{
		}

		public override void Init (GBPlayer player)
		{
			UIGrid grid = GetComponentInParent<UIGrid> ();
			int index = grid.GetIndex (transform);
			PairatesGBPlayer pairatesPlayer = PairatesGtl.GetPairatesGBplayer (index + 1);
			ScoreLabel.text = pairatesPlayer.Score.ToString ();
			DestroyLabel.text = pairatesPlayer.DestroyCount.ToString ();
			ChanceLabel.text = pairatesPlayer.BonusRoundCount.ToString ();

			foreach (var award in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts (index + 1)) {
				SetBullCount (award.Key, award.Value);
			}

			if (GM.GJ.PlayerCount == 1) {
				crownObject.SetActive (false);
				return;
			}
			ShowCrown (GM.GJ.GetPlayer (index + 1).GBResult.Rank);
		}

		/// <summary>
		/// Award key 9 fills SbullLabel and key 8 fills DbullLabel; awards with any other key are
		/// ignored.
		/// </summary>
		private void SetBullCount (int award, int count)
		{
			if (award == 9) {
				Log.i ("Sbullcount:" + count);
				SbullLabel.text = count.ToString ();
			} else if (award == 8) {
				Log.i ("Dbullcount:" + count);
				DbullLabel.text = count.ToString ();
			}
		}

		private void ShowCrown (int result)
		{
			// Only rank 1 shows the crown, so leaders tied on score each get one.
			if (result == 1) {
				crownObject.SetActive (true);
			} else {
				crownObject.SetActive (false);
			}
		}
	}
}
