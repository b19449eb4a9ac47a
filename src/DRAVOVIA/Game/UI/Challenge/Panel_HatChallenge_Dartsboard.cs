/*
 * Four-counter dart panel for the hat challenge, showing the current player's award count, hits on
 * the second and third configured areas, and missed rounds. Refresh plays a per-area effect for
 * the thrown key, then recomputes every counter from totals held by the player and
 * HatChallenge_GameController. mBeforeMissCount carries the last shown miss count between calls,
 * so the miss effect plays only when that count grows.
 */
using UnityEngine;
using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.TargetShoot.Hat;
using DRAVOVIA.Game.TargetShoot;

namespace DRAVOVIA.Game.UI.Challenge
{
    public class Panel_HatChallenge_Dartsboard : BaseGameDartsboard
    {
        public TargetShootDartsBoardItem[] _Items;
        int mBeforeMissCount = 0;
        [System.Serializable]
        public class TargetShootDartsBoardItem
        {
            public DartsAreaNames _Target_Key;
            public UILabel _Lab_Count;
            public GameObject _Pre_Effect;
            public Transform _Effect_Anchor;
        }

        void Start()
        {
        }

        void SetDart(int index, Color co, string dart)
        {
            _Items[index - 1]._Lab_Count.color = co;
            _Items[index - 1]._Lab_Count.text = dart;
        }

        #region implemented abstract members of BaseGameDartsboard

        public override void Init()
        {
            Clean();

        }

        public override GameObject GetDart(int index)
        {
            return _Items[index - 1]._Lab_Count.gameObject;
        }

        public override void Clean()
        {
            for (int i = 1; i <= _Items.Length; i++)
            {
                SetDart(i, Color.white, "0");
            }
        }

        public override void Refresh(int index, string key)
        {
            // Normally only rounds before the current one can count as missed.
            // HatChallenge_GUIConctrollor calls Refresh(6, null) at turn end, which switches to
            // CurrentRound so the finished round counts too.
            int round = GM.GJ.CurrentRound - 1;
            if (key != null)
            {
                // Hits on the first area play no effect, and keys matching none of the three areas
                // play nothing.
                if (GM.GJ.GetAreaName(key) == _Items[0]._Target_Key)
                {
                    //no effect
                }
                else if (GM.GJ.GetAreaName(key) == _Items[1]._Target_Key)
                {
                    NGUITools.AddChild(_Items[1]._Effect_Anchor.gameObject, _Items[1]._Pre_Effect);
                }
                else if (GM.GJ.GetAreaName(key) == _Items[2]._Target_Key)
                {
                    NGUITools.AddChild(_Items[2]._Effect_Anchor.gameObject, _Items[2]._Pre_Effect);
                }
            }
            else if (index == 6)
            {
                round = GM.GJ.CurrentRound;
            }

            var color = Color.white;
            int bullCount = GM.GJ.CurrentPlayer.GetKeyCount(_Items[1]._Target_Key);

            int hatTrickCount = GM.GJ.CurrentPlayer.GetKeyCount(_Items[2]._Target_Key);

            int bullAwardCount = GM.GJ.GameCtl.GetComponent<HatChallenge_GameController>().GetAwardTargetCount();
            // Rounds without an award count as misses, clamped at zero: 5 rounds with 3 awards
            // give 2.
            int missCount = round - bullAwardCount;
            if (missCount < 0)
            {
                missCount = 0;
            }

            // The miss effect fires once per rise: going from 1 to 2 plays it and stores 2, and a
            // later refresh still at 2 does not replay it.
            if (mBeforeMissCount < missCount)
            {
                NGUITools.AddChild(_Items[3]._Effect_Anchor.gameObject, _Items[3]._Pre_Effect);
                mBeforeMissCount = missCount;
            }

            SetDart(1, color, bullAwardCount.ToString());
            SetDart(2, color, bullCount.ToString());
            SetDart(3, color, hatTrickCount.ToString());
            SetDart(4, color, missCount.ToString());
        }

        #endregion

    }
}
