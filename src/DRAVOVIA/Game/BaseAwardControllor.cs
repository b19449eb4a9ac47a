/*
 * Keeps per-player award tallies in each player's Awards dictionary, keyed by the integer value of
 * AwardType, and plays an award movie after a delay. Counts are read and added by player index
 * through GetPlayer, while RemoveAward works on a player object it is handed. ReverseAward,
 * RecordAward, ShowAward and CheckAward do nothing here or report false, leaving award detection
 * to subclasses. PlayMovie, IsPlaying and StopAward share mReadyPlay and mMovie, so a new movie is
 * not started while one is pending or shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVOVIA.Game
{
    /// <summary>
    /// アワードコントローラBase
    /// アワードの制御処理を実装する。
    /// </summary>
    public class BaseAwardControllor : MonoBehaviour, IAwardControllor
    {

        /// <summary>
        /// Values run from 1 (ThreeInTheBlack) to 14 (FiveCount), with DBull as 8 and SBull as 9.
        /// These integers are the dictionary keys and also the indexes into the result screen's
        /// award name table.
        /// </summary>
        public enum AwardType
        {
            /// <summary>
            /// 3インザブラック
            /// </summary>
            ThreeInTheBlack = 1,
            /// <summary>
            /// TON80
            /// </summary>
            TonEighty,
            /// <summary>
            /// 3インアベッド
            /// </summary>
            ThreeInABed,
            /// <summary>
            /// ホースホワイト
            /// </summary>
            WhiteHorse,
            /// <summary>
            /// ハットトリック
            /// </summary>
            HatTrick,
            /// <summary>
            /// HighTon
            /// </summary>
            HighTon,
            /// <summary>
            /// LowTon
            /// </summary>
            LowTon,
            /// <summary>
            /// ダブルブル
            /// </summary>
            DBull,
            /// <summary>
            /// シングルブル
            /// </summary>
            SBull,
            /// <summary>
            /// ナインカウント
            /// </summary>
            NineCount,
            /// <summary>
            /// エイトカウント
            /// </summary>
            EightCount,
            /// <summary>
            /// セブンカウント
            /// </summary>
            SevenCount,
            /// <summary>
            /// シックスカウント
            /// </summary>
            SixCount,
            /// <summary>
            /// ファイブカウント
            /// </summary>
            FiveCount
        }

        /// <summary>
        /// アワード表示前の遅延時間
        /// </summary>
        public float _MoveDelayTime = 1f;
        /// <summary>
        /// Instance created by PlayMovie; StopAward destroys it.
        /// </summary>
        protected GameObject mMovie;
        /// <summary>
        /// True only during PlayMovie's delay, before the movie object exists.
        /// </summary>
        protected bool mReadyPlay;
        /// <summary>
        /// Read by IsRecording and cleared by StopAward; nothing in this class sets it to true.
        /// </summary>
        protected bool mRecord;

        protected virtual void Start()
        {

        }

        /// <summary>
        /// アワードカウント数を返します。
        /// </summary>
        /// <param name="playerIndex">Index of the player.</param>
        /// <param name="type">アワードタイプ</param>
        /// <returns>アワード数</returns>
        public virtual int GetAwardCount(int playerIndex, AwardType type)
        {
            // An award type never earned has no entry, so it counts as 0 instead of the lookup
            // throwing.
            if (!TeldaDor.GM.GJ.GetPlayer(playerIndex).Awards.ContainsKey((int)type))
            {
                return 0;
            }
            //プレイヤーが特殊アワードを持つ時
            else
            {
                return TeldaDor.GM.GJ.GetPlayer(playerIndex).Awards[(int)type];
            }
        }

        public virtual Dictionary<int, int> GetAllAwardCounts(int playerIndex)
        {
            return TeldaDor.GM.GJ.GetPlayer(playerIndex).Awards;
        }

        /// <summary>
        /// アワードを追加します。
        /// </summary>
        /// <param name="playerIndex">Index of the player.</param>
        /// <param name="type">アワードタイプ</param>
        public virtual void AddAward(int playerIndex, AwardType type)
        {
            // The first award of a type inserts a count of 1 and later ones increment it; for
            // example, two double bulls leave {8: 2}.
            if (TeldaDor.GM.GJ.GetPlayer(playerIndex).Awards.ContainsKey((int)type))
            {
                TeldaDor.GM.GJ.GetPlayer(playerIndex).Awards[(int)type]++;
            }
            else
            {
                TeldaDor.GM.GJ.GetPlayer(playerIndex).Awards.Add((int)type, 1);
            }
        }


        //ターンで使われているアワードを削除
        public virtual void RemoveAward(GBPlayer player, AwardType type)
        {
            // Empty tallies and absent types are left alone. A present entry is decremented and
            // kept even when it reaches 0.
            if (player.Awards.Count <= 0)
            {
                return;
            }
            if (player.Awards.ContainsKey((int)type))
            {
                player.Awards[(int)type]--;
            }
        }

        public virtual void ReverseAward(GBPlayer player, int round)
        {

        }

        public virtual void RecordAward(List<string> keys)
        {

        }

        public virtual void ShowAward(List<string> keys, out bool result)
        {
            // The base versions report no award; subclasses override them.
            result = false;
        }

        public virtual void CheckAward(List<string> keys, out bool result)
        {
            result = false;
        }


        protected IEnumerator PlayMovie(GameObject movie, int lightupIndex = 0)
        {
            if (!IsPlaying())
            {
                // With award movies turned off in prefs, nothing is delayed, lit or shown.
                if (!PrefsUtil.AwardMovieEnable)
                {
                    yield break;
                }
                // Set before the wait, so a second call during the delay sees IsPlaying as true
                // and returns at once.
                mReadyPlay = true;
                yield return new WaitForSeconds(_MoveDelayTime);
                // The LED award light takes lightupIndex together with the current player's index.
                TeldaDor.GM.LEDController.LightUpAward(lightupIndex, TeldaDor.GM.GJ.CurrentPlayerIndex, true);
                mReadyPlay = false;
                mMovie = Instantiate(movie) as GameObject;
            }
        }

        public bool IsPlaying()
        {
            // Unity treats a destroyed object as null and false, so this turns false once the
            // movie object has been destroyed and no delay is pending.
            if (mReadyPlay || mMovie || mMovie != null)
            {
                return true;
            }
            return false;
        }

        public bool IsRecording()
        {
            if (mRecord)
            {
                return true;
            }
            return false;
        }

        public void StopAward()
        {
            if (mMovie || mMovie != null)
            {
                Destroy(mMovie);
            }
            // Cleared whether or not a movie was showing.
            mRecord = false;
        }
    }
}
