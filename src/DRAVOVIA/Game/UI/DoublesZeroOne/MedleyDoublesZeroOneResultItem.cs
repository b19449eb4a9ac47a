/*
 * Extends a doubles result row for medley play. After the base row is filled, it records the
 * outcome on the given player: when the team rank is 1 it increments the win count and adds "Win",
 * otherwise it adds "Lose". It also adds a PPR entry taken from the team PPR label, and it shows
 * only the star set for the row's grid position.
 */
using DRAVOVIA.Game.ZeroOne;
using DRAVOVIA.Game.UI.ZeroOne;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.DoublesZeroOne
{
    /// <summary>
    /// Implementing miss red star animation for final result 
    /// </summary>
    public class MedleyDoublesZeroOneResultItem : DoublesZeroOneResultScoreItem
    {
        public GameObject[] Stars;
        private GBPlayer getPlayer;
        void Start()
        {
        }

        public override void Init(GBPlayer player)
        {
            base.Init(player);

            UIGrid tGrid = this.GetComponentInParent<UIGrid>();
            int tIndex = tGrid.GetIndex(this.transform);
            Log.e("Teamleader:" + player.PlayerEntiy.nickname);

            if (TeamRank == 1)
            {
                player.WinCount++;
                player.ResultList.Add("Win");
            }
            else
            {
                player.ResultList.Add("Lose");
            }
            getPlayer = player;
            // Row 0 hides the second star set and row 1 hides the first. Each call appends to the
            // player's lists again.
            switch (tIndex)
            {
                case 0:
                    Stars[1].SetActive(false);
                    break;
                case 1:
                    Stars[0].SetActive(false);
                    break;
            }
            Stars[tIndex].GetComponentInChildren<MedleyStars>().StarUpdate(player.WinCount);
            SetPPR(teamPPRLabel.text);
        }

        public void SetPPR(string pprText)
        {
            string teamPPR = "PPR " + pprText;
            getPlayer.PPRList.Add(teamPPR);

        }
    }
}
