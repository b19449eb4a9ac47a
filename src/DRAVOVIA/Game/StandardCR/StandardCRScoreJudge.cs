/*
 * Judges cricket darts for the offline StandardCRGameController or, when GJ.OnlineGame is set, for
 * the CROnline_GameControllor. Both are fetched lazily from GJ.GameCtl. Each key goes through
 * GJ.GetDart, loses its first character and is mapped to a slot: 0–6 for 20 down to 15 and then
 * bull, and 7 for anything else. These slots index the controller's ClosedMark array, which
 * CloseCheck writes and the other checks read. Flags such as IsHitClosedArea, IsClosed, _ScoreFlag
 * and ChangeDownKey are raised on that controller. InitDic must run first, and CloseCheck and
 * JudgeOverKill store the counts that the two down-key methods read later.
 */
namespace DRAVOVIA.Game.StandardCR
{
	public class StandardCRScoreJudge : UnityEngine.MonoBehaviour
	{
		private System.Collections.Hashtable mCRKeyDic = new System.Collections.Hashtable();
		private int mPlayerCount = 1;
		private StandardCRGameController mStandardCRGtl;
		private DRAVOVIA.Online.Game.CR.CROnline_GameControllor mCROnlineGtl;
		private int closeArea;
		/// <summary>
		/// Marks left to count on the closing dart, written by CloseCheck and read by DownKeyCheck
		/// to choose an S or D key.
		/// </summary>
		private int closeDownCount;
		/// <summary>
		/// Written by JudgeOverKill only when its flag is set, so OverKillDownKeyCheck may see a
		/// value from an earlier dart.
		/// </summary>
		private int overKillDownCount;
		private StandardCRGameController _StandardCRGtl
		{
			get
			{
				if (mStandardCRGtl == null)
				{
					mStandardCRGtl = TeldaDor.GM.GJ.GameCtl.GetComponent<StandardCRGameController>();
				}
				return mStandardCRGtl;
			}
		}
		private DRAVOVIA.Online.Game.CR.CROnline_GameControllor CROnlineGtl
		{
			get
			{
				if (mCROnlineGtl == null)
				{
					mCROnlineGtl = TeldaDor.GM.GJ.GameCtl.GetComponent<DRAVOVIA.Online.Game.CR.CROnline_GameControllor>();
				}
				return mCROnlineGtl;
			}
		}
		/// <summary>
		/// Replaces the empty table with S and D entries for 15–20 and bull, and T entries for
		/// 15–20 only. It also sets mPlayerCount, which is forced to 2 in VS mode.
		/// </summary>
		public void InitDic()
		{
			mCRKeyDic = new System.Collections.Hashtable
			{
				{
					"S15",
					"3.0@"
				},
				{
					"D15",
					"4.2@"
				},
				{
					"T15",
					"3.1@"
				},
				{
					"S16",
					"11.0@"
				},
				{
					"D16",
					"11.6@"
				},
				{
					"T16",
					"11.3@"
				},
				{
					"S17",
					"10.1@"
				},
				{
					"D17",
					"8.3@"
				},
				{
					"T17",
					"10.0@"
				},
				{
					"S18",
					"1.2@"
				},
				{
					"D18",
					"1.6@"
				},
				{
					"T18",
					"1.4@"
				},
				{
					"S19",
					"6.1@"
				},
				{
					"D19",
					"8.5@"
				},
				{
					"T19",
					"6.0@"
				},
				{
					"S20",
					"3.3@"
				},
				{
					"D20",
					"3.6@"
				},
				{
					"T20",
					"3.4@"
				},
				{
					"S-BULL",
					"8.0@"
				},
				{
					"D-BULL",
					"4.0@"
				}
			};
			mPlayerCount = TeldaDor.GM.GJ.PlayerCount;
			if (TeldaDor.GM.GJ.IsVSMod)
			{
				mPlayerCount = 2;
			}
		}
		/// <summary>
		/// Returns 0–6 for an open target (20 → 0 … 15 → 5, bull → 6), 7 for any other area, and 8
		/// when the target's ClosedMark is 1 or more. Example: "T20" reduces to "20", which is slot
		/// 0, and becomes 8 if ClosedMark[0] is 1. With ResetHandicap set, 8 is never returned and
		/// no flag is raised.
		/// </summary>
		public int AreaCheck(string key, bool ResetHandicap = false)
		{
			var audioID = TeldaDor.GM.GJ.GetDart(key);
			// Dropping the first character makes "S20", "D20" and "T20" all reduce to "20".
			var areaNum = audioID.Remove(0, 1);
			var arrayNum = 8;
			switch (areaNum)
			{
			case "20":
				arrayNum = 0;
				break;
			case "19":
				arrayNum = 1;
				break;
			case "18":
				arrayNum = 2;
				break;
			case "17":
				arrayNum = 3;
				break;
			case "16":
				arrayNum = 4;
				break;
			case "15":
				arrayNum = 5;
				break;
			case "-BULL":
				arrayNum = 6;
				break;
			case "UT":
			default:
				arrayNum = 7;
				break;
			}
			if (!ResetHandicap && arrayNum < 7)
			{
				if (TeldaDor.GM.GJ.OnlineGame)
				{
					if (CROnlineGtl.ClosedMark[arrayNum] >= 1)
					{
						if (!CROnlineGtl.IsClosed)
						{
							CROnlineGtl.IsHitClosedArea = true;
						}
						arrayNum = 8;
					}
				}
				else if (_StandardCRGtl.ClosedMark[arrayNum] >= 1)
				{
					if (!_StandardCRGtl.IsClosed)
					{
						_StandardCRGtl.IsHitClosedArea = true;
					}
					arrayNum = 8;
				}
			}
			return arrayNum;
		}
		/// <summary>
		/// Returns "OverKill" while the active controller has IsOverKill set, and passes "MISS@"
		/// and "OUT@" through. It returns "MISS@" for an unmapped area and "Close" for a marked
		/// target once IsClosed is true. Otherwise it returns the key as given.
		/// </summary>
		public string SoundKeyCheck(string key)
		{
			if (TeldaDor.GM.GJ.OnlineGame)
			{
				if (CROnlineGtl.IsOverKill)
				{
					return "OverKill";
				}
			}
			else if (_StandardCRGtl.IsOverKill)
			{
				return "OverKill";
			}
			if (key == "MISS@" || key == "OUT@")
			{
				return key;
			}
			var audioID = TeldaDor.GM.GJ.GetDart(key);
			var areaNum = audioID.Remove(0, 1);
			var arrayNum = 8;
			switch (areaNum)
			{
			case "20":
				arrayNum = 0;
				break;
			case "19":
				arrayNum = 1;
				break;
			case "18":
				arrayNum = 2;
				break;
			case "17":
				arrayNum = 3;
				break;
			case "16":
				arrayNum = 4;
				break;
			case "15":
				arrayNum = 5;
				break;
			case "-BULL":
				arrayNum = 6;
				break;
			case "UT":
				arrayNum = 7;
				break;
			default:
				key = "MISS@";
				break;
			}
			if (key != "MISS@")
			{
				if (TeldaDor.GM.GJ.OnlineGame)
				{
					if (CROnlineGtl.ClosedMark[arrayNum] >= 1 && CROnlineGtl.IsClosed)
					{
						key = "Close";
					}
				}
				else if (_StandardCRGtl.ClosedMark[arrayNum] >= 1 && _StandardCRGtl.IsClosed)
				{
					key = "Close";
				}
			}
			return key;
		}
		/// <summary>
		/// Uses the same mapping without the OverKill case. A dart on a target with ClosedMark set
		/// becomes "MISS@" while IsHitClosedArea, a flag AreaCheck raises, is true.
		/// </summary>
		public string KeyCheck(string key)
		{
			if (key == "MISS@" || key == "OUT@")
			{
				return key;
			}
			var audioID = TeldaDor.GM.GJ.GetDart(key);
			var areaNum = audioID.Remove(0, 1);
			var arrayNum = 8;
			switch (areaNum)
			{
			case "20":
				arrayNum = 0;
				break;
			case "19":
				arrayNum = 1;
				break;
			case "18":
				arrayNum = 2;
				break;
			case "17":
				arrayNum = 3;
				break;
			case "16":
				arrayNum = 4;
				break;
			case "15":
				arrayNum = 5;
				break;
			case "-BULL":
				arrayNum = 6;
				break;
			case "UT":
				arrayNum = 7;
				break;
			default:
				key = "MISS@";
				break;
			}
			if (key != "MISS@")
			{
				if (TeldaDor.GM.GJ.OnlineGame)
				{
					if (CROnlineGtl.ClosedMark[arrayNum] >= 1 && CROnlineGtl.IsHitClosedArea)
					{
						key = "MISS@";
					}
				}
				else if (_StandardCRGtl.ClosedMark[arrayNum] >= 1 && _StandardCRGtl.IsHitClosedArea)
				{
					key = "MISS@";
				}
			}
			return key;
		}
		/// <summary>
		/// Builds "D"+area when closeDownCount is 2 and "S"+area when it is 1, then looks the
		/// result up. Example: "T20" with a count of 1 returns the entry for "S20". Any other count
		/// returns the key unchanged.
		/// </summary>
		public string DownKeyCheck(string key)
		{
			if (key == "MISS@")
			{
				return "MISS@";
			}
			var audioID = TeldaDor.GM.GJ.GetDart(key);
			var areaNum = audioID.Remove(0, 1);
			switch (closeDownCount)
			{
			case 2:
				areaNum = areaNum.Insert(0, "D");
				break;
			case 1:
				areaNum = areaNum.Insert(0, "S");
				break;
			default:
				return key;
			}
			return GetTargetKey(areaNum);
		}
		/// <summary>
		/// The Hashtable indexer gives null for an absent key, so ToString throws unless InitDic
		/// has filled the table.
		/// </summary>
		public string GetTargetKey(string area)
		{
			return mCRKeyDic[area].ToString();
		}
		/// <summary>
		/// Returns face value only: 15–20 as numbered, 25 for either bull ring, and 0 otherwise.
		/// </summary>
		public int ScoreCheck(string key)
		{
			var audioID = TeldaDor.GM.GJ.GetDart(key);
			var areaNum = audioID.Remove(0, 1);
			var arrayNum = 0;
			switch (areaNum)
			{
			case "15":
				arrayNum = 15;
				break;
			case "16":
				arrayNum = 16;
				break;
			case "17":
				arrayNum = 17;
				break;
			case "18":
				arrayNum = 18;
				break;
			case "19":
				arrayNum = 19;
				break;
			case "20":
				arrayNum = 20;
				break;
			case "-BULL":
				arrayNum = 25;
				break;
			default:
				arrayNum = 0;
				break;
			}
			return arrayNum;
		}
		/// <summary>
		/// Returns 3, 2 or 1 when the GetDart string contains T, D or S, tested in that order.
		/// Unless ResetHandicap is set, a non-target or closed target returns 0 and clears
		/// _ScoreFlag.
		/// </summary>
		public int HitCountCheck(string key, bool ResetHandicap = false)
		{
			var audioID = TeldaDor.GM.GJ.GetDart(key);
			var count = 0;
			// AreaCheck always receives false here, so its IsHitClosedArea side effect happens
			// even when ResetHandicap is set.
			var arrayNum = AreaCheck(key, false);
			if (!ResetHandicap)
			{
				if (TeldaDor.GM.GJ.OnlineGame)
				{
					if (arrayNum > 6 || CROnlineGtl.ClosedMark[arrayNum] >= 1)
					{
						Log.i("MISS or OUT");
						CROnlineGtl._ScoreFlag = false;
						return count;
					}
				}
				else if (arrayNum > 6 || _StandardCRGtl.ClosedMark[arrayNum] >= 1)
				{
					Log.i("MISS or OUT");
					_StandardCRGtl._ScoreFlag = false;
					return count;
				}
			}
			if (audioID.Contains("T"))
			{
				count = 3;
			}
			else if (audioID.Contains("D"))
			{
				count = 2;
			}
			else if (audioID.Contains("S"))
			{
				count = 1;
			}
			return count;
		}
		/// <summary>
		/// In solo play, returns hitCount untouched. Otherwise it sets ClosedMark for the slot to 1
		/// if every player reaches 3 marks there, and to 0 if not. On a close the count is cut by
		/// SetCloseDownCount. Outside reset play the result is kept in closeDownCount.
		/// </summary>
		public int CloseCheck(string key, int hitMarkCount, int hitCount, int beforeCount, bool ResetHandicap)
		{
			if (mPlayerCount == 1)
			{
				return hitCount;
			}
			var hitArea = AreaCheck(key, ResetHandicap);
			var closeFlag = CloseAreaCheck(hitArea, hitMarkCount);
			if (TeldaDor.GM.GJ.OnlineGame)
			{
				CROnlineGtl.ClosedMark[hitArea] = closeFlag;
			}
			else
			{
				_StandardCRGtl.ClosedMark[hitArea] = closeFlag;
			}
			if (!ResetHandicap)
			{
				if (closeFlag == 1)
				{
					hitCount = SetCloseDownCount(hitCount, beforeCount);
				}
				closeDownCount = hitCount;
			}
			return hitCount;
		}
		/// <summary>
		/// Counts players 1 to mPlayerCount with 3 or more marks on hitArea, judging the current
		/// player by hitMarkCount and the others by GetTargetMark. Example with two players:
		/// hitMarkCount 3 and an opponent at 3 returns 1, but an opponent at 2 returns 0.
		/// </summary>
		private int CloseAreaCheck(int hitArea, int hitMarkCount)
		{
			var count = 0;
			var playerIndex = TeldaDor.GM.GJ.CurrentPlayerIndex;
			if (TeldaDor.GM.GJ.IsVSMod)
			{
				playerIndex = _StandardCRGtl.ConvertPlayerIndex(TeldaDor.GM.GJ.CurrentPlayerIndex);
			}
			for (var i = 1; i <= mPlayerCount; i++)
			{
				StandardCRGBPlayer playerArray = null;
				if (TeldaDor.GM.GJ.OnlineGame)
				{
					playerArray = CROnlineGtl.GetCurrentPlayerCRGBPlayer(i);
				}
				else
				{
					playerArray = _StandardCRGtl.GetCRGBPlayer(i);
				}
				if (playerIndex == i)
				{
					if (hitMarkCount >= 3)
					{
						count++;
						continue;
					}
				}
				else if (playerArray.GetTargetMark(hitArea) >= 3)
				{
					count++;
					continue;
				}
			}
			if (count == mPlayerCount)
			{
				if (TeldaDor.GM.GJ.OnlineGame)
				{
					CROnlineGtl.IsClosed = true;
				}
				else
				{
					_StandardCRGtl.IsClosed = true;
				}
				closeArea = hitArea;
				return 1;
			}
			return 0;
		}
		public int GetCloseTargetArea()
		{
			return closeArea;
		}
		/// <summary>
		/// When the marks would pass 3, it raises ChangeDownKey and returns only the marks needed
		/// to reach 3. Example: a triple after 2 marks returns 1, and after 1 mark returns 2.
		/// Otherwise it returns hitCount.
		/// </summary>
		public int SetCloseDownCount(int hitCount, int beforeCount)
		{
			if (hitCount + beforeCount > 3)
			{
				if (TeldaDor.GM.GJ.OnlineGame)
				{
					if (beforeCount == 2)
					{
						CROnlineGtl.ChangeDownKey = true;
						return 1;
					}
					if (beforeCount == 1)
					{
						CROnlineGtl.ChangeDownKey = true;
						return 2;
					}
				}
				else
				{
					if (beforeCount == 2)
					{
						_StandardCRGtl.ChangeDownKey = true;
						return 1;
					}
					if (beforeCount == 1)
					{
						_StandardCRGtl.ChangeDownKey = true;
						return 2;
					}
				}
			}
			return hitCount;
		}
		/// <summary>
		/// Past 3 marks, the result equals the marks beyond 3, and otherwise it is 1, never 0.
		/// Example: a triple after 3 or more returns 3, after 2 returns 2, and after 1 returns 1.
		/// </summary>
		public int TimesCheck(int hitCount, int beforeCount)
		{
			if (hitCount == 3)
			{
				if (beforeCount >= 3)
				{
					return 3;
				}
				if (beforeCount == 2)
				{
					return 2;
				}
			}
			else if (hitCount == 2 && beforeCount >= 3)
			{
				return 2;
			}
			return 1;
		}
		public int IsHitCount(string key, bool ResetHandicap)
		{
			var count = HitCountCheck(key, ResetHandicap);
			return count;
		}
		/// <summary>
		/// Returns 0 while _ScoreFlag is false, and otherwise face value times TimesCheck. Example:
		/// "T20" after 2 marks gives 20 × 2 = 40.
		/// </summary>
		public int IsHitScore(string key, int beforeCount)
		{
			if (TeldaDor.GM.GJ.OnlineGame)
			{
				if (!CROnlineGtl._ScoreFlag)
				{
					return 0;
				}
			}
			else if (!_StandardCRGtl._ScoreFlag)
			{
				return 0;
			}
			var score = ScoreCheck(key);
			var count = HitCountCheck(key);
			var hitScore = score * TimesCheck(count, beforeCount);
			return hitScore;
		}
		public void AllMarkCheck(StandardCRGBPlayer mStandardArray)
		{
			if (TeldaDor.GM.GJ.OnlineGame)
			{
				if (mStandardArray.MarkCount == 7)
				{
					CROnlineGtl.IsEndFlag = true;
				}
				else if (mStandardArray.MarkCount == 6 && CROnlineGtl.IsMPR == 0)
				{
					CROnlineGtl.SetMPR = true;
				}
			}
			else if (mStandardArray.MarkCount == 7)
			{
				_StandardCRGtl.IsEndFlag = true;
			}
			else if (mStandardArray.MarkCount == 6 && _StandardCRGtl.IsMPR == 0)
			{
				_StandardCRGtl.SetMPR = true;
			}
		}
		/// <summary>
		/// Returns true in solo play or when the current player holds or shares the high score.
		/// Scores are read 0-based online, 1-based offline, and as players 1 and 2 in VS mode.
		/// tieCount grows for each equal neighbouring pair, so it equals mPlayerCount only when all
		/// scores match, which sets _TieScore and _Winner. Example: with 30 and 50, the result is
		/// true for player 2 and false for player 1.
		/// </summary>
		public bool GameEndJudge()
		{
			if (mPlayerCount == 1)
			{
				return true;
			}
			var scoreArray = new int[mPlayerCount];
			var tieCount = 1;
			var highScore = 0;
			if (TeldaDor.GM.GJ.OnlineGame)
			{
				highScore = CROnlineGtl.PlayerScore(0);
				for (var i = 0; i < mPlayerCount; i++)
				{
					scoreArray[i] = CROnlineGtl.PlayerScore(i);
					if (i <= 0)
					{
						continue;
					}
					if (scoreArray[i] == scoreArray[i - 1])
					{
						tieCount++;
					}
					if (highScore > scoreArray[i])
					{
						continue;
					}
					highScore = scoreArray[i];
				}
			}
			else if (TeldaDor.GM.GJ.IsVSMod)
			{
				var redScore = _StandardCRGtl.PlayerScore(1);
				var yellowScore = _StandardCRGtl.PlayerScore(2);
				if (redScore == yellowScore)
				{
					tieCount = 2;
					highScore = redScore;
				}
				else if (redScore >= yellowScore)
				{
					highScore = redScore;
				}
				else
				{
					highScore = yellowScore;
				}
				scoreArray[0] = redScore;
				scoreArray[1] = yellowScore;
			}
			else
			{
				highScore = _StandardCRGtl.PlayerScore(1);
				for (var i = 1; i <= mPlayerCount; i++)
				{
					scoreArray[i - 1] = _StandardCRGtl.PlayerScore(i);
					if (i <= 1)
					{
						continue;
					}
					if (scoreArray[i - 1] == scoreArray[i - 2])
					{
						tieCount++;
					}
					if (highScore > scoreArray[i - 1])
					{
						continue;
					}
					highScore = scoreArray[i - 1];
				}
			}
			if (tieCount == mPlayerCount)
			{
				if (TeldaDor.GM.GJ.OnlineGame)
				{
					CROnlineGtl._TieScore = true;
					CROnlineGtl._Winner = TeldaDor.GM.GJ.CurrentPlayerIndex - 1;
					return true;
				}
				_StandardCRGtl._TieScore = true;
				_StandardCRGtl._Winner = TeldaDor.GM.GJ.CurrentPlayerIndex;
				return true;
			}
			// Converts the 1-based current player into a scoreArray position.
			var currentIndex = TeldaDor.GM.GJ.CurrentPlayerIndex - 1;
			if (TeldaDor.GM.GJ.IsVSMod)
			{
				currentIndex = _StandardCRGtl.ConvertPlayerIndex(currentIndex + 1);
				currentIndex--;
			}
			if (highScore == scoreArray[currentIndex])
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Only a set flag replaces markCount and updates overKillDownCount.
		/// </summary>
		public int JudgeOverKill(bool flag, int markCount, int beforeCount)
		{
			if (flag)
			{
				var temp = OverKillDownCount(markCount, beforeCount);
				overKillDownCount = temp;
				markCount = temp;
			}
			return markCount;
		}
		public string OverKillDownKeyCheck(string key)
		{
			if (key == "MISS@")
			{
				return "MISS@";
			}
			var audioID = TeldaDor.GM.GJ.GetDart(key);
			var areaNum = audioID.Remove(0, 1);
			switch (overKillDownCount)
			{
			case 2:
				areaNum = areaNum.Insert(0, "D");
				break;
			case 1:
				areaNum = areaNum.Insert(0, "S");
				break;
			default:
				return key;
			}
			return GetTargetKey(areaNum);
		}
		/// <summary>
		/// Returns 0 if the player already had 3 marks. If the dart reaches 4 or more in total, it
		/// raises ChangeDownKey and returns the marks needed for 3. Example: a double after 2 marks
		/// returns 1. Otherwise it returns hitCount.
		/// </summary>
		public int OverKillDownCount(int hitCount, int beforeCount)
		{
			if (beforeCount >= 3)
			{
				return 0;
			}
			if (TeldaDor.GM.GJ.OnlineGame)
			{
				if (hitCount + beforeCount >= 4)
				{
					if (beforeCount == 2)
					{
						CROnlineGtl.ChangeDownKey = true;
						return 1;
					}
					if (beforeCount == 1)
					{
						CROnlineGtl.ChangeDownKey = true;
						return 2;
					}
				}
			}
			else if (hitCount + beforeCount >= 4)
			{
				if (beforeCount == 2)
				{
					_StandardCRGtl.ChangeDownKey = true;
					return 1;
				}
				if (beforeCount == 1)
				{
					_StandardCRGtl.ChangeDownKey = true;
					return 2;
				}
			}
			return hitCount;
		}
	}
}
