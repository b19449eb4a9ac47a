/*
 * Fills one team's row on the doubles cricket result screen. SetScore reads both team ranks from
 * the scene's StandardCRGameController and picks team A's or team B's rank by the passed player's
 * team. It writes each teammate's PPR80 into the per-player labels and stores TeamRank for
 * subclasses. Then it shows the score and the team figure, plus a crown when this row's rank is 1.
 */
using UnityEngine;
using DRAVOVIA.Game.StandardCR;
using System.Collections.Generic;

namespace DRAVOVIA.Game.UI.StandardCR
{
    public class DoublesStandardCRResultItem : BaseGameResultScoreItem
    {
        public UILabel scoreLabel;
        public UILabel teamPPRLabel;
        public UILabel[] playerPPRLabel;

        //RANKING INDICATOR CROWN
        public GameObject _Crown;

        public GBPlayer.TeamTagEnum teamtag;
        public List<GBPlayer> teamlist;
        public int TeamRank;

        void Start()
        {
        }

        private StandardCRGameController _StandardCRGtl
        {
            get
            {
                return TeldaDor.GM.GJ.GameCtl.GetComponent<StandardCRGameController>();
            }
        }

        public override void Init(GBPlayer player)
        {
        }

        public virtual void SetScore(StandardCRGBPlayer player)
        {
            UIGrid grid = GetComponentInParent<UIGrid>();
            int index = grid.GetIndex(transform);
            var PPR = player.MPR80Persent;

            // Team B is the default, and rank[1] holds B's rank while rank[0] holds A's, so a team
            // A player overrides both the tag and the rank.
            teamtag = GBPlayer.TeamTagEnum.B;
            var rank = _StandardCRGtl.TeamRank;
            var teamrank = rank[1];
            if (player.CompareTeam(GBPlayer.TeamTagEnum.A))
            {
                teamtag = GBPlayer.TeamTagEnum.A;
                teamrank = rank[0];
            }

            teamlist = TeldaDor.GM.GJ.GetTeam(teamtag);
            CreateDoublesResult(teamlist,teamrank);
            scoreLabel.text = player.GetPlayerScore().ToString();

            teamPPRLabel.text = "" + PPR.ToString("F");

            // The crown uses this row's grid index into the rank array, not teamrank; e.g. row 0
            // with rank[0] == 1 shows the crown.
            if (rank[index] == 1)
            {
                _Crown.SetActive(true);
            }
            else
            {
                _Crown.SetActive(false);
            }
        }

        private void CreateDoublesResult(List<GBPlayer> list,int rank)
        {
            // Labels are filled in team-list order, so playerPPRLabel needs at least as many
            // entries as the team has players.
            for(int i = 0; i < list.Count; i++)
            {
                playerPPRLabel[i].text = list[i].PPR80.ToString("F");
            }
            TeamRank = rank;
        }
    }
}
