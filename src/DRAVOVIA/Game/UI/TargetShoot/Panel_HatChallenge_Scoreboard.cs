/*
 * Round-by-round score panel for the hat challenge, showing up to eight rounds of the current
 * player at a time, each with its darts or its recorded award result. Init caches MaxRound and
 * resets the header, row labels, rows and TurnFinish flag. Refresh rewrites the header and redraws
 * every row from the player's keys and the award controller's record for that round.
 */
using UnityEngine;

using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.UI.TargetShooting;
using DRAVOVIA.Game.UI.TargetShoot.Hat;

namespace DRAVOVIA.Game.UI.TargetShoot
{
    public class Panel_HatChallenge_Scoreboard : TargetShootingScoreboard
    {
        public UILabel _Lab_RoundCount;
        public UILabel[] _Lab_Rounds;
        public TargetShoot_ScoreBoardItem[] _Items;

        // Use this for initialization
        void Start()
        {

        }

        #region implemented abstract members of BaseGameScoreboard

        public override void Reset()
        {
            Init();
        }

        public override void Init()
        {
            TurnFinish = false;
            mMaxRound = GM.GJ.MaxRound;
            // Limits above 999, such as the 1000 the hat controller uses for 50 or 100 targets,
            // show as "free".
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "1/free";
            }
            else
            {
                _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
            }

            for (int i = 0; i < _Lab_Rounds.Length; i++)
            {
                _Lab_Rounds[i].text = "R" + (i + 1).ToString();
            }

            foreach (var board in _Items)
            {
                board.Clean();
            }
        }

        public override void Refresh(int round, GBPlayer player)
        {
			int ro = round;
            if (mMaxRound > 999)
            {
				_Lab_RoundCount.text = ro+"/free";
            }
            else
            {
				_Lab_RoundCount.text = ro + "/" + mMaxRound.ToString();
            }

            // Up to round 8 the rows show R1 to R8 in place. After that the window scrolls so the
            // newest round sits in the last row, e.g. round 11 fills rows 7 down to 0 with R11 to
            // R4.
            if (ro <= 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    object awRes = GM.GJ.GameCtl.GUI.GetAward<TargetShootingAwardControllor>().
						GetAwardRecord(i + 1, GM.GJ.GetPlayerIndex(player));
                    _Items[i].Clean();
                    _Items[i].Refresh(player.GetKeys(i + 1), awRes);
                }
            }
            else
            {
                for (int i = 7; i >= 0; i--)
                {
                    object awRes = GM.GJ.GameCtl.GUI.GetAward<TargetShootingAwardControllor>().
						GetAwardRecord(ro, GM.GJ.GetPlayerIndex(player));
                    _Items[i].Clean();
                    _Lab_Rounds[i].text = "R" + ro;
                    _Items[i].Refresh(player.GetKeys(ro), awRes);
					ro--;
                }

            }
        }

        #endregion


    }
}
