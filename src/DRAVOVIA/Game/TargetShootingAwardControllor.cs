using System.Collections.Generic;
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game
{
    /// <summary>
    /// ターゲットシュート用Awardコントローラ
    /// </summary>
    public class TargetShootingAwardControllor : NomalAwardControllor
    {
        /// <summary>
        /// ホワイトホース表示プレファブ
        /// </summary>
        public GameObject _Pre_WhiteHorse;

        /// <summary>
        /// Keyed by round; the inner map goes from player index to the shown result.
        /// </summary>
        private Dictionary<float, Dictionary<int, object>> mAwardRecorder;

        public bool _Use_WhiteHorse = true;

        /// <summary>
        /// ダーツ投げた回数
        /// </summary>
        public int ThrowCount { get; set; }

        /// <summary>
        /// アワード記録クリーン
        /// </summary>
        public void CleanAwardRecord()
        {
            // Throws if called before Reset has created the recorder.
            mAwardRecorder.Clear();
        }

        /// <summary>
        /// 記録したアワードのリストを渡す
        /// </summary>
        /// <returns></returns>
        public List<object> GetAwardRecodList(int playerIndex)
        {
            List<object> records = new List<object>();

            // One entry per round below the current round, each looked up through GetAwardRecord.
            for (int i = 0; i < GM.GJ.CurrentRound; i++)
            {
                records.Add(GetAwardRecord(i, playerIndex));
            }

            return records;
        }

        /// <summary>
        /// 記録したアワードを渡す
        /// </summary>
        /// <param name="round"></param>
        /// <returns></returns>
        public object GetAwardRecord(int round, int playerIndex)
        {
            if (mAwardRecorder.ContainsKey(round) && mAwardRecorder[round].ContainsKey(playerIndex))
            {
                return  mAwardRecorder[round][playerIndex];
            }
            else if(round < GM.GJ.CurrentRound)
            {
                // A past round with nothing recorded reads as false (no award). A round not yet
                // reached reads as null.
                return false;
            }
            return null;
        }

        public void Reset()
        {
            ThrowCount = 0;
            // A new map replaces the old one rather than clearing it.
            mAwardRecorder = new Dictionary<float, Dictionary<int, object>>();
        }

        // Use this for initialization
        protected override void Start()
        {
            base.Start();

            // The recorder must exist before any record, check or show call reaches it.
            Reset();
        }

        /// <summary>
        /// アワード取り消し
        /// </summary>
        /// <param name="player"></param>
        public override void ReverseAward(GBPlayer player, int round)
        {
            base.ReverseAward(player, round);

            // Drops the player's entry for the round; the other players' stay.
            if (mAwardRecorder.ContainsKey(round))
            {
                mAwardRecorder[round].Remove(GM.GJ.GetPlayerIndex(player));
            }

            // アワードをなくす
            List<string> keys = player.GetKeys(round);
            // Uses the round's own keys to check whether a WhiteHorse award was given and so must
            // be taken back.
            if (WhiteHorse(keys) && _Use_WhiteHorse) RemoveAward(player, BaseAwardControllor.AwardType.WhiteHorse);
        }

        /// <summary>
        /// アワード記録
        /// </summary>
        /// <param name="keys"></param>
        public override void RecordAward(List<string> keys)
        {
            // As in the base: a round already recorded (the game-ending turn comes again from
            // OnGameOver) is not counted twice.
            if (IsRecording())
            {
                return;
            }
            base.RecordAward(keys);

            // ホワイトホース
            if (WhiteHorse(keys) && _Use_WhiteHorse) AddAward(GM.GJ.CurrentPlayerIndex, BaseAwardControllor.AwardType.WhiteHorse);
        }

        /// <summary>
        /// アワードチェック
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public override void CheckAward(List<string> keys, out bool result)
        {
            result = false;
            // The base call overwrites result, so the false set above only matters if the base
            // leaves it unset.
            base.CheckAward(keys, out result);

            // ホワイトホース
            if (WhiteHorse(keys) && _Use_WhiteHorse)
            {
                // アワードがある
                result = true;
            }
        }

        /// <summary>
        /// アワード表示
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public override void ShowAward(List<string> keys, out bool result)
        {
            base.ShowAward(keys, out result);

            // ホワイトホース演出
            if (WhiteHorse(keys) && _Use_WhiteHorse)
            {
                PlayWhitehorse();
                result = true;
            }

            // Each player's turn of the round is recorded under the round.
            if (!mAwardRecorder.ContainsKey(GM.GJ.CurrentRound))
            {
                mAwardRecorder.Add(GM.GJ.CurrentRound, new Dictionary<int, object>());
            }
            mAwardRecorder[GM.GJ.CurrentRound][GM.GJ.CurrentPlayerIndex] = result;
        }

        /// <summary>
        /// ホワイトホースの判定
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public bool WhiteHorse(List<string> keys)
        {
            // count grows once for each triple that differs from the earlier darts. Three distinct
            // triples give true.
            int count = 0;
            string[] dart = new string[3];
            int[] score = new int[3];

            int i = 0;

            foreach (string key in keys)
            {
                    if (key == null)
                    {
                        // Any unthrown (null) key rules the award out at once.
                        return false;
                    }
                    dart[i] = GM.GJ.GetDart(key);
                    score[i] = GM.GJ.GetScore(key);

                    // An OUT, or any score under 44, stops the scan. Later darts are not counted,
                    // so the award fails.
                    if (dart[i] == "OUT" || score[i] < 44)
                        break;

                    if (dart[i].Contains("T"))
                    {
                        switch(i)
                        {
                            case 0:
                                count += 1;
                                break;

                            case 1:
                                // The same triple hit twice does not add to count.
                                if (dart[1] != dart[0])
                                    count += 1;
                                break;

                            case 2:
                                if (dart[0] != dart[2] && dart[1] != dart[2])
                                    count += 1;
                                break;
                        }
                    }

                    i++;
            }

            if (count >= 3)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// WhiteHorse再生
        /// </summary>
        public void PlayWhitehorse()
        {
            // Plays the prefab through the base PlayMovie coroutine with 4 as its second argument.
            StartCoroutine(PlayMovie(_Pre_WhiteHorse, 4));
        }
    }
}
