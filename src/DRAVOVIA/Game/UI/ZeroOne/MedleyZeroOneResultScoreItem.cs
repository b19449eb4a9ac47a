/*
 * Extends a singles 01 result row for medley play. The crown is hidden, and the player gets a win
 * count increment and "Win" when ranked 1, otherwise "Lose". The player also gets a PPR entry from
 * the row's label, and only the star set for the row's grid position is shown with the updated win
 * count.
 */
using DRAVOVIA.Game.ZeroOne;
using TeldaDor;

using UnityEngine;

namespace DRAVOVIA.Game.UI.ZeroOne
{
    /// <summary>
    /// Implementing miss red star animation for final result 
    /// </summary>
    public class MedleyZeroOneResultScoreItem : ZeroOneResultScoreItem
    {
        public GameObject[] Stars;
        void Start()
        {
        }

        public override void Init(GBPlayer player)
        {
            base.Init(player);

            crownObject.SetActive(false);

			UIGrid tGrid = this.GetComponentInParent<UIGrid>();
			int tIndex = tGrid.GetIndex(this.transform);

           if (player.Rank == 1)
            {
                player.WinCount++;
                player.ResultList.Add("Win");
            }
            else
            {
				player.ResultList.Add("Lose");
            }
			string pprL = "PPR " + pprLabel.text;
			player.PPRList.Add(pprL);

			switch (tIndex) {
			case 0:
				Stars [1].SetActive (false);
				break;
			case 1:
				Stars [0].SetActive (false);
				break;
			}
			Stars[tIndex].GetComponentInChildren<MedleyStars>().StarUpdate(player.WinCount);
        }

    }
}
