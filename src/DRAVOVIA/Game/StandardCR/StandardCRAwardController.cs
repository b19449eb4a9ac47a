/*
 * Decides and plays the bonus awards of a cricket dart game on top of the base award controller.
 * For the current player's keys in a round it tests for a run of distinct triples and for a mark
 * total of five or more. ShowAward, CheckAward, ReverseAward and CountCheck each first get the
 * player object from the controller that matches the mode (online, animal or standard), then pass
 * its keys to WhiteHorse and CountAward. CountAward keeps the per-dart marks in a shared field
 * that PlayCountAward later hands to the count animation, so a count of five or more must be
 * computed before that animation plays. In VS mode the round index is read from the player on
 * every lookup.
 */
using System.Collections.Generic;
using UnityEngine;

using TeldaDor;
using static TeldaDor.GM;
using DRAVOVIA.Game.AnimalCR;
using DRAVOVIA.Online.Game.CR;

namespace DRAVOVIA.Game.StandardCR
{
    public class StandardCRAwardController : NomalAwardControllor
    {
        /// <summary>
        /// Prefab passed to the base PlayMovie coroutine when the WhiteHorse award fires.
        /// </summary>
        public GameObject _Pre_WhiteHorse;

        public bool _Use_WhiteHorse = true;
        public bool _Use_Count = true;
        /// <summary>
        /// 1-based player number used by ShowAward; the standard controller lookup subtracts 1 from
        /// it, and Reset sets it back to 1.
        /// </summary>
        public int _PlayerIndex = 1;
        /// <summary>
        /// Round whose keys are scored. In VS mode every lookup overwrites it with the player's own
        /// Round; otherwise it keeps whatever was last assigned.
        /// </summary>
        public int _RoundIndex = 1;

        /// <summary>
        /// Per-dart marks of the last key list that totalled five or more. Only CountAward writes
        /// it and PlayCountAward reads it.
        /// </summary>
        private int[] countAward;
        /// <summary>
        /// Set by CheckAward when the count reaches five; only Reset clears it.
        /// </summary>
        public bool _PlayCountAward = false;
        public StandardCRCountAwardController CountAC;

        private StandardCRGameController mStandardCRGtl;
        private CROnline_GameControllor mCROnlineGtl;
        private AnimalCRGameController mAnimalCRGtl;

        /// <summary>
        /// Searched once under GJ.GameCtl and cached. If no such component exists the field stays
        /// null and the search repeats on the next access; the two properties below work the same
        /// way.
        /// </summary>
        private StandardCRGameController StandardCRGtl
        {
            get
            {
                if (mStandardCRGtl == null)
                {
                    mStandardCRGtl = GJ.GameCtl.GetComponentInChildren<StandardCRGameController>();
                }
                return mStandardCRGtl;
            }
        }

        private CROnline_GameControllor CROnlineGtl
        {
            get
            {
                if (mCROnlineGtl == null)
                {
                    mCROnlineGtl = GJ.GameCtl.GetComponentInChildren<CROnline_GameControllor>();
                }
                return mCROnlineGtl;
            }
        }

        private AnimalCRGameController AnimalCRGtl
        {
            get
            {
                if (mAnimalCRGtl == null)
                {
                    mAnimalCRGtl = GJ.GameCtl.GetComponentInChildren<AnimalCRGameController>();
                }
                return mAnimalCRGtl;
            }
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Clears count state for a new game: it reinitialises the count animation controller and
        /// resets _PlayCountAward and _PlayerIndex, but leaves _RoundIndex untouched.
        /// </summary>
        public void Reset()
        {
            CountAC.Init();
            _PlayCountAward = false;
            _PlayerIndex = 1;
        }

        /// <summary>
        /// Removes from player the awards that the current player's keys for _RoundIndex earn,
        /// using the same tests as ShowAward; round is only passed on to the base.
        /// </summary>
        public override void ReverseAward(GBPlayer player, int round)
        {
            base.ReverseAward(player, round);
            StandardCRGBPlayer crPlayer = null;

            if (GJ.OnlineGame)
            {
                crPlayer = CROnlineGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex);
            }
            else if (GJ.AnimalGame)
            {
                crPlayer = AnimalCRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex);
            }
            else
            {
                // The standard controller indexes players from zero, while GJ.CurrentPlayerIndex
                // is 1-based here.
                crPlayer = StandardCRGtl.GetCRGBTeamPlayer(GJ.CurrentPlayerIndex - 1);

                if (GJ.IsVSMod)
                {
                    _RoundIndex = crPlayer.Round;
                }
            }
            if (WhiteHorse(crPlayer.GetKeys(_RoundIndex)) && _Use_WhiteHorse)
            {
                RemoveAward(player, AwardType.WhiteHorse);
            }
            // CountAward returns either 0 or a total from 5 to 9 (three darts of at most three
            // marks each), so the switch covers every value that passes this check.
            if (CountAward(crPlayer.GetKeys(_RoundIndex)) >= 5 && _Use_Count)
            {
                switch (CountAward(crPlayer.GetKeys(_RoundIndex)))
                {
                    case 5:
                        RemoveAward(player, AwardType.FiveCount);
                        break;
                    case 6:
                        RemoveAward(player, AwardType.SixCount);
                        break;
                    case 7:
                        RemoveAward(player, AwardType.SevenCount);
                        break;
                    case 8:
                        RemoveAward(player, AwardType.EightCount);
                        break;
                    case 9:
                        RemoveAward(player, AwardType.NineCount);
                        break;
                }
            }
        }
        /// <summary>
        /// Grants awards to the player at _PlayerIndex and sets result when any fires. The base
        /// award and WhiteHorse are skipped while the mode's controller reports ChangeDownKey,
        /// ChangeKey or IsHitMissArea, but the count award below is checked in every case.
        /// </summary>
        public override void ShowAward(List<string> keys, out bool result)
        {
            result = false;
            StandardCRGBPlayer crPlayer = null;
            if (GJ.OnlineGame)
            {
                 // The online and animal lookups take the 1-based index unchanged.
                 crPlayer = CROnlineGtl.GetCurrentPlayerCRGBPlayer(_PlayerIndex);
                if (!CROnlineGtl.ChangeDownKey && !CROnlineGtl.ChangeKey && !CROnlineGtl.IsHitMissArea)
                {
                    base.ShowAward(keys, out result);

                    // In this branch WhiteHorse reads the keys of GJ.CurrentRound rather than
                    // _RoundIndex.
                    if (WhiteHorse(crPlayer.GetKeys(GJ.CurrentRound)) && _Use_WhiteHorse)
                    {
                        AddAward(GJ.CurrentPlayerIndex, AwardType.WhiteHorse);
                        PlayWhitehorse();
                        result = true;
                    }
                }
            } else if (GJ.AnimalGame) {
                crPlayer = AnimalCRGtl.GetCurrentPlayerCRGBPlayer(_PlayerIndex);
                if(!AnimalCRGtl.ChangeDownKey && !AnimalCRGtl.ChangeKey && !AnimalCRGtl.IsHitMissArea)
                {
                    base.ShowAward(keys, out result);

                    if(WhiteHorse(crPlayer.GetKeys(GJ.CurrentRound)) && _Use_WhiteHorse)
                    {
                        AddAward(GJ.CurrentPlayerIndex, AwardType.WhiteHorse);
                        PlayWhitehorse();
                        result = true;
                    }
                }
            }else
            {
                crPlayer = StandardCRGtl.GetCRGBTeamPlayer(_PlayerIndex - 1);

                if (GJ.IsVSMod)
                {
                    _RoundIndex = crPlayer.Round;
                }

                if (!StandardCRGtl.ChangeDownKey && !StandardCRGtl.ChangeKey && !StandardCRGtl.IsHitMissArea)
                {
                    base.ShowAward(keys, out result);

                    if (WhiteHorse(crPlayer.GetKeys(_RoundIndex)) && _Use_WhiteHorse)
                    {
                        AddAward(_PlayerIndex, AwardType.WhiteHorse);
                        PlayWhitehorse();
                        result = true;
                    }
                }
            }
            
            Log.i("CRGBplayer.GetKeys(" + _RoundIndex + ")" + CountAward(crPlayer.GetKeys(_RoundIndex)));
            // A count of five or more adds the matching award; for example, marks of 3, 2 and 1
            // total 6 and add SixCount. The animation starts only when IsPlaying reports nothing
            // running, but result is true either way.
            if (CountAward(crPlayer.GetKeys(_RoundIndex)) >= 5 && _Use_Count)
            {
                switch (CountAward(crPlayer.GetKeys(_RoundIndex)))
                {
                    case 5:
                        AddAward(_PlayerIndex, AwardType.FiveCount);
                        break;
                    case 6:
                        AddAward(_PlayerIndex, AwardType.SixCount);
                        break;
                    case 7:
                        AddAward(_PlayerIndex, AwardType.SevenCount);
                        break;
                    case 8:
                        AddAward(_PlayerIndex, AwardType.EightCount);
                        break;
                    case 9:
                        AddAward(_PlayerIndex, AwardType.NineCount);
                        break;
                }
                if (!IsPlaying())
                {
                    PlayCountAward(_PlayerIndex);
                }
                result = true;
            }
        }

        /// <summary>
        /// Runs the same tests as ShowAward but adds no award and plays nothing: result tells
        /// whether the base award or WhiteHorse applies, and a count of five or more only raises
        /// _PlayCountAward. The count is taken before the flag tests, so _PlayCountAward is set
        /// even while ChangeKey, ChangeDownKey or IsHitMissArea block the other checks.
        /// </summary>
        public override void CheckAward(List<string> keys, out bool result)
        {
            StandardCRGBPlayer crPlayer = null;
            if (GJ.OnlineGame)
            {
                crPlayer = CROnlineGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex);
            }
            else if (GJ.AnimalGame)
            {
                crPlayer = AnimalCRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex);
            }
            else
            {
                crPlayer = StandardCRGtl.GetCRGBTeamPlayer(GJ.CurrentPlayerIndex - 1);
                if (GJ.IsVSMod)
                {
                    _RoundIndex = crPlayer.Round;
                }
            }

            var tempCount = CountAward(crPlayer.GetKeys(_RoundIndex));
            if (GJ.OnlineGame)
            {
                if (!CROnlineGtl.ChangeDownKey && !CROnlineGtl.ChangeKey && !CROnlineGtl.IsHitMissArea)
                {
                    base.CheckAward(keys, out result);
                    if (WhiteHorse(crPlayer.GetKeys(GJ.CurrentRound)) && _Use_WhiteHorse)
                    {
                        result = true;
                    }
                }
                else
                {
                    // A blocked check reports no award, even where the base check would have found
                    // one.
                    result = false;
                }
            } else if (GJ.AnimalGame) {
                crPlayer = AnimalCRGtl.GetCurrentPlayerCRGBPlayer(_PlayerIndex);
                if (!AnimalCRGtl.ChangeDownKey && !AnimalCRGtl.ChangeKey && !AnimalCRGtl.IsHitMissArea)
                {
                    // This branch calls base.CheckAward, like the other branches.
                    base.CheckAward(keys, out result);
                    if(WhiteHorse(crPlayer.GetKeys(GJ.CurrentRound)) && _Use_WhiteHorse)
                    {
                        result = true;
                    }
                } else
                {
                    result = false;
                }
            } else
            {
                if (!StandardCRGtl.ChangeDownKey && !StandardCRGtl.ChangeKey && !StandardCRGtl.IsHitMissArea)
                {
                    base.CheckAward(keys, out result);
                    if (WhiteHorse(crPlayer.GetKeys(_RoundIndex)) && _Use_WhiteHorse)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = false;
                }
            }

            if (tempCount >= 5 && _Use_Count)
            {
                _PlayCountAward = true;
            }
        }

        /// <summary>
        /// Returns the current player's mark total for _RoundIndex: 0 for totals below five,
        /// otherwise 5 to 9. As a side effect, a total of five or more refreshes countAward.
        /// </summary>
        public int CountCheck()
        {
            StandardCRGBPlayer crPlayer = null;

            if (GJ.OnlineGame)
            {
                crPlayer = CROnlineGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex);
            }else if (GJ.AnimalGame)
            {
                crPlayer = AnimalCRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex);
            }
            else
            {
                crPlayer = StandardCRGtl.GetCRGBTeamPlayer(GJ.CurrentPlayerIndex - 1);
                if (GJ.IsVSMod)
                {
                    _RoundIndex = crPlayer.Round;
                }
            }
            return CountAward(crPlayer.GetKeys(_RoundIndex));
        }

        /// <summary>
        /// Returns true when at least three darts are triples scoring 44 or more, each with a dart
        /// string different from those of the earlier darts. The scan stops at an "OUT" dart or at
        /// the first score under 44, and a null key returns false at once. For example, three
        /// distinct triples each scoring 44 or more give index 3 and true; if the second dart's
        /// string equals the first's, that dart is not counted and the result is false.
        /// </summary>
        public bool WhiteHorse(List<string> keys)
        {
            int index = 0;
            string[] _Darts = new string[3];
            int[] _Scores = new int[3];
            int d = 0;
            foreach (string key in keys)
            {
                if (key == null)
                {
                    return false;
                }
                _Darts[d] = GJ.GetDart(key);
                _Scores[d] = GJ.GetScore(key);

                if (_Darts[d] == "OUT")
                {
                    break;
                }
                else
                {
                    if (_Scores[d] < 44)
                    {
                        break;
                    }
                    // A dart that passes the score check but is not a triple still advances d, so
                    // it still takes part in the later comparisons.
                    if (_Darts[d].Contains("T"))
                    {
                        switch (d)
                        {
                            case 0:
                                index++;
                                break;
                            case 1:
                                if (_Darts[1] != _Darts[0])
                                {
                                    index++;
                                }
                                break;
                            case 2:
                                if (_Darts[0] != _Darts[2] && _Darts[1] != _Darts[2])
                                {
                                    index++;
                                }
                                break;
                        }
                    }
                }
                d++;
            }
            if (index >= 3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sums cricket marks over the darts. A bull counts 2 for D and 1 for S; a number above 14
        /// counts 3 for T, 2 for D and 1 for S; anything else, or a zero score, counts 0. A total
        /// of five or more is returned and its per-dart marks are kept in countAward. A smaller
        /// total returns 0 and leaves countAward as it was, and a null key returns 0 immediately.
        /// </summary>
        public int CountAward(List<string> keys)
        {
            int index = 0;
            int point = 0;
            int[] markCount = new int[3];
            foreach (string key in keys)
            {
                if (key == null)
                {
                    return 0;
                }
                int count = 0;
                string dart = GJ.GetDart(key);
                int score = GJ.GetScore(key);

                if (score != 0)
                {
                    // The first character is dropped before comparing or parsing. The bull test
                    // comes first because int.Parse would throw on "-BULL". For example, if the
                    // dart string were "T20", the rest "20" is over 14 and the T gives 3 marks.
                    if (dart.Remove(0, 1) == "-BULL")
                    {
                        if (dart.Contains("D"))
                        {
                            count = 2;
                        }
                        else if (dart.Contains("S"))
                        {
                            count = 1;
                        }
                    }
                    else if (int.Parse(dart.Remove(0, 1)) > 14)
                    {
                        // The "OUT" exclusion keeps that string, which contains a T, from counting
                        // as a triple.
                        if (dart.Contains("T") && dart != "OUT")
                        {
                            count = 3;
                        }
                        else if (dart.Contains("D"))
                        {
                            count = 2;
                        }
                        else if (dart.Contains("S"))
                        {
                            count = 1;
                        }
                    }
                }
                point += count;
                markCount[index] = count;
                index++;
            }
            if (point >= 5)
            {
                countAward = markCount;
                return point;
            }
            else
            {
                return 0;
            }
        }

        public void PlayWhitehorse()
        {
            StartCoroutine(PlayMovie(_Pre_WhiteHorse, 4));
        }

        /// <summary>
        /// In VS mode the player number is mapped through the standard controller before it reaches
        /// the animation, together with the marks CountAward last stored.
        /// </summary>
        public void PlayCountAward(int index)
        {
            if (GJ.IsVSMod)
            {
                index = StandardCRGtl.ConvertPlayerIndex(index);
            }
            CountAC.PlayAnimation(index, countAward);
        }
    }
}
