/*
 * Round-by-round score panel for the choice challenge, showing up to eight rounds of the current
 * player. Init caches MaxRound, labels the rows R1 onward, clears each row and gives its first
 * entry the target area read from GM.DBM.AreaKey, so that key must already be set. Refresh
 * rewrites the header and redraws the rows, passing false as each row's second argument.
 */
using UnityEngine;

using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.UI.TargetShooting;
using DRAVOVIA.Game.TargetShoot.Hat;

namespace DRAVOVIA.Game.UI.TargetShooting
{
    public class Panel_ChoiceChallenge_Scoreboard : BaseGameScoreboard
    {
        public UILabel _Lab_RoundCount;
        public UILabel[] _Lab_Rounds;

        public TargetShootScoreBoardItem[] _Items;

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
            mMaxRound = GM.GJ.MaxRound;
            // A limit above 999 is shown as "free" instead of a number.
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
                board._Items[0]._TargetName = GM.GJ.GetAreaName(GM.DBM.AreaKey);
            }
        }

        public override void Refresh(int round, GBPlayer player)
        {

			int ro = round;
            if (mMaxRound > 999)
            {
				_Lab_RoundCount.text = ro + "/free";

            }
            else
            {
                _Lab_RoundCount.text = ro + "/" + mMaxRound.ToString();
            }

            // Rows 0 to 7 show rounds 1 to 8 until round 8. After that the last row holds the
            // current round and earlier rows step back one round each, e.g. round 10 shows R3 to
            // R10.
            if (ro <= 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    _Items[i].Clean();
                    _Items[i].Refresh(player.GetKeys(i + 1),false);
                }
            }
            else
            {
                for (int i = 7; i >= 0; i--)
                {
                    _Items[i].Clean();
                    _Lab_Rounds[i].text = "R" + ro;
                    _Items[i].Refresh(player.GetKeys(ro),false);
					ro--;
                }
        
            }
        }

        #endregion


    }
}
