/*
 * Extends the zero-one result row for medley play. After the base Init it hides the crown and
 * records "Win" or "Lose" (a win adds to WinCount) plus a PPR entry on the player. It then shows
 * the star group for the row's grid position with the new win count.
 */
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.AnimalZeroOne
{
    public class AnimalMedleyZeroOneResultScoreItem : AnimalZeroOneResultScoreItem
    {
        public GameObject[] Stars;

        #region Unity function

        // Use this for initialization
        void Start()
        {
        }
        #endregion

        public override void Init(GBPlayer player)
        {
            base.Init(player);
            crownObject.SetActive(false);

            var grid = GetComponentInParent<UIGrid>();
            var index = grid.GetIndex(transform);

            // Each Init call appends to the lists and may add a win, so it must run once per
            // round.
            if(player.Rank == 1)
            {
                player.WinCount++;
                player.ResultList.Add("Win");
            }
            else
            {
                player.ResultList.Add("Lose");
            }

            string keypair = "PPR " + pprLabel.text;
            player.PPRList.Add(keypair);

            switch (index)
            {
                case 0:
                    Stars[1].SetActive(false);
                    break;
                case 1:
                    Stars[0].SetActive(false);
                    break;
                default:
                    break;
            }

            Stars[index].GetComponentInChildren<MedleyStars>().StarUpdate(player.WinCount);
        }
    }
}
