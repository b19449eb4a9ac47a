/*
 * Fills one team's row on the doubles result screen from the given player. The player's team tag
 * (A, otherwise B) selects the team list and its rank. The row's grid index selects the remaining
 * score, the team PPR and the crown, so rows are expected in team A, team B order.
 */
using DRAVOVIA.Game.ZeroOne;
using TeldaDor;
using System.Collections.Generic;
using UnityEngine;
namespace DRAVOVIA.Game.UI.ZeroOne
{
    public class DoublesZeroOneResultScoreItem : BaseGameResultScoreItem
    {
        public UILabel scoreLabel;
        public UILabel teamPPRLabel;
        public UILabel[] playerPPRLabel;
        public GameObject _Crown;
        public int TeamRank;
        public GBPlayer.TeamTagEnum teamtag;
        public List<GBPlayer> teamlist;

        private ZeroOne_GameController ZeroOneGtl
        {
            get
            {
                return GM.GJ.GameCtl.GetComponent<ZeroOne_GameController>();
            }
        }

        void Start()
        {
        }

        public override void Init(GBPlayer player)
        {
            UIGrid tGrid = this.GetComponentInParent<UIGrid>();
            int tIndex = tGrid.GetIndex(this.transform);
            float[] teamPPR = ZeroOneGtl.TeamPPR80Array;

            teamtag = GBPlayer.TeamTagEnum.B;
            int rank = ZeroOneGtl.TeamRank[1];

            if (player.CompareTeam(GBPlayer.TeamTagEnum.A))
            {
                teamtag = GBPlayer.TeamTagEnum.A;
                rank = ZeroOneGtl.TeamRank[0];
            }
            teamlist = GM.GJ.GetTeam(teamtag);

            CreateDoublesResult(teamlist, rank);
            scoreLabel.text = GM.GJ.GetRemainScore(teamtag, tIndex + 1).ToString();

            // "F" is fixed-point with the culture's default number of decimals; for example, 45.5
            // is shown as 45.50.
            teamPPRLabel.text = teamPPR[tIndex].ToString("F");

            int[] rank1 = ZeroOneGtl.TeamRank;
            if (rank1[tIndex] == 1)
            {
                _Crown.SetActive(true);
            }
            else
            {
                _Crown.SetActive(false);
            }
        }

        private void CreateDoublesResult(List<GBPlayer> list, int rank)
        {
            // Needs at least as many player labels as there are team members. TeamRank is stored
            // for subclasses, such as the medley row, that record wins.
            for (int i = 0; i < list.Count; i++)
            {
                playerPPRLabel[i].text = list[i].PPR80.ToString("F");
            }
            TeamRank = rank;
        }
    }
}
