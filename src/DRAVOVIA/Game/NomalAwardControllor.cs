/*
 * Decides which single darts award, if any, a round's list of dart keys earns, and uses that one
 * decision in four ways. CheckAward only reports it, ShowAward plays the matching movie,
 * RecordAward adds the award for the current player, and ReverseAward removes it from a player for
 * a given round. Every entry point walks the same priority chain (ThreeInBlack, HatTrick,
 * TonEighty, ThreeInABed, HighTon, LowTon) and stops at the first detector that returns true while
 * its _Use_ flag is set. A TonEighty is always recorded and removed together with a ThreeInABed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game
{
	public class NomalAwardControllor : BaseAwardControllor
    {
        /// <summary>
        /// Movie prefabs, one per award, handed to PlayMovie by the matching Play method below
        /// together with that method's own fixed second argument.
        /// </summary>
        [SerializeField]
        public GameObject _Pre_ThreeInBlack;
        [SerializeField]
        public GameObject _Pre_HatTrick;
        [SerializeField]
        public GameObject _Pre_TonEighty;
        [SerializeField]
        public GameObject _Pre_ThreeInABed;
        [SerializeField]
        public GameObject _Pre_HighTon;
        [SerializeField]
        public GameObject _Pre_LowTon;

        /// <summary>
        /// 黒数えは使うかどうか
        /// </summary>
        public bool _Use_ThreeInBlack = true;

        /// <summary>
        /// ハットトリックは使うかどうか
        /// </summary>
        public bool _Use_HatTrick = true;

        /// <summary>
        /// トンエイティーは使うかどうか
        /// </summary>
        public bool _Use_TonEighty = true;

        /// <summary>
        /// さんベットは使うかどうか
        /// </summary>
        public bool _Use_ThreeInABed = true;

        /// <summary>
        /// ハイトンは使うかどうか
        /// </summary>
        public bool _Use_HighTon = true;

        /// <summary>
        /// ロートンは使うかどうか
        /// </summary>
        public bool _Use_LowTon = true;

        /// <summary>
        /// Re-reads the given round's keys from the player and runs the same chain as RecordAward,
        /// so the removal mirrors the addition only while the _Use_ flags and the detectors' inputs
        /// match those at recording time.
        /// </summary>
        public override void ReverseAward(GBPlayer player, int round)
        {
            base.ReverseAward(player, round);

            List<string> keys = player.GetKeys(round);
            // The flag is tested after the detector, so a disabled award does not stop the chain:
            // with _Use_ThreeInBlack false, three double-bull keys fall through and are handled as
            // a HatTrick.
            if (ThreeInBlack(keys) && _Use_ThreeInBlack)
            {
                RemoveAward(player, AwardType.ThreeInTheBlack);
            }
            else if (HatTrick(keys) && _Use_HatTrick)
            {
                RemoveAward(player, AwardType.HatTrick);
            }
            else if (TonEighty(keys) && _Use_TonEighty)
            {
                RemoveAward(player, AwardType.TonEighty);
                // RecordAward grants ThreeInABed alongside TonEighty, so both are taken back here
                // to keep the pair in step.
                RemoveAward(player, AwardType.ThreeInABed);
            }
            else if (ThreeInABed(keys) && _Use_ThreeInABed)
            {
                RemoveAward(player, AwardType.ThreeInABed);
            }
            else if (HighTon(keys) && _Use_HighTon)
            {
                RemoveAward(player, AwardType.HighTon);
            }
            else if (LowTon(keys) && _Use_LowTon)
            {
                RemoveAward(player, AwardType.LowTon);
            }
        }

        /// <summary>
        /// Adds at most one award from the chain, or two for a TonEighty, and the award always goes
        /// to GM.GJ.CurrentPlayerIndex, whichever player the keys came from.
        /// </summary>
        public override void RecordAward(List<string> keys)
        {
            // While IsRecording reports true, a further call only logs and returns without adding
            // anything.
            if (IsRecording())
            {
                Log.i("now recording");
                return;
            }
            // Raised before the base call and before any award is added; this method never clears
            // it.
            mRecord = true;

            base.RecordAward(keys);

            if (ThreeInBlack(keys) && _Use_ThreeInBlack)
            {
                AddAward(GM.GJ.CurrentPlayerIndex, AwardType.ThreeInTheBlack);
            }
            else if (HatTrick(keys) && _Use_HatTrick)
            {
                AddAward(GM.GJ.CurrentPlayerIndex, AwardType.HatTrick);
            }
            else if (TonEighty(keys) && _Use_TonEighty)
            {
                // Three treble twenties also count as three in a bed, so the player gets both
                // awards and the ThreeInABed branch further down is not reached.
                AddAward(GM.GJ.CurrentPlayerIndex, AwardType.TonEighty);
                AddAward(GM.GJ.CurrentPlayerIndex, AwardType.ThreeInABed);
            }
            else if (ThreeInABed(keys) && _Use_ThreeInABed)
            {
                AddAward(GM.GJ.CurrentPlayerIndex, AwardType.ThreeInABed);
            }
            else if (HighTon(keys) && _Use_HighTon)
            {
                AddAward(GM.GJ.CurrentPlayerIndex, AwardType.HighTon);
            }
            else if (LowTon(keys) && _Use_LowTon)
            {
                AddAward(GM.GJ.CurrentPlayerIndex, AwardType.LowTon);
            }
        }

        /// <summary>
        /// Plays the movie of the first matching award and reports through result whether one was
        /// played. The base call runs first, but every branch below assigns result, so the reported
        /// value comes from this chain alone.
        /// </summary>
        public override void ShowAward(List<string> keys, out bool result)
        {
            result = false;
            base.ShowAward(keys, out result);

            if (ThreeInBlack(keys) && _Use_ThreeInBlack)
            {
                PlayThreeInBlack();
                result = true;
            }
            else if (HatTrick(keys) && _Use_HatTrick)
            {
                PlayHatTrick();
                result = true;
            }
            else if (TonEighty(keys) && _Use_TonEighty)
            {
                PlayTonEighty();
                result = true;
            }
            else if (ThreeInABed(keys) && _Use_ThreeInABed)
            {
                PlayThreeInABed();
                result = true;
            }
            else if (HighTon(keys) && _Use_HighTon)
            {
                PlayHighTon();
                result = true;
            }
            else if (LowTon(keys) && _Use_LowTon)
            {
                PlayLowTon();
                result = true;
            }
            else
            {
                result = false;
            }
        }

        /// <summary>
        /// Same chain as ShowAward with no movie and no award change, so a caller can ask whether
        /// these keys earn any enabled award; here too every branch assigns result after the base
        /// call.
        /// </summary>
        public override void CheckAward(List<string> keys, out bool result)
        {
            result = false;
            
            base.CheckAward(keys, out result);

            if (ThreeInBlack(keys) && _Use_ThreeInBlack)
            {
                result = true;
            }
            else if (HatTrick(keys) && _Use_HatTrick)
            {
                result = true;
            }
            else if (TonEighty(keys) && _Use_TonEighty)
            {
                result = true;
            }
            else if (ThreeInABed(keys) && _Use_ThreeInABed)
            {
                result = true;
            }
            else if (HighTon(keys) && _Use_HighTon)
            {
                result = true;
            }
            else if (LowTon(keys) && _Use_LowTon)
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }

        /// 全て DBULL を３投すると『黒投げ』
        public bool ThreeInBlack(List<string> keys)
        {
            // A null key in any position ends the test with false; an empty list skips the loop
            // and returns true.
            foreach (string key in keys)
            {
                if (key == null)
                {
                    return false;
                }
                else
                {
                    DartsAreaNames index = GM.GJ.GBDartsAreaDic[key];
                    // DBULL じゃなかったら 黒投げじゃない
                    if (index != DartsAreaNames.Double_Bull)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        public void PlayThreeInBlack()
        {
            // StartCoroutine runs the movie over later frames, so this method returns at once.
            StartCoroutine(PlayMovie(_Pre_ThreeInBlack, 2));
        }

        // 全て BULL ( DBULL or SBULL )を３投すると『ハットトリック』
        public bool HatTrick(List<string> keys)
        {
			// Each key's area must be Double_Bull or Single_Bull; continue moves on to the next
			// key, and any other area returns false at once. A mix such as D-BULL, S-BULL, S-BULL
			// passes.
			foreach (string key in keys)
			{
				if (key == null)
				{
					return false;
				}
				else
				{
                    DartsAreaNames index = GM.GJ.GBDartsAreaDic[key];
                    if (index == DartsAreaNames.Double_Bull)
                    {
                        continue;
                    }
                    if (index == DartsAreaNames.Single_Bull)
                    {
                        continue;
                    }
                    return false;
                }
			}
            return true;
        }
        public void PlayHatTrick()
        {
            StartCoroutine(PlayMovie(_Pre_HatTrick, 5));
        }
        // 全て20ブロック(TRIPLE)を３投すると『トンエィティー』
        public bool TonEighty(List<string> keys)
        {
            // Each key must pass two tests. In the target-choice game, found by comparing
            // gameInfo.gameName with the text CheckLanguageData returns for TARGETCHOICE, its area
            // name must equal that of GM.DBM.AreaKey. In every game its area must also be
            // TripleTwenty.
            foreach (string key in keys)
            {
                if (key == null)
                {
                    return false;
                }
                else
                {
                    // targetGameでSettingと違うエリアを打っていたらNone
                    if (GM.DBM.gameInfo.gameName.Equals(GM.DBM.CheckLanguageData("TARGETCHOICE")))
                    {
                        if (GM.GJ.GetAreaName(key) != GM.GJ.GetAreaName(GM.DBM.AreaKey))
                        {
                            return false;
                        }
                    }
                    DartsAreaNames index = GM.GJ.GBDartsAreaDic[key];
                    // トリプルじゃなかったらトンエイティーじゃない
                    if (index != DartsAreaNames.TripleTwenty)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        public void PlayTonEighty()
        {
            StartCoroutine(PlayMovie(_Pre_TonEighty, 3));
        }
        /// 全て同じブロックを３投すると『さんベット』
        /// スタンダードクリケットの場合は15Ｒ～20Ｒ以外は成立しない
        public bool ThreeInABed(List<string> keys)
        {
            // lastDart starts as the first key's label, so the first pass compares that key with
            // itself and the real comparison begins at the second key. keys[0] is read before the
            // loop, so the list needs at least one element.
            string lastDart = GM.GJ.GetDart(keys[0]);
            foreach(string key in keys)
            {
                if(key == null)
                {
                    return false;
                }
                else
                {
                    // targetGameでSettingと違うエリアを打っていたらNone
                    if (GM.DBM.gameInfo.gameName.Equals(GM.DBM.CheckLanguageData("TARGETCHOICE")))
                    {
                        if (GM.GJ.GetAreaName(key) != GM.GJ.GetAreaName(GM.DBM.AreaKey))
                        {
                            return false;
                        }
                    }
                    string thisDart = GM.GJ.GetDart(key);
                    // Any label containing S is rejected, which covers singles and S-BULL; D-BULL,
                    // OUT and - are rejected next, leaving labels such as D16 or T20.
                    if(thisDart.Contains("S"))
                    {
                        return false;
                    }
                    if(thisDart == "D-BULL")
                    {
                        return false;
                    }
                    if(thisDart == "OUT")
                    {
                        return false;
                    }
                    if(thisDart == "-")
                    {
                        return false;
                    }
                    // StandardCricketで15R以下だったら成立しない
                    if(GM.DBM.gameInfo.gameName.Equals(GM.DBM.CheckLanguageData("STANDARDCR")))
                    {
                        // Remove(0,1) drops the leading letter and the rest is parsed as the
                        // segment number: T17 gives 17 and passes, while D12 gives 12 and fails.
                        if(int.Parse(thisDart.Remove(0,1)) < 15)
                        {
                            return false;
                        }
                    }
                    //二点目以降なら直前のキーと同じエリア名簿か調べる
                    if(lastDart != thisDart)
                    {
                        return false;
                    }
                    
                }
                // Updated after each key, so each key is compared with the one before it and all
                // keys must share one label: T19, T19, T19 passes, but T19, T19, D19 does not.
                lastDart = GM.GJ.GetDart(key);
            }

            return true;
        }
        public void PlayThreeInABed()
        {
            StartCoroutine(PlayMovie(_Pre_ThreeInABed, 6));
        }
        /// 奇数投全て合計151点～179点の場合『ハイトン』
        /// キッズモードのBullが、シングルブルとみなされてしまっている不具合に対応するため、専用処理
        public bool HighTon(List<string> keys)
        {
            // Adds up the scores of all keys. A Single_Bull counts as 25 whenever the
            // separate_bull setting is true, and every other key takes GM.GJ.GetScore. For
            // example, scores of 60, 60 and 57 sum to 177, which falls inside the range.
            int sum = 0;
            foreach (string key in keys)
            {
                if (key == null)
                {
                    return false;
                }
                else
                {
                    if(GM.GJ.GetAreaName(key) == DartsAreaNames.Single_Bull && GM.GJ.GetConfigur<bool>("separate_bull",null))
                    {
                        sum += 25;
                    }
                    else
                    {
                        sum += GM.GJ.GetScore(key);
                    }
                }
            }
            // Both bounds are inclusive, so 151 and 179 qualify and 180 does not.
            if (151 <= sum && sum <= 179)
            {
                return true;
            }
            return false;

        }
        public void PlayHighTon()
        {
            StartCoroutine(PlayMovie(_Pre_HighTon, 1));
        }
        /// 奇数投全て合計101点～150点の場合 ロートン
        /// キッズモードのBullが、シングルブルとみなされてしまっている不具合に対応するため、専用処理
        public bool LowTon(List<string> keys)
        {
            // Sums scores the same way as HighTon, including the 25-point Single_Bull case. The
            // two ranges meet without overlapping: 150 is a LowTon and 151 a HighTon, and HighTon
            // is tested first in the chains.
            int sum = 0;
            foreach (string key in keys)
            {
                if (key == null)
                {
                    return false;
                }
                else
                {
                    if(GM.GJ.GetAreaName(key) == DartsAreaNames.Single_Bull && GM.GJ.GetConfigur<bool>("separate_bull",null))
                    {
                        sum += 25;
                    }
                    else
                    {
                        sum += GM.GJ.GetScore(key);
                    }
                    
                }
            }
            if (101 <= sum && sum <= 150)
            {
                return true;
            }
            return false;
        }
        public void PlayLowTon()
        {
            StartCoroutine(PlayMovie(_Pre_LowTon, 0));
        }
    }
}
