/*
 * Two-counter dart panel for the choice challenge: slot 1 counts the current player's hits on the
 * chosen target area, and slot 2 counts all other throws. Init clears the labels and reads the
 * target from GM.DBM.AreaKey, which Panel_TargetSet stores when a target is picked, so the target
 * must be chosen before Init runs. Refresh then plays a hit effect and recomputes both counts from
 * the player's totals.
 */
using UnityEngine;
using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.TargetShoot.Hat;
using DRAVOVIA.Game.TargetShoot;

namespace DRAVOVIA.Game.UI.Challenge
{
    public class Panel_ChoiceChallenge_Dartsboard : BaseGameDartsboard
    {
        public TargetShootDartsBoardItem[] _Items;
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
            // Slot numbers are 1-based: index 1 is _Items[0].
            _Items[index - 1]._Lab_Count.color = co;
            _Items[index - 1]._Lab_Count.text = dart;
        }

        #region implemented abstract members of BaseGameDartsboard

        public override void Init()
        {
            Clean();
            _Items[0]._Target_Key = GM.GJ.GetAreaName(GM.DBM.AreaKey);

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
            if (key != null)
            {
                if (GM.GJ.GetAreaName(key) == _Items[0]._Target_Key)
                {
                    // Any non-null key that is not the chosen target, including misses, plays the
                    // second slot's effect.
                    NGUITools.AddChild(_Items[0]._Effect_Anchor.gameObject, _Items[0]._Pre_Effect);
                }
                else
                {
                    NGUITools.AddChild(_Items[1]._Effect_Anchor.gameObject, _Items[1]._Pre_Effect);
                }
            }

            var color = Color.white;
            int shotCount = GM.GJ.CurrentPlayer.GetThrowCount();
            int bull = GM.GJ.CurrentPlayer.GetKeyCount(_Items[0]._Target_Key);
            // Counts come from totals, not increments: 9 throws with 4 on target show 4 and 5.
            int notBull = shotCount - bull;
            SetDart(1, color, bull.ToString());
            SetDart(2, color, notBull.ToString());
        }

        #endregion

    }
}
