/*
 * Judges each dart of the animal cricket game. It turns a throw key into a target slot (20 down to
 * 15 as 0 to 5, bull 6, "UT" 7, anything else 8), a hit count from the key's T, D or S letter (3,
 * 2, 1) and points, and it reads and writes close and overkill state on the
 * AnimalCRGameController. CloseCheck and JudgeOverKill store how many marks of a hit remain after
 * a cut. DownKeyCheck and OverKillDownKeyCheck then use that stored count to build a lower key
 * through the table that InitDic fills. GameEndJudge decides whether the current player leads or
 * all scores tie.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace DRAVOVIA.Game.AnimalCR
{
    public class AnimalCRScoreJudge : UnityEngine.MonoBehaviour
    {
        AnimalCRGameController mStandardCRGtl;

        /// <summary>
        /// Looks up the controller on GM.GJ.GameCtl on first use and reuses it afterwards; a null
        /// result is looked up again on the next access.
        /// </summary>
        private AnimalCRGameController _StandardCRGtl
        {
            get
            {
                if (mStandardCRGtl == null)
                {
                    mStandardCRGtl = TeldaDor.GM.GJ.GameCtl.GetComponent<AnimalCRGameController>();
                }
                return mStandardCRGtl;
            }
        }

        /// <summary>
        /// Maps area names such as "S15" or "D-BULL" to key strings. It starts empty, so
        /// GetTargetKey needs InitDic first: a missing entry yields null, and ToString then throws.
        /// </summary>
        Hashtable mCRKeyDic = new Hashtable();

        /// <summary>
        /// Slot index of the last area that CloseAreaCheck found closed by every player.
        /// </summary>
        private int closeArea;
        /// <summary>
        /// Hit count stored by the last multiplayer CloseCheck, possibly cut by SetCloseDownCount;
        /// DownKeyCheck acts only when it is 1 or 2.
        /// </summary>
        private int closeDownCount;
        /// <summary>
        /// Count stored by JudgeOverKill when its flag is set, read by OverKillDownKeyCheck.
        /// </summary>
        private int overKillDownCount;

        public void InitDic()
        {
            // Building a new table on each call keeps a repeated InitDic from failing on
            // Hashtable.Add's duplicate-key check.
            mCRKeyDic = new Hashtable();
            mCRKeyDic.Add("S15", "3.0@");
            mCRKeyDic.Add("D15", "4.2@");
            mCRKeyDic.Add("T15", "3.1@");
            mCRKeyDic.Add("S16", "11.0@");
            mCRKeyDic.Add("D16", "11.6@");
            mCRKeyDic.Add("T16", "11.3@");
            mCRKeyDic.Add("S17", "10.1@");
            mCRKeyDic.Add("D17", "8.3@");
            mCRKeyDic.Add("T17", "10.0@");
            mCRKeyDic.Add("S18", "1.2@");
            mCRKeyDic.Add("D18", "1.6@");
            mCRKeyDic.Add("T18", "1.4@");
            mCRKeyDic.Add("S19", "6.1@");
            mCRKeyDic.Add("D19", "8.5@");
            mCRKeyDic.Add("T19", "6.0@");
            mCRKeyDic.Add("S20", "3.3@");
            mCRKeyDic.Add("D20", "3.6@");
            mCRKeyDic.Add("T20", "3.4@");
            mCRKeyDic.Add("S-BULL", "8.0@");
            mCRKeyDic.Add("D-BULL", "4.0@");
        }
        
        public int AreaCheck(string key)
        {
            //5.2@
            string dartKey = TeldaDor.GM.GJ.GetDart(key); //T20
            // Dropping the first character removes the multiplier letter, so "S-BULL" gives
            // "-BULL".
            string targetKey = dartKey.Remove(0, 1); //"20"
            int areaChecker = 8;
            switch (targetKey)
            {
                case "20":
                    areaChecker = 0;
                    break;
                case "19":
                    areaChecker = 1;
                    break;
                case "18":
                    areaChecker = 2;
                    break;
                case "17":
                    areaChecker = 3;
                    break;
                case "16":
                    areaChecker = 4;
                    break;
                case "15":
                    areaChecker = 5;
                    break;
                case "-BULL":
                    areaChecker = 6;
                    break;
                case "UT":
                    areaChecker = 7;
                    break;
                default:
                    break;
            }

            // A number or bull slot that is already marked closed is reported as 8, like a miss;
            // IsHitClosedArea is raised only while IsClosed is still false.
            if (areaChecker < 7 && _StandardCRGtl.ClosedMark[areaChecker] >= 1)
            {
                if (!_StandardCRGtl.IsClosed)
                {
                    _StandardCRGtl.IsHitClosedArea = true;
                }
                areaChecker = 8;
            }
            
            
            return areaChecker;
        }

        public string SoundKeyCheck(string key)
        {
            // Overkill outranks every other sound key, even a miss.
            if (_StandardCRGtl.IsOverKill)
            {
                return "OverKill";
            }
            if (key == "MISS@" || key == "OUT@")
            {
                return key;
            }
            string dartKey = TeldaDor.GM.GJ.GetDart(key); //T20
            string targetKey = dartKey.Remove(0, 1); //"20"
            int areaChecker = 8;
            switch (targetKey)
            {
                case "20":
                    areaChecker = 0;
                    break;
                case "19":
                    areaChecker = 1;
                    break;
                case "18":
                    areaChecker = 2;
                    break;
                case "17":
                    areaChecker = 3;
                    break;
                case "16":
                    areaChecker = 4;
                    break;
                case "15":
                    areaChecker = 5;
                    break;
                case "-BULL":
                    areaChecker = 6;
                    break;
                case "UT":
                    areaChecker = 7;
                    break;
                default:
                    // An unknown target becomes the miss key, and the short-circuit below then
                    // skips the ClosedMark lookup for slot 8.
                    key = "MISS@";
                    break;
            }

            // Example: "T20" on a closed slot 0 while IsClosed is set returns "Close"; otherwise
            // the incoming key comes back unchanged.
            if (key != "MISS@" && _StandardCRGtl.ClosedMark[areaChecker] >= 1 && _StandardCRGtl.IsClosed)
            {
                key = "Close";
            }

            return key;
        }

        public string KeyCheck(string key)
        {
            if (key == "MISS@" || key == "OUT@")
            {
                return key;
            }
            string dartKey = TeldaDor.GM.GJ.GetDart(key); //T20
            string targetKey = dartKey.Remove(0, 1); //"20"
            int areaChecker = 8;
            switch (targetKey)
            {
                case "20":
                    areaChecker = 0;
                    break;
                case "19":
                    areaChecker = 1;
                    break;
                case "18":
                    areaChecker = 2;
                    break;
                case "17":
                    areaChecker = 3;
                    break;
                case "16":
                    areaChecker = 4;
                    break;
                case "15":
                    areaChecker = 5;
                    break;
                case "-BULL":
                    areaChecker = 6;
                    break;
                case "UT":
                    areaChecker = 7;
                    break;
                default:
                    key = "MISS@";
                    break;
            }

            // Here a closed slot turns the key into a miss when IsHitClosedArea is set, so an
            // earlier AreaCheck on a closed slot changes this result.
            if (key != "MISS@" && _StandardCRGtl.ClosedMark[areaChecker] >= 1 && _StandardCRGtl.IsHitClosedArea)
            {
                key = "MISS@";
            }

            return key;
        }

        /// <summary>
        /// Rebuilds the key with a lower multiplier from the count CloseCheck stored: with "T20"
        /// and closeDownCount 1 the area becomes "S20" and that table value is returned. Any count
        /// other than 1 or 2 returns the key as given.
        /// </summary>
        public string DownKeyCheck(string key) //CLOSEされた時点から下位Keyに切り替え
        {
            if (key == "MISS@")
            {
                return "MISS@";
            }
            string dartKey = TeldaDor.GM.GJ.GetDart(key); //T20
            string targetKey = dartKey.Remove(0, 1); //"20"
            Log.i("closeDownCount" + closeDownCount);
            switch (closeDownCount)
            {
                case 2:
                    targetKey = targetKey.Insert(0, "D");
                    break;
                case 1:
                    targetKey = targetKey.Insert(0, "S");
                    break;
                default:
                    return key;
            }
            return GetTargetKey(targetKey);
        }

        public string GetTargetKey(string area)
        {
            // Throws when the area is absent, because the Hashtable indexer returns null.
            return mCRKeyDic[area].ToString();
        }

        /// <summary>
        /// Points for one mark of the target: "T20" gives 20, either bull gives 25, anything else
        /// 0; IsHitScore applies the multiplier.
        /// </summary>
        public int ScoreCheck(string key)
        {
            string dartKey = TeldaDor.GM.GJ.GetDart(key);
            string targetKey = dartKey.Remove(0, 1); //"20"
            int adjustmentScore = 0;
            switch (targetKey)
            {
                case "15":
                    adjustmentScore = 15;
                    break;
                case "16":
                    adjustmentScore = 16;
                    break;
                case "17":
                    adjustmentScore = 17;
                    break;
                case "18":
                    adjustmentScore = 18;
                    break;
                case "19":
                    adjustmentScore = 19;
                    break;
                case "20":
                    adjustmentScore = 20;
                    break;
                case "-BULL":
                    adjustmentScore = 25;
                    break;
                default:
                    adjustmentScore = 0;
                    break;
            }

            return adjustmentScore;
        }

        public int HitCountCheck(string key, int beforeCount)
        {
            string dartKey = TeldaDor.GM.GJ.GetDart(key);
            int result = 0;

            // AreaCheck runs first and may raise IsHitClosedArea. Any slot above 6 ("UT", a miss
            // or a closed area) clears _ScoreFlag and counts no marks.
            int targetArea = AreaCheck(key);

            if (targetArea > 6 || _StandardCRGtl.ClosedMark[targetArea] >= 1)
            {
                Log.i("MISS or OUT");
                _StandardCRGtl._ScoreFlag = false;
                return result;
            }
            // T is tested before D and S, so the first letter matched in that order decides 3, 2
            // or 1.
            if (dartKey.Contains("T"))
            {
                result = 3;
            }
            else if (dartKey.Contains("D"))
            {
                result = 2;
            }
            else if (dartKey.Contains("S"))
            {
                result = 1;
            }
            return result;
        }

        public int CloseCheck(string key, int hitMarkCount, int hitCount, int beforeCount)
        {
            // A single player never closes areas, so the hit count passes through and
            // closeDownCount keeps its old value.
            if (TeldaDor.GM.GJ.PlayerCount == 1)
            {
                return hitCount;
            }
            int targetArea = AreaCheck(key);
            int checkResult = CloseAreaCheck(targetArea, hitMarkCount);
            // AreaCheck reads ClosedMark before this write, which sets the slot to 1 on a new
            // close and to 0 otherwise.
            _StandardCRGtl.ClosedMark[targetArea] = checkResult;
            if (checkResult == 1)
            {
                hitCount = SetCloseDownCount(hitCount, beforeCount);
            }
            // Stored even when nothing closed, so DownKeyCheck later sees this throw's count.
            closeDownCount = hitCount;
            return hitCount;
        }

        public int CloseAreaCheck(int hitArea, int hitMarkCount)
        {
            int closedFlag = 0;

            // Players are numbered from 1. The current player is judged by the new hitMarkCount
            // and the others by their stored marks; the area closes only when all of them reach 3.
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                StandardCRGBPlayer GBPlayer = null;
                GBPlayer = _StandardCRGtl.GetCurrentPlayerCRGBPlayer(i);
                if (TeldaDor.GM.GJ.CurrentPlayerIndex == i)
                {
                    if (hitMarkCount >= 3)
                    {
                        closedFlag++;
                    }
                }
                else if (GBPlayer.GetTargetMark(hitArea) >= 3)
                {
                    closedFlag++;
                }
            }

            if (closedFlag == TeldaDor.GM.GJ.PlayerCount)
            {
                _StandardCRGtl.IsClosed = true;
                closeArea = hitArea;
                return 1;
            }
            return 0;
        }

        public int GetCloseTargetArea()
        {
            return closeArea;
        }

        public int SetCloseDownCount(int hitCount, int beforeCount)
        {
            // When the sum passes 3, the hit is cut to 3 minus beforeCount: a triple on 2 prior
            // marks returns 1, and on 1 prior mark returns 2. A triple on 0 marks sums to 3, is
            // not over 3, and stays 3.
            if (hitCount + beforeCount > 3)
            {
                if (beforeCount == 2)
                {
                    _StandardCRGtl.ChangeDownKey = true;
                    return 1;
                }
                else if (beforeCount == 1)
                {
                    _StandardCRGtl.ChangeDownKey = true;
                    return 2;
                }
            }
            return hitCount;
        }

        /// <summary>
        /// Multiplier for ScoreCheck's points: a triple on 2 prior marks gives 2, a triple on 3 or
        /// more gives 3, a double on 3 or more gives 2, and every other case gives 1, including a
        /// triple on 0 or 1 marks.
        /// </summary>
        public int TimesCheck(int hitCount, int beforeCount)
        {
            if (hitCount == 3)
            {
                if (beforeCount >= 3)
                {
                    return 3;
                }
                else if (beforeCount == 2)
                {
                    return 2;
                }
            }
            else if (hitCount == 2)
            {
                if (beforeCount >= 3)
                {
                    return 2;
                }
            }
            return 1;
        }

        public int IsHitCount(string key, int beforeCount)
        {
            int hitCount = HitCountCheck(key, beforeCount);
            return hitCount;
        }

        public int IsHitScore(string key, int beforeCount)
        {
            // The flag is read before this call's HitCountCheck, which may clear it for later
            // calls. Example: "T20" with beforeCount 2 gives 20 × TimesCheck(3, 2) = 40.
            if (!_StandardCRGtl._ScoreFlag)
            {
                return 0;
            }
            int score = ScoreCheck(key);
            int times = HitCountCheck(key, beforeCount);
            int hitScore = score * TimesCheck(times, beforeCount);
            return hitScore;
        }

        public void AllMarkCheck(StandardCRGBPlayer mStandardArray)
        {
            // Seven marked areas end the game; at six, SetMPR is raised only while IsMPR is 0.
            if (mStandardArray.MarkCount == 7)
            {
                _StandardCRGtl.IsEndFlag = true;
            }
            else if (mStandardArray.MarkCount == 6 && _StandardCRGtl.IsMPR == 0)
            {
                _StandardCRGtl.SetMPR = true;
            }
        }

        public bool GameEndJudge()
        {
            if (TeldaDor.GM.GJ.PlayerCount == 1)
            {
                return true;
            }
            int[] player = new int[TeldaDor.GM.GJ.PlayerCount];

            // tieFlag starts at 1 and gains 1 for each neighbouring pair of equal scores, so it
            // reaches PlayerCount only when every score is equal.
            int tieFlag = 1;
            int MaxScore = 0;

            MaxScore = _StandardCRGtl.PlayerScore(0);

            for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
            {
                player[i] = _StandardCRGtl.PlayerScore(i);
                Log.i(i + " playerscore " + player[i]);
                if (i > 0)
                {
                    if (player[i] == player[i - 1])
                    {
                        tieFlag += 1;
                    }
                    if (MaxScore <= player[i])
                    {
                        MaxScore = player[i];
                    }
                }
            }

            if (tieFlag == TeldaDor.GM.GJ.PlayerCount)
            {
                _StandardCRGtl._TieScore = true;
                // CurrentPlayerIndex is 1-based, hence the minus 1 for the 0-based score array.
                _StandardCRGtl._Winner = TeldaDor.GM.GJ.CurrentPlayerIndex - 1;
                return true;
            }

            // Example: scores 40, 60, 60 with CurrentPlayerIndex 2 give tieFlag 2 and MaxScore 60,
            // and player[1] is 60, so this returns true; with CurrentPlayerIndex 1 it returns
            // false.
            if (MaxScore == player[TeldaDor.GM.GJ.CurrentPlayerIndex - 1])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With flag false the mark count passes through, and overKillDownCount keeps its earlier
        /// value for OverKillDownKeyCheck.
        /// </summary>
        public int JudgeOverKill(bool flag, int markCount, int beforeCount)
        {
            if (flag)
            {
                int overKillcount = OverKillDownCount(markCount, beforeCount);
                overKillDownCount = overKillcount;
                markCount = overKillcount;
            }
            return markCount;
        }

        /// <summary>
        /// Same key rebuild as DownKeyCheck, driven by overKillDownCount instead of closeDownCount.
        /// </summary>
        public string OverKillDownKeyCheck(string key)
        {
            if (key == "MISS@")
            {
                return "MISS@";
            }
            string dartKey = TeldaDor.GM.GJ.GetDart(key); //T20
            string targetKey = dartKey.Remove(0, 1); //"20"
            Log.i("closeDownCount" + overKillDownCount);
            switch (overKillDownCount)
            {
                case 2:
                    targetKey = targetKey.Insert(0, "D");
                    break;
                case 1:
                    targetKey = targetKey.Insert(0, "S");
                    break;
                default:
                    return key;
            }
            return GetTargetKey(targetKey);
        }

        public int OverKillDownCount(int hitCount, int beforeCount)
        {
            // Three or more prior marks return 0, which OverKillDownKeyCheck treats as no change.
            // Example: beforeCount 2 with a double (2 + 2 = 4) returns 1.
            if (beforeCount >= 3)
            {
                return 0;
            }
            if (hitCount + beforeCount >= 4)
            {
                if (beforeCount == 2)
                {
                    _StandardCRGtl.ChangeDownKey = true;
                    return 1;
                }
                else if (beforeCount == 1)
                {
                    _StandardCRGtl.ChangeDownKey = true;
                    return 2;
                }
            }
            return hitCount;
        }
    }
}
