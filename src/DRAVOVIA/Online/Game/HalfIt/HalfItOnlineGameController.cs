/*
 * Keeps the score state for an online Half-It game over nine rounds. Each round has a target: 15,
 * 16, any double, 17, 18, any triple, 19, 20 and bull. Every hit is judged against that target,
 * stored per player in halfItGBplayer and added to the running total. A round that scores nothing
 * halves the player's total, rounding up, and this is recorded in SkullRecord. Hits arrive through
 * OnBoardHitByOnline, or through the sync callback, which replays all stored keys. Turn changes
 * fill in skipped throws and awards, and game over computes marks per round, ranks, the winner and
 * loser, and the local player's result entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game;

namespace DRAVOVIA.Online.Game.HalfIt
{
	public class HalfItOnlineGameController : Online_GameControllor
	{
		
		public bool ChangeKey
		{
			get;
			set;
		}
		public bool ChangeDownKey
		{
			get;
			set;
		}
		
		private int mPlayerIndex;
		private int mRoundIndex;
		public int mThrowCount;
		
		public HalfItGBPlayer[] halfItGBplayer;
		/// <summary>
		/// Darts counted per player, including throws skipped when a turn ends early; indexed by
		/// player index - 1.
		/// </summary>
		int[] mPlayerThrowCount;
		public bool skullFlag;
		/// <summary>
		/// One bool per player per round (index round - 1), true when that round triggered the
		/// halving.
		/// </summary>
		private List<bool[]> SkullRecord = new List<bool[]>();
		
		public bool IsHitMissArea
		{
			get;
			set;	
		}
		
		/// <summary>
		/// Sets nine rounds and the score type, and builds player state before the base start runs.
		/// </summary>
		protected override void Start()
		{
			GM.GJ.MaxRound = 9;
			mScoreType = "203";
			Init();
			base.Start();
		}
		
		protected override void OnGameStart()
		{
			base.OnGameStart();
			//レコード用初期化
			SkullRecord.Clear();
			for(int i = 0; i < GM.GJ.PlayerCount; i++)
			{
				bool[] array= new bool[GM.GJ.MaxRound];
				SkullRecord.Add(array);
			}
			Init();
		}
		
		protected override void OnGameRestart()
		{
			base.OnGameRestart();
			//レコード用初期化
			SkullRecord.Clear();
			for(int i = 0; i < GM.GJ.PlayerCount; i++)
			{
				bool[] array= new bool[GM.GJ.MaxRound];
				SkullRecord.Add(array);
			}
			Init();
			
		}
		
		void Init()
		{
			mPlayerThrowCount = new int[GM.GJ.PlayerCount];
			mThrowCount = 0;
			mPlayerIndex = 1;
			mRoundIndex = 1;
			
			InitScore();
		}

		/// <summary>
		/// Replaces all per-player data with fresh objects, one per player, so earlier keys and
		/// scores are dropped.
		/// </summary>
		public void InitScore()
		{
			halfItGBplayer = new HalfItGBPlayer[GM.GJ.PlayerCount];
			for(int i = 0; i < halfItGBplayer.Length; i++)
			{
				halfItGBplayer[i] = new HalfItGBPlayer();
			}
		}
		public HalfItGBPlayer GetCurrentPlayerHalfItGBPlayer(int index)
		{
			return halfItGBplayer[index - 1];
		}

		
		protected override void OnBoardHitByOnline(int round, int gThrow, string key)
		{
			base.OnBoardHitByOnline(round, gThrow, key);
			HitDartsBoard(GM.GJ.CurrentPlayerIndex,round, gThrow, key);
		}
		
		/// <summary>
		/// On the first throw of any round after the first, the total before the round is saved so
		/// an undo can restore it. The key is judged against the round target before it is stored,
		/// and the score comes from the stored judged key.
		/// </summary>
		private void HitDartsBoard(int player, int round, int gThrow, string key)
		{
			mThrowCount = gThrow;
			if(mThrowCount == 1 && round != 1)
			{
				halfItGBplayer[player - 1].AddReverseScoreList(round, halfItGBplayer[player-1].Score);
			}
			
			// Counts against the tracked current turn player, not the player argument.
			mPlayerThrowCount[mPlayerIndex - 1]++;
			
			Log.i("Key:" + key);
			SetHitArea(player, round, gThrow,HalfItJudge(key, round));	
			int score = GM.GJ.GetScore(halfItGBplayer[player-1].GetKey(round,gThrow));
			Log.i("GetScore:" + score);
			Log.i("RoundScore:" + halfItGBplayer[player - 1].GetRoundMark(round));
			
			SetPlayerScore(player, round, score,halfItGBplayer[player-1].Score,halfItGBplayer[player-1].GetKey(round,gThrow));
		}
		
		/// <summary>
		/// Rebuilds all scores from the synced keys: every throw of rounds 1 to CurrentRound is
		/// replayed for each player. The halving check runs only for finished turns, meaning rounds
		/// before the current one, or the current round for players whose index is below the
		/// current player's.
		/// </summary>
		void OnSyncOnlineDataCompleted_Callback(JsonData data)
		{
			InitScore();
			foreach(GBPlayer player in GM.GJ.PlayersList)
			{
				for (int i = 0; i < GM.GJ.CurrentRound; i++)
				{
					for (int j = 0; j < GM.GJ.MaxThrow; j++)
					{
						HitDartsBoard(GM.GJ.GetPlayerIndex(player), i + 1, j + 1, player.AllKeys[i][j]);
					}
					if (i + 1 < GM.GJ.CurrentRound || GM.GJ.GetPlayerIndex(player) < GM.GJ.CurrentPlayerIndex)
					{
						SkullCalca(GM.GJ.GetPlayerIndex(player), i + 1);
					}
				}
			}
		}
		
		protected override void OnTurnFinish()
		{
			base.OnTurnFinish();
			SkullCalca(mPlayerIndex,mRoundIndex);
		}
		
		/// <summary>
		/// Unless the change comes from an undo, a turn ending early (e.g. after 1 dart, skipCount
		/// = 2) counts its missing darts. It then sets the low ton award from CheckAward, stores
		/// the undo score and runs the halving check. After that the trackers move to the new
		/// player and round.
		/// </summary>
		protected override void OnPlayerChange()
		{
			base.OnPlayerChange();
			if(!GM.GJ.ClickReverse)
			{
				if(mThrowCount < 3)
				{
					int skipCount = 3;
					skipCount -= mThrowCount;
					Log.i("skipCount:" + skipCount);
					
					mPlayerThrowCount[mPlayerIndex - 1] += skipCount;
					GM.GJ.GameCtl.GUI.GetComponent<HalfItOnlineGUIController>().SetLowTonAward(mPlayerIndex, mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
					Log.i("mRoundIndex:"+mRoundIndex+ "halfItGBplayer[mPlayerIndex - 1].Score:" + halfItGBplayer[mPlayerIndex - 1].Score);
					halfItGBplayer[mPlayerIndex - 1].AddReverseScoreList(mRoundIndex, halfItGBplayer[mPlayerIndex - 1].Score);
					SkullCalca(mPlayerIndex, mRoundIndex);
				}
				mThrowCount = 0;
			}

			mPlayerIndex = GM.GJ.CurrentPlayerIndex;
			mRoundIndex = GM.GJ.CurrentRound;
			halfItGBplayer[GM.GJ.CurrentPlayerIndex - 1].SetTargetMark(mRoundIndex);
		}
		
		/// <summary>
		/// Clears the current round's keys, takes back the darts thrown this turn (never below
		/// zero), and unmarks the round's halving.
		/// </summary>
		protected override void OnRoundReverse(List<string> keys)
		{
			base.OnRoundReverse(keys);
			ResetRound(GM.GJ.CurrentPlayerIndex);
			mPlayerThrowCount[mPlayerIndex - 1] -= mThrowCount;
			if(mPlayerThrowCount[mPlayerIndex - 1] < 0)
			{
				mPlayerThrowCount[mPlayerIndex - 1] = 0;
			}
			SkullRecord[GM.GJ.CurrentPlayerIndex-1][GM.GJ.CurrentRound-1] = false;
		}
		
		public void ResetRound(int index)
		{
			Log.i("index:"+index+"round"+GM.GJ.CurrentRound);
			halfItGBplayer[index - 1].ResetRound(GM.GJ.CurrentRound);
		}
		
		/// <summary>
		/// True when the player's score for that round is 101 or more.
		/// </summary>
		public bool CheckAward(int playerCount, int roundCount)
		{
			if(halfItGBplayer[playerCount - 1].GetRoundScore(roundCount) >= 101)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Marks per round: each player's total marks divided by 9 rounds, e.g. 18 marks gives 2.0.
		/// </summary>
		public void SetMPR()
		{
			for(int i = 0; i < GM.GJ.PlayerCount; ++i)
			{
				int mark = 0;
				mark = halfItGBplayer[i].GetAllMark();
				halfItGBplayer[i].MPRPersent = mark / 9f;
			}
		}

		/// <summary>
		/// Ranks the players, then records the current player as winner when ranked 1, with the
		/// player at NextPlayerIndex as loser, and the reverse otherwise.
		/// </summary>
		void CheckWinner()
		{
			CalculateRank();
			if(GM.GJ.CurrentPlayer.GBResult.Rank == 1)
			{
				GM.NM.OnlineNet.Winner = GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId.ToString();
				GM.NM.OnlineNet.Loser = GM.GJ.GetPlayer(GM.GJ.NextPlayerIndex).PlayerEntiy.dranetecId.ToString();
			}
			else
			{
				GM.NM.OnlineNet.Winner = GM.GJ.GetPlayer(GM.GJ.NextPlayerIndex).PlayerEntiy.dranetecId.ToString();
				GM.NM.OnlineNet.Loser = GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId.ToString();
			}
		}

		/// <summary>
		/// Every player starts at rank 1, and each player with a strictly higher score adds 1.
		/// Scores 40 and 60 give ranks 2 and 1, and equal scores share rank 1. A lone player gets
		/// rank 0.
		/// </summary>
		public void CalculateRank()
		{
			for(int i = 0; i < GM.GJ.PlayerCount; i++)
			{
				GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
			}
			
			if(GM.GJ.PlayerCount == 1)
			{
				GM.GJ.GetPlayer(1).GBResult.Rank = 0;
				return;
			}
			
			for(int i = 0; i < GM.GJ.PlayerCount; i++)
			{
				for(int j = 0; j < GM.GJ.PlayerCount; j++)
				{
					GBPlayer player = GM.GJ.GetPlayer(j+1);
					if(halfItGBplayer[i].Score > halfItGBplayer[j].Score)
					{
						player.GBResult.Rank++;
					}
				}
			}
			
			for(int i = 0; i < GM.GJ.PlayerCount; i++)
			{
				Log.i(GM.GJ.GetPlayer(i+1).GBResult.Rank);
				Log.i("halfItGBplayer [i].Score:" + halfItGBplayer [i].Score);
			}
		}
		
		/// <summary>
		/// Runs the halving check when the last turn ended with fewer than three darts, then
		/// computes MPR and the winner before building results.
		/// </summary>
		protected override void OnGameOver()
		{
			base.OnGameOver();
			
			if(mThrowCount < 3) {SkullCalca (mPlayerIndex, mRoundIndex);}
			SetMPR();
			CheckWinner();
			
			GM.NM.OnlineNet.FinishOlineGame("0","0");
			mGameCode = 6;
			for (int i = 1; i <= GM.GJ.PlayerCount; i++)
			{
				GBPlayer player = GM.GJ.GetPlayer(i);
				// Only the player matching the local DranetecId gets a result entity.
				if (GM.DBM.DranetecId.Equals(player.PlayerEntiy.dranetecId))
				{
					string awards = string.Empty;
					foreach(var data in GUI.Award.GetAllAwardCounts(i))
					{
						string award = data.Key.ToString() + "," + data.Value.ToString() + ";";
						awards += award;
						
						Log.i("award id " + data.Key);
						Log.i("award count " + data.Value);
						Log.i("awards.Length:" + awards.Length);
					}
					// Awards are joined as "id,count;id,count;", and the trailing ';' is removed.
					if(awards != string.Empty)
					{
						awards = awards.Remove(awards.Length - 1,1);
					}
					Log.i(i + "Playerscore" + GetPlayerScore(i));
					// No result is prepared in fake-test mode or when the player id is empty.
					if(_FakeTest || player.PlayerEntiy.dranetecId == string.Empty)
					{
						continue;
					}
					// The score is passed in fixed-point ("F") format.
					GBEntities.GBResultEntity result = new GBEntities.GBResultEntity(0, player.PlayerEntiy.dranetecId, mGameCode, GM.GJ.PlayerCount, mScoreType, GetPlayerScore(i).ToString("F"), string.Empty, awards, "0", "0", "0", string.Empty, 0, 100);
					
					GM.GJ.GetPlayer(i).PrepareRusult(result);
					GM.NM.GameNet.PrepareResult(player);
				}
			}
		}
		
		public void SetHitArea(int round,int throwCount, string key)
		{
			SetHitArea(GM.GJ.CurrentPlayerIndex, round, throwCount, key);
		}
		
		/// <summary>
		/// Stores the key, then records its multiplier for the mark count: 3 for a triple, 2 for a
		/// double, 1 for a single, 0 otherwise. "OUT" is excluded from the triple test because it
		/// contains a "T".
		/// </summary>
		private void SetHitArea(int player, int round, int throwCount, string key)
		{
			halfItGBplayer[player-1].AddKeyList(round,throwCount,key);
			Log.i(round + "round " + throwCount + "s " + key + " key");
			
			string dart = GM.GJ.GetDart(key);
			int multiplier = 0;
			if(dart.Contains("T") && !dart.Equals("OUT")) { multiplier = 3; }
			else if(dart.Contains("D")) { multiplier = 2; }
			else if(dart.Contains("S")) { multiplier = 1; }
			halfItGBplayer[player-1].AddMarkCountList(round, multiplier);
		}
		
		public string GetHitArea_HalfIt(int round,int throwCount)
		{
			return halfItGBplayer[GM.GJ.CurrentPlayerIndex-1].GetKey(round,throwCount);
		}
		
		public void SetPlayerScore(int score,int tCurrentScore,string key)
		{
			SetPlayerScore(GM.GJ.CurrentPlayerIndex, GM.GJ.CurrentRound, score, tCurrentScore, key);
		}
		
		/// <summary>
		/// A single bull is forced to 25 points. The score is added to the given running total,
		/// which becomes the player's new total.
		/// </summary>
		private void SetPlayerScore(int player, int round, int score,int tCurrentScore,string key)
		{
			if(GM.GJ.GetAreaName(key) == DartsAreaNames.Single_Bull) { score = 25;} 
			
			tCurrentScore += score;
			
			halfItGBplayer[player-1].Score = tCurrentScore;

			halfItGBplayer[player-1].AddScoreList(round,key);
			
		}
		
		public int GetPlayerScore(int index)
		{
			return halfItGBplayer[index-1].Score;
		}
		public HalfItGBPlayer GetHalfItGBPlayer(int index)
		{
			return halfItGBplayer[index-1];
		}
		/// <summary>
		/// "OUT@" passes through unchanged. Any hit that does not match the round's target, checked
		/// by substring on the dart name, becomes "MISS@". For example, in round 3 a dart name
		/// without "D" is a miss.
		/// </summary>
		public string HalfItJudge(string hitName,int round)
		{
			//MissArea
			if(hitName == "OUT@"){return "OUT@";}
			
			Log.i ("hitarea:" + hitName + " round:" + round);
			
			string dart = GM.GJ.GetDart(hitName);
			//Miss判定
			if(round.Equals(1) && !dart.Contains("15")) {return "MISS@";}
			if(round.Equals(2) && !dart.Contains("16")) {return "MISS@";}
			if(round.Equals(3) && !dart.Contains("D"))  {return "MISS@";}
			if(round.Equals(4) && !dart.Contains("17")) {return "MISS@";}
			if(round.Equals(5) && !dart.Contains("18")) {return "MISS@";}
			if(round.Equals(6) && !dart.Contains("T"))  {return "MISS@";}
			if(round.Equals(7) && !dart.Contains("19")) {return "MISS@";}
			if(round.Equals(8) && !dart.Contains("20")) {return "MISS@";}
			if(round.Equals(9) && !dart.Contains("BULL")) {return "MISS@";}

			return hitName;
		}
		
		/// <summary>
		/// When the round scored 0, the total is halved and rounded up, e.g. 45 becomes ceil(22.5)
		/// = 23. The round's flag in SkullRecord is set or cleared either way.
		/// </summary>
		public void SkullCalca(int index, int round)
		{
			int score = GetPlayerScore(index);
			skullFlag = false;
			if(halfItGBplayer[index - 1].GetRoundScore(round) == 0)
			{
				skullFlag = true;
				
				var value = GetPlayerScore(index) / 2.0;
				Log.i("切り上げ前：" + value);
				score = (int)Math.Ceiling(value);
				Log.i("切り上げ後：" + score);
				if(score == 1) {score = 1;}
				halfItGBplayer[index-1].Score = score;
			}
			SkullRecord[index-1][round - 1] = skullFlag;
		}
		
		public bool GetSkullRecord(int index, int round)
		{
			return SkullRecord[index - 1][round];
		}
	}
}
