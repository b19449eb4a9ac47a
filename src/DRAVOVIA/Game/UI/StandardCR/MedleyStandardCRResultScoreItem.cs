/*
 * Result row for a medley cricket game that records each player's win or loss and shows their win
 * stars.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI.StandardCR
{
    public class MedleyStandardCRResultScoreItem : StandardCRResultScoreItem
    {
        public GameObject[] Stars;
        private GBPlayer getPlayer;
        void Start()
        {

        }
        /// <summary>
        /// Every call counts a rank-1 player's win again and appends to ResultList, so it must run
        /// only once per result. Row 0 hides star set 1 and row 1 hides set 0; the set at the row's
        /// grid index is updated with WinCount.
        /// </summary>
        public override void Init(GBPlayer player)
        {
            base.Init(player);
            crownObject.SetActive(false);
            var boxItem = GetComponentInParent<UIGrid>();
            var index = boxItem.GetIndex(transform);
            if (player.Rank == 1)
            {
                player.WinCount++;
                player.ResultList.Add("Win");
            } else
            {
                player.ResultList.Add("Lose");
            }
            getPlayer = player;
            switch (index)
            {
                case 0:
                    Stars[1].SetActive(false);
                    break;
                case 1:
                    Stars[0].SetActive(false);
                    break;
            }
            Stars[index].GetComponentInChildren<MedleyStars>().StarUpdate(player.WinCount);
        }

        /// <summary>
        /// Relies on Init having stored the player first.
        /// </summary>
        public void SetMPR(string mprText)
        {
            var setMPR = "MPR " + mprText;
            getPlayer.PPRList.Add(setMPR);
        }
    }
}
