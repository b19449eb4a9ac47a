/*
 * Adds the cricket count-up awards, White Horse and the five-to-nine count awards, to
 * NomalAwardControllor's awards. Each check reads the current player's keys for mRoundIndex from
 * one game controller. Offline, that controller is chosen by the _HyperBull flag or by whether a
 * CricketCountUpGameController exists; online games use the online controller. ShowAward grants
 * and plays awards, CheckAward only reports whether one applies, and ReverseAward removes the
 * awards an undone round had earned. CountAward also stores the per-dart marks that PlayCountAward
 * animates.
 */
using System.Linq;
using System.Collections.Generic;
using DRAVOVIA.Game.CricketCountUp;
using DRAVOVIA.Game.MultipleCricket;
using DRAVOVIA.Online.Game.CricketCountUp;
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.CricketCountUp
{
    public class CricketCountUpAwardController : NomalAwardControllor
    {
		
		/// <summary>
		/// _Pre_WhiteHorse is the movie object played by PlayWhitehorse. CountAC animates the count
		/// award and is reinitialised in Reset.
		/// </summary>
		public GameObject _Pre_WhiteHorse;

		public CricketCountUpCountAwardController CountAC;

		#region private, protected

	
		/// <summary>
		/// The controller is found once in GameCtl's children and cached. A lookup that finds
		/// nothing is retried on each access.
		/// </summary>
		CricketCountUpGameController mCricketCountUpGtl = null;

		CricketCountUpGameController CricketCountUpGtl
		{
			get
			{
				if(mCricketCountUpGtl == null)
				{
					mCricketCountUpGtl = GM.GJ.GameCtl.GetComponentInChildren<CricketCountUpGameController>();
				}
				return mCricketCountUpGtl;
			}
		}
		CricketCountUpOnlineGameController mCricketCountUpOnlineGtl = null;
		CricketCountUpOnlineGameController CricketCountUpOnlineGtl
		{
			get
			{
				if(mCricketCountUpOnlineGtl == null)
				{
					mCricketCountUpOnlineGtl = GM.GJ.GameCtl.GetComponentInChildren<CricketCountUpOnlineGameController>();
				}
				return mCricketCountUpOnlineGtl;
			}
		}
		MultipleCricketGameController mMultipleCricketGtl;
		MultipleCricketGameController _MultipleCricketGtl
		{
			get
			{
				if(mMultipleCricketGtl == null)
				{
					mMultipleCricketGtl = GM.GJ.GameCtl.GetComponent<MultipleCricketGameController>();
				}
				return mMultipleCricketGtl;
			}
		}
		
		HyperBull.HyperBullGameController mHyperBullGtl;
		HyperBull.HyperBullGameController _HyperBullGtl
		{
			get
			{
				if ( mHyperBullGtl == null )
				{
					mHyperBullGtl = GM.GJ.GameCtl.GetComponent<HyperBull.HyperBullGameController>();
				}
				return mHyperBullGtl;
			}
		}

        /// <summary>
        /// Chosen in Start for offline games only. Online games keep false and use the online
        /// controller.
        /// </summary>
        bool mMultipleCricket = false;
        #endregion
        #region public


        public bool _Use_WhiteHorse = true;
        public bool _Use_Count = true;
        /// <summary>
        /// Round and player, both one-based, whose keys every check reads. Within this class only
        /// Reset writes mPlayerIndex, and it sets it back to 1.
        /// </summary>
        public int mRoundIndex = 1;
        public int mPlayerIndex = 1;
        
		#region override NomalAwardControllor
        protected override void Start()
        {
            base.Start();
            if (!GM.GJ.OnlineGame)
            {
                // The _HyperBull flag wins. Otherwise a missing CricketCountUpGameController means
                // the multiple-cricket controller supplies the players.
                if (_HyperBull)
                {
                    mMultipleCricket = false;
                }
                else if (CricketCountUpGtl == null)
                {
                    mMultipleCricket = true;
                }
                else
                {
                    mMultipleCricket = false;
                }
                

            }
        }
        /// <summary>
        /// Reinitialises CountAC, clears mPlayCountAward and returns mPlayerIndex to player 1.
        /// </summary>
        public void Reset()
        {
            CountAC.Init();
            mPlayCountAward = false;
            mPlayerIndex = 1;
        }

        /// <summary>
        /// Recomputes the awards from the reversed round's keys and removes the White Horse and the
        /// matching count award. Unlike ShowAward, it does not check the ChangeKey flags.
        /// </summary>
        public override void ReverseAward(GBPlayer player, int round)
        {
            base.ReverseAward(player, round);
            CricketCountUpGBPlayer _player = null;
            if (!GM.GJ.OnlineGame)
            {
                if (mMultipleCricket)
                {
                    _player = _MultipleCricketGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                }
                else if (_HyperBull)
                {
                    _player = _HyperBullGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                }
                else
                {
                    _player = CricketCountUpGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                }
            }
            else
            {
                _player = CricketCountUpOnlineGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
            }

            // Removal is attempted only when the round's keys still form a White Horse.
            if (WhiteHorse(_player.GetKeys(mRoundIndex)) && _Use_WhiteHorse==true)
                RemoveAward(player, BaseAwardControllor.AwardType.WhiteHorse);
            // CountAward returns 0 below five marks, and three darts give at most nine, so only
            // cases 5 to 9 can occur.
            if (CountAward(_player.GetKeys(mRoundIndex)) >= 5 && _Use_Count == true)
            {
                switch (CountAward(_player.GetKeys(mRoundIndex)))
                {
                    case 5:
                        RemoveAward(player, BaseAwardControllor.AwardType.FiveCount);
                        break;
                    case 6:
                        RemoveAward(player, BaseAwardControllor.AwardType.SixCount);
                        break;
                    case 7:
                        RemoveAward(player, BaseAwardControllor.AwardType.SevenCount);
                        break;
                    case 8:
                        RemoveAward(player, BaseAwardControllor.AwardType.EightCount);
                        break;
                    case 9:
                        RemoveAward(player, BaseAwardControllor.AwardType.NineCount);
                        break;
                    default:
                        break;
                }
            }
        }
       
		/// <summary>
		/// Grants awards for the current round and reports in result whether one was granted. The
		/// base awards and White Horse are checked only when the controller reports none of
		/// ChangeDownKey, ChangeKey or IsHitMissArea. The count award is checked on every path.
		/// </summary>
		public override void ShowAward (List<string> keys, out bool result)
		{
			result = false;
            CricketCountUpGBPlayer _player = null;
            if (!GM.GJ.OnlineGame)
            {
                if (mMultipleCricket)
                {
                    _player = _MultipleCricketGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                    _player = _MultipleCricketGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                    if (!_MultipleCricketGtl.ChangeDownKey && !_MultipleCricketGtl.ChangeKey && !_MultipleCricketGtl.IsHitMissArea)
                    {
                        base.ShowAward(keys, out result);
                        if (WhiteHorse(_player.GetKeys(mRoundIndex)) && _Use_WhiteHorse == true)
                        {
                            AddAward(mPlayerIndex, BaseAwardControllor.AwardType.WhiteHorse);
                            PlayWhitehorse();
                            result = true;
                        }

                    }
                }
                else if (_HyperBull)
                {
                    _player = _HyperBullGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                    foreach(string key in _player.GetKeys(mRoundIndex))
                    {
                        Log.i("hyper key:" + key);
                    }
                    // The HyperBull path ignores keys and passes the player's stored keys for the
                    // round, with no ChangeKey gating.
                    base.ShowAward(_player.GetKeys(mRoundIndex), out result);
                }
                else
                {
                    _player = CricketCountUpGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                    if (!CricketCountUpGtl.ChangeDownKey && !CricketCountUpGtl.ChangeKey && !CricketCountUpGtl.IsHitMissArea)
                    {
                        base.ShowAward(keys, out result);
                        if (WhiteHorse(_player.GetKeys(mRoundIndex)) && _Use_WhiteHorse == true)
                        {
                            AddAward(mPlayerIndex, BaseAwardControllor.AwardType.WhiteHorse);
                            PlayWhitehorse();
                            result = true;
                        }

                    }
                }
               

            }
            else
            {
                _player = CricketCountUpOnlineGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                if (!CricketCountUpOnlineGtl.ChangeDownKey && !CricketCountUpOnlineGtl.ChangeKey && !CricketCountUpOnlineGtl.IsHitMissArea)
                {
                    base.ShowAward(keys, out result);
                    if (WhiteHorse(_player.GetKeys(mRoundIndex)) && _Use_WhiteHorse == true)
                    {
                        AddAward(mPlayerIndex, BaseAwardControllor.AwardType.WhiteHorse);
                        PlayWhitehorse();
                        result = true;
                    }

                }
            }
            // The CountAward call in this condition fills countAward, which PlayCountAward then
            // animates. For example, T20, D19 and S15 give 3 + 2 + 1 = 6 marks and the SixCount
            // award.
            if (CountAward(_player.GetKeys(mRoundIndex)) >= 5 && _Use_Count == true)
            {
                switch (CountAward(_player.GetKeys(mRoundIndex)))
                {
                    case 5:
                        AddAward(mPlayerIndex, BaseAwardControllor.AwardType.FiveCount);
                        break;
                    case 6:
                        AddAward(mPlayerIndex, BaseAwardControllor.AwardType.SixCount);
                        break;
                    case 7:
                        AddAward(mPlayerIndex, BaseAwardControllor.AwardType.SevenCount);
                        break;
                    case 8:
                        AddAward(mPlayerIndex, BaseAwardControllor.AwardType.EightCount);
                        break;
                    case 9:
                        AddAward(mPlayerIndex, BaseAwardControllor.AwardType.NineCount);
                        break;
                }
               // Starts the count animation only when no award animation is already playing.
               // result is set to true either way.
               if (!IsPlaying())
                    PlayCountAward(mPlayerIndex);
                result = true;
			}
            

		}

        /// <summary>
        /// Reports whether an award applies without adding one, and sets mPlayCountAward when the
        /// round has five or more marks. When ChangeDownKey, ChangeKey or IsHitMissArea is set,
        /// result is false.
        /// </summary>
        public override void CheckAward(List<string> keys, out bool result)
        {
            CricketCountUpGBPlayer _player = null;
            int _count = 0;
            if (!GM.GJ.OnlineGame)
            {
                if (mMultipleCricket)
                {
                    _player = _MultipleCricketGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                    _count = CountAward(_player.GetKeys(mRoundIndex));
                    if (!_MultipleCricketGtl.ChangeDownKey && !_MultipleCricketGtl.ChangeKey && !_MultipleCricketGtl.IsHitMissArea)
                    {
                        base.CheckAward(keys, out result);
                        if (WhiteHorse(_player.GetKeys(mRoundIndex)) && _Use_WhiteHorse == true)
                        {
                            result = true;
                        }
                    }
                    else
                        result = false;
                }
                else
                {
                    if (_HyperBull)
                    {
                        _player = _HyperBullGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                        base.CheckAward(_player.GetKeys(mRoundIndex), out result);
                        // Returns before the count check, so the HyperBull path never sets
                        // mPlayCountAward.
                        return;
                    }
                    else
                    {
                        _player = CricketCountUpGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                        _count = CountAward(_player.GetKeys(mRoundIndex));
                        if (!CricketCountUpGtl.ChangeDownKey && !CricketCountUpGtl.ChangeKey && !CricketCountUpGtl.IsHitMissArea)
                        {
                            base.CheckAward(keys, out result);
                            if (WhiteHorse(_player.GetKeys(mRoundIndex)) && _Use_WhiteHorse == true)
                            {
                                result = true;
                            }
                        }
                        else
                            result = false;
                    }
                }
            }
            else
            {
                _player = CricketCountUpOnlineGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
                _count = CountAward(_player.GetKeys(mRoundIndex));
                if (!CricketCountUpOnlineGtl.ChangeDownKey && !CricketCountUpOnlineGtl.ChangeKey && !CricketCountUpOnlineGtl.IsHitMissArea)
                {
                    base.CheckAward(keys, out result);
                    if (WhiteHorse(_player.GetKeys(mRoundIndex)) && _Use_WhiteHorse == true)
                    {
                        result = true;
                    }
                }
                else
                    result = false;
            }
            
            
            

            // _count is computed before the ChangeKey gating, so mPlayCountAward can be set even
            // when result is false.
            if (_count >= 5 && _Use_Count == true)
            {
                mPlayCountAward = true;
            }
        }
		#endregion


        #endregion
        #region private method
        /// <summary>
        /// Returns the current round's mark count, which is 0 below five. Offline it reads the
        /// cricket count-up controller and online the online controller; the HyperBull and
        /// multiple-cricket controllers are never consulted.
        /// </summary>
        public int CountCheck()
        {
            CricketCountUpGBPlayer _player = null;
            if (!GM.GJ.OnlineGame)
            {
                _player = CricketCountUpGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
            }
            else
            {
                _player = CricketCountUpOnlineGtl.GetCricketCountUpGBPlayer(mPlayerIndex);
            }
            int _count = 0;

            _count = CountAward(_player.GetKeys(mRoundIndex));

            return _count;
        }
        /// <summary>
        /// True when three darts hit triples of three different targets. T20, T19, T18 counts 3,
        /// while T20, T20, T19 counts only 2. A null key returns false. An OUT dart or a key
        /// scoring below 44 stops the scan, so later darts are not counted.
        /// </summary>
        public bool WhiteHorse(List<string> keys)
        {
            int whitehorse = 0;
            string[] dart = new string[3];
            int[] target = new int[3];
            int j = 0;

            foreach (string key in keys)
            {
                if (key == null)
                {
                    return false;
                }
                dart[j] = GM.GJ.GetDart(key);
                target[j] = GM.GJ.GetScore(key);
                
                if (dart[j] == "OUT" || target[j] < 44 )
                {
                    break;
                }
				if(dart[j].Contains("T"))
				{
                // A triple counts only if its dart name differs from each earlier dart in the
                // turn.
                switch (j)
                {
                    case 0:
                        whitehorse++;
                        break;
                    case 1:
                        if (dart[1] != dart[0])
                        {
                            whitehorse++;
                        }
                        break;
                    case 2:
                        if (dart[0] != dart[2] && dart[1] != dart[2])
                        {
                            whitehorse++;
                        }
                        break;
                    }
				}
                j++;
            }
            if (whitehorse >= 3)
                return true;

            return false;
        }
        /// <summary>
        /// Sums cricket marks over the keys and returns the total only when it is at least five,
        /// otherwise 0. A null key returns 0, and keys whose score is 0 give nothing. Only the bull
        /// and numbers above 14 score: a triple gives 3, a double 2 and a single 1, with the bull
        /// scored as double or single only. For example, T20, S14 and S19 give 3 + 0 + 1 = 4, so 0
        /// is returned.
        /// </summary>
        public int CountAward(List<string> keys)
        {
            int i = 0;
            int award = 0;
            int[] arr = new int[3];

            foreach (string key in keys)
            {
                if (key == null)
                {
                    return 0;
                }
                int count = 0;
                string dart = GM.GJ.GetDart(key);
				int target = GM.GJ.GetScore(key);

				if (target != 0)
				{
					// The first character is the multiplier, so removing it leaves the target:
					// "T20" becomes "20", and a bull key leaves "-BULL".
					if (dart.Remove(0, 1) == "-BULL")
					{
						if(dart.Contains("D"))
							count = 2;
						else if (dart.Contains("S"))
							count = 1;
					}
					else if(int.Parse(dart.Remove(0, 1)) > 14)
					{
						if (dart.Contains("T") && dart !="OUT")
		                    count = 3;
		                else if (dart.Contains("D"))
		                    count = 2;
		                else if (dart.Contains("S"))
		                    count = 1;
					}
				}

                award = award + count;
                // Per-dart marks such as {3, 2, 1}. They are stored as countAward only when the
                // total reaches five.
                arr[i] = count;
                i++;
            }
            if (award >= 5)
            {
                countAward = arr;
                return award;
            }
            return 0;
        }
		
		public void PlayWhitehorse()
		{
			StartCoroutine(PlayMovie(_Pre_WhiteHorse, 4));
		}
		
		/// <summary>
		/// Animates, for the given player, the marks from the last CountAward call that reached
		/// five.
		/// </summary>
		public void PlayCountAward(int index)
		{
			CountAC.PlayAnimation(index,countAward);
		}



        int[] countAward;
        public bool mPlayCountAward = false;
        public bool _HyperBull = false;

        /// <summary>
        /// When flag is true, reads the HyperBull controller's keys for mPlayerIndex and
        /// mRoundIndex. It then adds LowTon to playerIndex if LowTon accepts those keys and
        /// _Use_LowTon is on.
        /// </summary>
        public void SetLowTonAward(int playerIndex,int roundCount,bool flag)
        {
            if(flag)
            {
                List<string> keys = _HyperBullGtl.GetCricketCountUpGBPlayer(mPlayerIndex).GetKeys(mRoundIndex);
                if(LowTon(keys)&&_Use_LowTon)
                {
                    AddAward(playerIndex, BaseAwardControllor.AwardType.LowTon);
                    Log.i("add Lowton");
                }
            }
        }
        #endregion
    }
}
