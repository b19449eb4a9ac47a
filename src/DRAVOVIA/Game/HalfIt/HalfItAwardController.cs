/*
 * Award controller for HalfIt that finds the offline or online game controller under
 * GM.GJ.GameCtl, chosen by GM.GJ.OnlineGame. ShowAward and RecordAward replace the passed keys
 * with the current player's keys for the current round before calling the base class. CheckAward
 * passes the keys through but returns false while the controller reports a key change or a
 * miss-area hit. SetLowTonAward is called with a player and round and adds a LowTon award when
 * allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game.HalfIt;
using DRAVOVIA.Online.Game.HalfIt;

namespace DRAVOVIA.Game.HalfIt
{
    public class HalfItAwardController : NomalAwardControllor
    {
        /// <summary>
        /// 现在玩家是否是切换了玩家
        /// </summary>
        public bool ChangeLowton = false;

        #region 釋放
        private HalfItGameController mHalfItGtl;
        private HalfItOnlineGameController mOnlineHalfItGtl;

        /// <summary>
        /// 现在玩家
        /// </summary>
        public int mPlayerIndex = 1;

        /// <summary>
        /// Searches GameCtl's children only while the cached field is null, so a controller that is
        /// not found is searched for again on each access.
        /// </summary>
        private HalfItGameController _mHalfItGtl
        {
            get
            {
                if (mHalfItGtl == null)
                {
                    mHalfItGtl = GM.GJ.GameCtl.GetComponentInChildren<HalfItGameController>();
                }
                return mHalfItGtl;
            }
        }

        private HalfItOnlineGameController _OnlineHalfItGtl
        {
            get
            {
                if (mOnlineHalfItGtl == null)
                {
                    mOnlineHalfItGtl = GM.GJ.GameCtl.GetComponentInChildren<HalfItOnlineGameController>();
                }

                return mOnlineHalfItGtl;
            }
        }
        #endregion
        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 切换玩家时给Lowton奖励
        /// </summary>
        public void SetLowTonAward(int playerIndex, int roundCount, bool flag)
        {
            if (flag == false)
            {
                return;
            }
            List<string> keyStrings = GM.GJ.GetPlayer(playerIndex).GetKeys(roundCount);
            
            if (LowTon(keyStrings) && _Use_LowTon)
            {
                AddAward(playerIndex, BaseAwardControllor.AwardType.LowTon);
                Log.i("add Lowton");
            }

        }


        /// <summary>
        /// 新的显示奖励
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="result"></param>
        public override void ShowAward(List<string> keys, out bool result)
        {
            result = false;
            HalfItGBPlayer halfItGBPlayer = null;
            if (!GM.GJ.OnlineGame)
            {
                halfItGBPlayer = _mHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex);
            }
            else
            {
                halfItGBPlayer = _OnlineHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex);
            }
            halfItGBPlayer.GetKeys(GM.GJ.CurrentRound);
            base.ShowAward(halfItGBPlayer.GetKeys(GM.GJ.CurrentRound), out result);
        }


        /// <summary>
        /// 记录奖励
        /// </summary>
        /// <param name="keys"></param>
        public override void RecordAward(List<string> keys)
        {
            Log.i("HalfIt Record");
            HalfItGBPlayer halfItGBPlayer = null;
            if (!GM.GJ.OnlineGame)
            {
                halfItGBPlayer = _mHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex);
            }
            else
            {
                halfItGBPlayer = _OnlineHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex);
            }
            halfItGBPlayer.GetKeys(GM.GJ.CurrentRound);

            base.RecordAward(halfItGBPlayer.GetKeys(GM.GJ.CurrentRound));
        }


        public override void CheckAward(List<string> keys, out bool result)
        {
            HalfItGBPlayer halfItGBPlayer = null;
            if (!GM.GJ.OnlineGame)
            {
                halfItGBPlayer = _mHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex);
                // The property read on the previous line fills mHalfItGtl, which these checks then
                // read directly; reading the field first would find it null on the first call.
                if (!mHalfItGtl.ChangeDownKey
                    && !mHalfItGtl.ChangeKey
                    && !mHalfItGtl.IsHitMissArea)
                {
                    base.CheckAward(keys, out result);
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                halfItGBPlayer = _OnlineHalfItGtl.GetHalfItGBPlayer(GM.GJ.CurrentPlayerIndex);
                if (!mOnlineHalfItGtl.ChangeDownKey
                    && !mOnlineHalfItGtl.ChangeKey
                    && !mOnlineHalfItGtl.IsHitMissArea)
                {
                    base.CheckAward(keys, out result);
                }
                else
                {
                    result = false;
                }
            }
        }
    }
}
