/*
 * Extends the doubles result row with a running win tally for the team leader passed to Init. Init
 * must run before SetScore so that getPlayer is set. SetScore lets the base class fill TeamRank,
 * then records Win or Lose and refreshes the stars for this row's grid position.
 */
using UnityEngine;
using DRAVOVIA.Game.UI.StandardCR;
using DRAVOVIA.Game.StandardCR;
using DRAVOVIA.Data;

namespace DRAVOVIA.Game.UI.DoublesStandardCR
{
    public class MedleyDoublesStandardCRResultScoreItem : DoublesStandardCRResultItem
    {
        public GameObject[] Stars;
        GBPlayer getPlayer;

        void Start()
        {

        }
        public override void Init(GBPlayer player) {
            base.Init(player);
            getPlayer = player;
        }

        public override void SetScore(StandardCRGBPlayer player)
        {
            base.SetScore(player);
            UIGrid grid = GetComponentInParent<UIGrid>();
            int index = grid.GetIndex(transform);
            Log.e("Teamleader:" + getPlayer.PlayerEntiy.nickname);

                // TeamRank is valid here only because base.SetScore has just set it through
                // CreateDoublesResult.
                if (TeamRank == 1)
                {
                getPlayer.WinCount++;
                getPlayer.ResultList.Add("Win");
                }
                else
                {
                getPlayer.ResultList.Add("Lose");
                }

            // Row 0 hides Stars[1] and row 1 hides Stars[0], so only the star set at this row's
            // index stays visible and gets the leader's win count.
            switch (index)
            {
                case 0:
                    Stars[1].SetActive(false);
                    break;
                case 1:
                    Stars[0].SetActive(false);
                    break;
                default: break;
            }
            Stars[index].GetComponentInChildren<MedleyStars>().StarUpdate(getPlayer.WinCount);
            
        }


        public void SetMPR(string mprText)
        {
            var mprList = "MPR " + mprText;
            getPlayer.PPRList.Add(mprList);
        }
    }
}
