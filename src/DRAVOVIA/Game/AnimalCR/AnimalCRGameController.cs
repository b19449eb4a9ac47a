/*
 * Runs a two-seat darts match in which one seat is driven by _AnimalAI and the other is the player
 * held in mGBPlayer, built on BaseGameControllor's hooks. Start reads the round setting and
 * registers callbacks. OnGameStart and OnGameRestart rebuild the per-seat results in
 * standardCRResultArray, work out which seat the animal holds, and start its turn if it goes
 * first. Each hit goes through OnBoardHit, which records marks, applies close and overkill rules
 * through CRSJ, and refreshes live stats. OnPlayerChange closes the outgoing turn and toggles
 * mAnimalTurn, and the AnimalThrow coroutine replays the animal's throws with fixed delays.
 * OnGameOver derives the final stats and ranks, then uploads the results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeldaDor;
using DRAVOVIA.Game.UI.AnimalCR;
using static GBEntities;
using System;

namespace DRAVOVIA.Game.AnimalCR
{
	public class AnimalCRGameController : BaseGameControllor
	{
		public AnimalCRGameController() {

		}
		/// <summary>
		/// Supplies the animal's reaction states, predicted targets and actual throw keys.
		/// </summary>
		public AnimalCRAI _AnimalAI;
		/// <summary>
		/// Gate read by AnimalTurnStart: the animal throws only while this is true. It is flipped
		/// in OnPlayerChange and forced on by InitScore or OnRoundReverse when the animal's seat is
		/// current.
		/// </summary>
		private bool mAnimalTurn = false;
		/// <summary>
		/// Handle to the running AnimalThrow coroutine, kept so a new animal turn can stop the
		/// previous one before starting.
		/// </summary>
		private IEnumerator mStartAnimalTurn = null;
		public int _AnimalID = 0;
		public int _AnimalState = 0; //0 start 1 win 2 milestone 3 loss 4 lose	
		/// <summary>
		/// 0-based slot of the player seat in standardCRResultArray, set by InitScore.
		/// </summary>
		private int mGBPlayerNumber;
		/// <summary>
		/// 0-based slot of the animal seat in standardCRResultArray, set by InitScore.
		/// </summary>
		private int mAnimalPlayerNumber;
		private GBPlayer mGBPlayer;
		private GBPlayer mAnimalPlayer;
		public bool _IsAward = false;
		public bool _AnimalResult { get { return mAnimalResult; } }
		/// <summary>
		/// Written only by SetRank: true when the animal's seat ends with rank 1.
		/// </summary>
		private bool mAnimalResult = false;

		protected override void Start()
		{

			if (_FakeTest) {
				TeldaDor.GM.GJ.AddConfigur ("RoundCount", _Fake_RoundCount, false);
			}
			// True only when the configured game_mode string equals game_mode_medley exactly.
			MedleyMode = GM.GJ.GetConfigur<string> ("game_mode").Equals("game_mode_medley");
			_AnimalID = GM.GJ.GetConfigur<int>("animal_id");
			mRound = GM.GJ.GetConfigur<int>("RoundCount");
			// Only 7, 10, 15, 20 and 99 are recognised; 99 maps to 1000 rounds, and any other
			// value leaves MaxRound unchanged.
			switch (mRound) {
			case 7:
				GM.GJ.MaxRound = 7;
				break;
			case 10:
				GM.GJ.MaxRound = 10;
				break;
			case 15:
				GM.GJ.MaxRound = 15;
				break;
			case 20:
				GM.GJ.MaxRound = 20;
				break;
			case 99:
				GM.GJ.MaxRound = 1000;
				break;
			}
			GM.GJ.OnPlayerChange += OnPlayerChange;
			// Only the callback is registered here; the request itself is sent by GetDranetecId
			// once the seats are known.
			GM.NM.PlayerNet.Reg_GetPlayerRating (OnGetUserRateCallback, false);
			base.Start();
		}

		/// <summary>
		/// Reads mGBPlayer, so it must run after InitScore has assigned the seats.
		/// </summary>
		private void GetDranetecId(){
			// Without a dranetecId the rating request is skipped, so the rating callback never fills
			// the stats.
			if (mGBPlayer.PlayerEntiy.dranetecId == string.Empty) {
				return;
			} else {
				GM.NM.PlayerNet.GetPlayerRating (mGBPlayer.PlayerEntiy.dranetecId, 102);
			}
		}
			
		/// <summary>
		/// Puts the fetched rate on the player's side of the stats panel and the animal's
		/// AnimalStats on the other. Column 0 is seat 1, so if the animal holds seat 1 the two
		/// values swap columns.
		/// </summary>
		private void OnGetUserRateCallback(LitJson.JsonData data){
			LitJson.JsonData statsScore = data ["statsScore"];
			string winningRate;
			winningRate = statsScore ["formatScore1"].ToString ();
			if (!GM.GJ.GetPlayer (1).PlayerEntiy.dranetecId.Equals(mAnimalPlayer.PlayerEntiy.dranetecId)) {
				GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ()._RealTimeStats.Set80Persentstats (0, winningRate);
				GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ()._RealTimeStats.Set80Persentstats (1, _AnimalAI.AnimalStats.ToString());
			} else {
				GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ()._RealTimeStats.Set80Persentstats (0, _AnimalAI.AnimalStats.ToString());
				GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ()._RealTimeStats.Set80Persentstats (1, winningRate);
			}
		}

		/// <summary>
		/// Order matters: InitScore assigns the seats that GetDranetecId and AnimalTurnStart rely
		/// on, and AnimalTurnStart throws only if InitScore found the animal in seat 1.
		/// </summary>
		protected override void OnGameStart ()
		{			
			base.OnGameStart ();
			InitScore ();
			GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ()._RealTimeStats.InitValue ();
			GetDranetecId ();
			AnimalTurnStart ();
		}

		/// <summary>
		/// Same sequence as a fresh start, so a restart also rebuilds every per-seat array and
		/// restarts the animal turn.
		/// </summary>
		protected override void OnGameRestart ()
		{			
			base.OnGameRestart ();
			InitScore ();
			GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ()._RealTimeStats.InitValue ();
			GetDranetecId ();
			AnimalTurnStart ();
		}

		/// <summary>
		/// Rebuilds the per-match state. The result, throw-count and live-stat arrays are sized by
		/// PlayerCount and indexed by 0-based seat.
		/// </summary>
		private void InitScore ()
		{
			ClosedMark = new int[7];
			IsClosed = false;
			IsHitClosedArea = false;
			IsOverKill = false;
			IsEndFlag = false;
			CRSJ.InitDic ();
			ChangeDownKey = false;
			IsMPR = 0;
			_TieScore = false;
			IsHitMissArea = false;

			mRoundIndex = 1;
			mPlayerIndex = 1;
			standardCRResultArray = new StandardCRGBPlayer[GM.GJ.PlayerCount];
			mPlayerThrowCount = new int[GM.GJ.PlayerCount];
			mRealtimestats = new float[GM.GJ.PlayerCount];

			// Each seat needs its own result object; the array starts with null entries.
			for (int i = 0; i < standardCRResultArray.Length; i++) {
				standardCRResultArray [i] = new StandardCRGBPlayer ();
			}
			Log.w ("player1:" + GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId);
			Log.w ("animalID:" + _AnimalID);
			// The animal's seat is found by comparing player 1's dranetecId with the animal id. The
			// mGB/mAnimal player numbers are 0-based slots into standardCRResultArray, and every
			// later per-side lookup depends on them.
			if (GM.GJ.GetPlayer (1).PlayerEntiy.dranetecId != _AnimalID.ToString ()) {
				mAnimalTurn = false;
				mGBPlayer = GM.GJ.GetPlayer (1);
				mAnimalPlayer = GM.GJ.GetPlayer (2);
				mGBPlayerNumber = 0;
				mAnimalPlayerNumber = 1;
				// When the player seat goes first, the virtual board is removed; AnimalTurnStart
				// shows it again on the animal's turn.
				GM.GJ.GameCtl.GUI.GetComponentInChildren<AnimalCRGUIController> ().DeleteVirtualBoard ();
			} else {
				// The animal holds seat 1, so its turn must start right away from OnGameStart.
				mAnimalTurn = true;
				mAnimalPlayer = GM.GJ.GetPlayer (1);
				mGBPlayer = GM.GJ.GetPlayer (2);
				mAnimalPlayerNumber = 0;
				mGBPlayerNumber = 1;
			}
			foreach (var player in GM.GJ.PlayersList) {
				Log.i (player.PlayerEntiy.dranetecId);
				Log.i ("CR wincount;"+player.WinCount);
			}
			_AnimalAI.InitAnimalData ();
			AnimalSSPJController.instance.CreateAnimalSSObject (_AnimalID);
			GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ().PlayAnimalAnimation (0);
		}

		/// <summary>
		/// Resets the per-throw flags at the start of every hit. _ScoreFlag starts true and
		/// OnBoardHit clears it when fewer than four marks remain on the hit area.
		/// </summary>
		private void InitFlags ()
		{
			IsClosed = false;
			_ScoreFlag = true;
			IsOverKill = false;
			IsHitClosedArea = false;
			ChangeKey = false;
			ChangeDownKey = false;
			IsHitMissArea = false;
		}
			
		/// <summary>
		/// The steps must run in this order. CheckNotReverseClose locks earlier closes on a first
		/// throw. SetRemainCount fills beforeCount and the overkill and miss flags that KeyCheck,
		/// AddRoundMark and SetRemainScore then read. The rewritten mRemainKey, not the raw key, is
		/// what the base class receives.
		/// </summary>
		protected override void OnBoardHit (int round, int gThrow, string key)
		{
			InitFlags ();
			CheckNotReverseClose (gThrow);
			ThrowCount = gThrow;
			// Per-seat throw total; RealTimeStats divides marks by it.
			mPlayerThrowCount [GM.GJ.CurrentPlayerIndex - 1]++;
			mRemainCount = SetRemainCount (GM.GJ.CurrentPlayerIndex, key, round);
			MarkRecode (GM.GJ.CurrentPlayerIndex);
			if (mRemainCount < 4) _ScoreFlag = false;
			// KeyCheck can rewrite the key to MISS@, which then flows into the sound key, the
			// recorded key and the score.
			key = KeyCheck (key, mRemainCount);
			mSoundRemainKey = SetSoundKeyCheck (key);
			mRemainKey = SetKeyCheck (key);
			AddRoundMark (GM.GJ.CurrentPlayerIndex, round, gThrow, mRemainKey);
			mRemainScore = SetRemainScore (GM.GJ.CurrentPlayerIndex, mRemainKey);
			OverKillCheck ();
			CRSJ.AllMarkCheck (standardCRResultArray [GM.GJ.CurrentPlayerIndex - 1]);
			base.OnBoardHit (round, gThrow, mRemainKey);
			RealTimeStats(GM.GJ.CurrentPlayerIndex - 1);
		}

		/// <summary>
		/// MPR80Persent does nothing here unless SetMPR has been set and IsMPR is still 0.
		/// </summary>
		protected override void OnTurnFinish ()
		{
			base.OnTurnFinish ();
			MPR80Persent ();
		}

		/// <summary>
		/// mPlayerIndex and mRoundIndex still name the outgoing seat and round on entry. That turn
		/// is finished and missing throws are filled before the indices move to the incoming seat.
		/// After a reverse, mAnimalTurn is always cleared here, and OnRoundReverse may set it
		/// again.
		/// </summary>
		private void OnPlayerChange ()
		{
			if (!GM.GJ.ClickReverse) {
				if (ThrowCount < 3) {
					int diff = 3;
					diff -= ThrowCount;
					// Pads a short turn to three throws for the stats, e.g. ThrowCount 1 adds 2 to
					// the outgoing seat's total.
					mPlayerThrowCount [mPlayerIndex - 1] += diff;
				}
				ThrowCount = 0;
			} else {
				ThrowCount = 3;
			}
			RealTimeStats (mPlayerIndex - 1);
			AddMissMark (mPlayerIndex, mRoundIndex);
			mRoundIndex = GM.GJ.CurrentRound;
			mPlayerIndex = GM.GJ.CurrentPlayerIndex;
			SetTargetMark (mPlayerIndex, mRoundIndex);
			MPR80Persent ();
			RealTimeStats (mPlayerIndex - 1);
			standardCRResultArray [GM.GJ.CurrentPlayerIndex - 1].Round = GM.GJ.CurrentRound;
			// Within this class, only OnGameOver sets SetMPR to true, and it is cleared on every
			// player change.
			SetMPR = false;
			if (!mAnimalTurn && !GM.GJ.ClickReverse) {

				mAnimalTurn = true;
			} else {
				mAnimalTurn = false;
			}
			AnimalTurnStart ();
		}

		/// <summary>
		/// The keys argument is ignored; the current seat's recorded keys for the current round are
		/// passed to the base instead.
		/// </summary>
		protected override void OnRoundReverse (List<string> keys)
		{
			base.OnRoundReverse (standardCRResultArray [GM.GJ.CurrentPlayerIndex - 1].GetKeys (GM.GJ.CurrentRound));
			ResetRound (GM.GJ.CurrentPlayerIndex);
			OverKillCheck ();
			// Removes the undone throws from the seat total and clamps at 0, e.g. a total of 5
			// with ThrowCount 2 becomes 3.
			mPlayerThrowCount [GM.GJ.CurrentPlayerIndex - 1] -= mThrowCount;
			if (mPlayerThrowCount [GM.GJ.CurrentPlayerIndex - 1] < 0) {
				mPlayerThrowCount [GM.GJ.CurrentPlayerIndex - 1] = 0;
			}
			RealTimeStats (GM.GJ.CurrentPlayerIndex - 1);
			GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ()._RealTimeStats.NotActive80Persent (IsMPR);
			// ClosedMark entries at 1 are reset to 0 and their lines hidden. Entries at 2, which
			// CheckNotReverseClose has locked, survive the reverse.
			for (int i = 0; i < 7; i++) {				
				if (ClosedMark [i] == 1) {
					ClosedMark [i] = 0;					
				}
				if (ClosedMark [i] == 0) {
					HideCloseLine (i);
				}
			}
			//80persent逆戻し
			if (IsMPR == 1) { 
				IsMPR = 0; 
			}
			//anima turn
			if (GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId == mAnimalPlayer.PlayerEntiy.dranetecId) {
				mAnimalTurn = true;
			}
			AnimalTurnStart ();
		}

		/// <summary>
		/// With two players, scoreType becomes "102"; otherwise it keeps its initial "104".
		/// </summary>
		protected override void OnGameOver ()
		{
			base.OnGameOver ();
			if (GM.GJ.PlayerCount == 2)
				scoreType = "102";


			// Ensures the 80 percent snapshot exists even if it was never taken during play.
			if (IsMPR == 0) {
				SetMPR = true;
				MPR80Persent ();
			}			
			// Final per-player stats must be copied before SetRank and before the results are
			// built. AnimalGameOver reads _AnimalResult, so it runs after SetRank writes that value.
			MPR100Persent ();	
			SetRank ();
			AnimalGameOver ();

			string playerId = string.Empty;
			for (int i = 1; i <= GM.GJ.PlayerCount; i++) {
				GBPlayer p = GM.GJ.GetPlayer (i);
				string fightId = p.PlayerEntiy.dranetecId;
				string resultRank = p.GBResult.Rank.ToString ();
				Log.w ("fightId:" + fightId);
				Log.w ("rank:" + resultRank);
				// Every seat whose id differs from the player seat's is treated as the animal and
				// only has its PPR80 copied.
				if (p.PlayerEntiy.dranetecId != mGBPlayer.PlayerEntiy.dranetecId) {
					mAnimalPlayer.PPR80 = standardCRResultArray [i - 1].MPR80Persent;
				} else {
					string gameType = "0";
					string awardCount = "0";
					playerId = p.PlayerEntiy.dranetecId;
					gameType = "2";
					awardCount = CreateAnalysisData (p, i - 1);

					mGBPlayer.PPR80 = standardCRResultArray [i - 1].MPR80Persent;

					Log.w ("ID OK:" + fightId);
					string awardMarkStr = string.Empty;
					// Builds "key,value;" pairs and drops the final separator, so two entries give
					// "a,b;c,d".
					foreach (var mark in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(i)) {
						string markPair = mark.Key.ToString()+","+mark.Value.ToString()+";";
						awardMarkStr += markPair;
					}
					if (awardMarkStr != string.Empty) {
						awardMarkStr = awardMarkStr.Remove(awardMarkStr.Length-1,1);
					}
					// Drops the trailing comma that CreateAnalysisData leaves after its last
					// entry.
					if(awardCount!="0")
						awardCount = awardCount.Remove(awardCount.Length - 1, 1);
					Log.i ("gametype:" + gameType);
					Log.i ("awardCount" + awardCount);
					// Test runs and players with an empty dranetecId skip the result upload, but
					// MakeGameResultRecord below still runs.
					if (_FakeTest)
						continue;
					if (p.PlayerEntiy.dranetecId == string.Empty)
						continue;
					// The 80 and 100 percent stats are written with the "F" fixed-point format,
					// using the culture's default number of decimals.
					GBResultEntity entity = new GBResultEntity (
						                       0, p.PlayerEntiy.dranetecId, gameCode,GM.GJ.PlayerCount,scoreType,
						standardCRResultArray [i - 1].MPR80Persent.ToString ("F"), 
						standardCRResultArray [i - 1].MPR100Persent.ToString ("F"), 
						awardMarkStr, "0","0",gameType,awardCount, 0, 100
					);

					GM.GJ.GetPlayer (i).PrepareRusult (entity);
					GM.NM.GameNet.PrepareResult (p);
				}
			}
			// Sends the player id captured in the loop. The flag passed is true when the animal's
			// seat did not finish with rank 1.
			GM.NM.GameNet.MakeGameResultRecord (playerId, _AnimalID.ToString(), gameCode, !_AnimalResult, mGBPlayer.PPR80.ToString(), mAnimalPlayer.PPR80.ToString());
		}

		/// <summary>
		/// Returns 13 entries of the form "i;count;type," for i from 7 to 19. For example, i 11
		/// pairs MarkCount[0] with PPR80Round, so with PPR80Round 8 and MarkCount[0] 2 it gives
		/// "11;2;8,". When no throws remain beyond TotalCountThrow, both bull counts are zeroed.
		/// MarkCount must hold at least nine entries.
		/// </summary>
		private string CreateAnalysisData(GBPlayer player, int playerIndex){
			string roundAwardCount = string.Empty;
			int ppr80Round = player.PPR80Round;
			int throwCount = player.GetThrowCount () - player.TotalCountThrow;
			int totalThrow = player.TotalCountThrow;
			int	awardArr = player.SingleBullCount;
			int	awardArr1 = player.InnerBullCount;
			if (throwCount == 0) {
				awardArr = 0;
				awardArr1 = 0;
			}
			int[] awardTypeArr = { throwCount, awardArr, totalThrow, ppr80Round, ppr80Round, ppr80Round, ppr80Round, ppr80Round, ppr80Round, ppr80Round, ppr80Round, ppr80Round, ppr80Round };
			int[] awardCountArr = {awardArr, awardArr1, player.TripleCount, player.KeepCount, player.MarkCount[0], player.MarkCount[1], player.MarkCount[2], player.MarkCount[3], player.MarkCount[4], player.MarkCount[5], player.MarkCount[6], player.MarkCount[7], player.MarkCount[8] };
			for (int i = 7; i < 20; i ++) {
				roundAwardCount += i + ";" + awardCountArr [i - 7] + ";" + awardTypeArr [i - 7] + ",";
			}
			return roundAwardCount;
		}

		/// <summary>
		/// Runs only on a seat's first throw. It moves IsMPR and ClosedMark entries from 1 to 2, so
		/// a later OnRoundReverse no longer resets what an earlier turn set.
		/// </summary>
		public void CheckNotReverseClose(int gThrow){
			if (gThrow > 1) {
				return;
			} else {
				if (IsMPR == 1) {
					IsMPR = 2;
				}
				for (int i = 0; i < 7; i++) {
					if (ClosedMark [i] == 1) {
						ClosedMark [i] = 2;
					}
				}
			}
		}

		/// <summary>
		/// Turns the hit into MISS@ and sets ChangeKey when overkill left no marks to record, or
		/// when IsHitClosedArea is set.
		/// </summary>
		public string KeyCheck(string key, int count){
			if (count == 0 && IsOverKill) {
				ChangeKey = true;
				return "MISS@";
			} else if (IsHitClosedArea) {
				ChangeKey = true;
				return "MISS@";
			} else {
				return key;
			}
		}

		/// <summary>
		/// Returns the seat's mark total on the hit area after this throw, or 0 when the area index
		/// is above 6 or overkill removes every mark. beforeCount is stored in a field so
		/// SetRemainScore can use it later in the same throw. In a two-seat game, an overkill
		/// result that differs from the close count replaces it and sets IsOverKill.
		/// </summary>
		public int SetRemainCount(int index, string key, int round){
			int area = CRSJ.AreaCheck (key);
			int AfterCount = 0;
			if (area > 6) {
				IsHitMissArea = true;
				return 0;
			}
			beforeCount = standardCRResultArray [index - 1].GetMark (round, area);
			int isHitCount = CRSJ.IsHitCount (key, beforeCount);
			AfterCount = beforeCount + isHitCount;
			//close check
			int closeCount = CRSJ.CloseCheck (key, AfterCount, isHitCount, beforeCount);
			if (GM.GJ.PlayerCount == 2) {
				//overkill check;
				bool effFlag = CheckOverKillEffect (index, closeCount, standardCRResultArray [index - 1].GetMark (round, area));
				int overkillCount = CRSJ.JudgeOverKill (effFlag, closeCount, standardCRResultArray [index - 1].GetMark (round, area));
				if (closeCount != overkillCount) {
					IsOverKill = true;
					closeCount = overkillCount;
				}
				if (overkillCount == 0) {
					return 0;
				}
			}
			standardCRResultArray [index - 1].AddTargetMarkList (round, area, closeCount);
			return standardCRResultArray [index - 1].GetMark (round, area);	
		}

		public int GetRemainCount(){
			return mRemainCount;
		}

		/// <summary>
		/// One flag per seat, so overkill logic covers only two seats; OverKillCheck rewrites both
		/// flags.
		/// </summary>
		private bool[] overKillFlag = new bool[2];
		/// <summary>
		/// For example, with the seat flagged, 3 earlier marks plus 1 new mark reach 4, so the
		/// result is true.
		/// </summary>
		public bool CheckOverKillEffect(int index, int markCount, int beforeMark){
			if (overKillFlag [index - 1] && (beforeMark + markCount) >= 4) {
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Adds no score for a miss area, a closed target or an overkill. Otherwise, the score for
		/// the hit is added to the current round using beforeCount from the preceding
		/// SetRemainCount.
		/// </summary>
		public int SetRemainScore (int index, string key)
		{
			int area = CRSJ.AreaCheck (key);
			if (area > 6 || IsClosed || IsOverKill) {
				return standardCRResultArray [index - 1].Score;
			} else {
				standardCRResultArray [index - 1].AddScoreList (GM.GJ.CurrentRound, CRSJ.IsHitScore (key, beforeCount));
				return standardCRResultArray [index - 1].Score;
			}
		}
		public int GetRemainScore(){
			return mRemainScore;
		}
		public string SetSoundKeyCheck (string key)
		{
			return CRSJ.SoundKeyCheck (key);
		}
		/// <summary>
		/// Returns the value cached by OnBoardHit for the last hit, not a fresh result.
		/// </summary>
		public string GetSoundKeyCheck(){
			return mSoundRemainKey;
		}
		public string SetKeyCheck (string key)
		{
			return CRSJ.KeyCheck (key);
		}
		public string GetKeyCheck(){
			return mRemainKey;
		}

		public void SetTargetMark (int index, int round)
		{
			standardCRResultArray [index - 1].SetTargetMark (round, false);
		}

		public StandardCRGBPlayer GetCurrentPlayerCRGBPlayer (int index)
		{
			return standardCRResultArray [index - 1];
		}

		/// <summary>
		/// Both rewrites can apply in turn: DownKeyCheck when the target is closed, then
		/// OverKillDownKeyCheck on its result.
		/// </summary>
		public void AddRoundMark (int index, int round, int throwCount, string key)
		{
			if (IsClosed) 
				key = CRSJ.DownKeyCheck (key);
			if(IsOverKill)
				key = CRSJ.OverKillDownKeyCheck (key);
			standardCRResultArray [index - 1].AddKeyList (round, throwCount, key);
		}

		/// <summary>
		/// Fills every throw slot from 1 to MaxThrow that has no key with MISS@; with MaxThrow 3
		/// and only throw 1 recorded, slots 2 and 3 are filled. It is skipped after a reverse, and
		/// the award check runs only when a slot was filled.
		/// </summary>
		public void AddMissMark (int index, int round)
		{
			bool isAdd = false;
			if (GM.GJ.ClickReverse) {
				return;
			}
			for (int i = 1; i <= GM.GJ.MaxThrow; i++) {
				if(standardCRResultArray[index - 1].GetKey(round, i) == null){
					standardCRResultArray [index - 1].AddKeyList (round, i, "MISS@");
					isAdd = true;
				}
			}
			if (isAdd) {		
				isAdd = GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ().CheckAward (index, round);
			}
		}

		/// <summary>
		/// Same filling as AddMissMark, without the reverse guard. Returns the award check result,
		/// or false when nothing was filled.
		/// </summary>
		public bool GameEndAwardCheck (int index, int round)
		{
			bool isAdd = false;
			for (int i = 1; i <= GM.GJ.MaxThrow; i++) {
				if(standardCRResultArray[index - 1].GetKey(round, i) == null){
					standardCRResultArray [index - 1].AddKeyList (round, i, "MISS@");
					isAdd = true;
				}
			}
			if (isAdd) {		
				isAdd = GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ().CheckAward (index, round);
			}
			return isAdd;
		}

		public int ReverseScore(int index){
			return standardCRResultArray [index - 1].Score;
		}
		public void ResetRound(int index){
			standardCRResultArray [index - 1].ResetRound (GM.GJ.CurrentRound, true);
		}
		public List<string> ReverseCount(int index){
			return standardCRResultArray [index - 1].GetKeys (GM.GJ.CurrentRound);
		}
		//============================================================
		public void ShowCloseLine(int target){
			CloseLine.instance.ShowCloseLine (target);
		}
		public int GetCloseArea(){
			return CRSJ.GetCloseTargetArea ();
		}
		public void HideCloseLine(int target){
			CloseLine.instance.HideCloseLine (target);
		}
		/// <summary>
		/// Flags a seat whose score leads the other by 200 or more, e.g. 350 against 150 flags seat
		/// 0. Any smaller gap clears both flags.
		/// </summary>
		public void OverKillCheck(){
			if (GM.GJ.PlayerCount != 2) {
				return;
			}
			StandardCRGBPlayer player1 = standardCRResultArray [0];
			StandardCRGBPlayer player2 = standardCRResultArray [1];
			if (player1.Score - player2.Score >= 200) {
				overKillFlag [0] = true;
				overKillFlag [1] = false;
			} else if (player2.Score - player1.Score >= 200) {
				overKillFlag [0] = false;
				overKillFlag [1] = true;
			} else {
				overKillFlag [0] = false;
				overKillFlag [1] = false;
			}
		}
		/// <summary>
		/// Takes a 0-based seat, unlike the 1-based index most methods here take.
		/// </summary>
		public int PlayerScore(int index){
			return standardCRResultArray [index].Score;
		}
		public void GameEndCheck(){
			if (CRSJ.GameEndJudge ()) {
				GM.GJ.OverGame ();
			} else {
				IsEndFlag = false;
			}
		}
		public bool ChangeKey { get; set; }
		public bool IsOverKill { get; set; }
		/// <summary>
		/// 0 means the 80 percent snapshot is not yet taken. 1 means MPR80Persent has just taken
		/// it, and a reverse can clear it back to 0. 2 means the next first throw has locked it.
		/// </summary>
		public int IsMPR { get; set; }
		public bool SetMPR { get; set; }
		public bool ChangeDownKey { get; set; }
		public bool IsHitMissArea { get; set; }
		public bool IsEndFlag { get; set; }
		//============================================================
		public int _Winner { get; set; }
		public bool _TieScore { get; set; }
		public bool _ScoreFlag { get; set; }
		//============================================================
		public void MarkRecode (int index)
		{
			standardCRResultArray [index - 1].MarkCount = MarkCheck (index);
		}
		/// <summary>
		/// Counts areas with three or more marks; marks of 3, 1, 4 and 0 on the first four areas
		/// give 2.
		/// </summary>
		public int MarkCheck(int index){
			int mark = 0;
			for (int i = 0; i < 7; i++) {
				if (standardCRResultArray [index - 1].GetTargetMark (i) >= 3)
					mark += 1;
			}
			return mark;
		}

		/// <summary>
		/// Throws per seat, including the padding OnPlayerChange adds for short turns.
		/// </summary>
		private int[] mPlayerThrowCount;
		private float[] mRealtimestats;
		/// <summary>
		/// Marks per three darts for one 0-based seat, rounded to two decimals. For example, 5
		/// marks over 6 throws gives 5/6*3 = 2.5. With zero throws the float division yields NaN or
		/// infinity rather than throwing.
		/// </summary>
		private void RealTimeStats(int playernumber)
		{
			int resultMark = 0;
			resultMark = GetCurrentMarkCount (playernumber);
			float bullCount = (float)resultMark / (float)(mPlayerThrowCount [playernumber] * 1.0f);
			float partScore = bullCount * 1.0f * 3.0f;
			partScore = Mathf.Round (partScore * 100.0f) / 100.0f;
			GM.GJ.GameCtl.GUI.GetComponent<AnimalCRGUIController> ().Show_RealTimeStats (playernumber, standardCRResultArray [playernumber].MPR80Persent, partScore, IsMPR);
			mRealtimestats [playernumber] = partScore;
		}

		/// <summary>
		/// Takes the snapshot once: for every seat it records marks per round and the round it was
		/// taken at, e.g. 24 marks over 8 rounds gives 3.0.
		/// </summary>
		public void MPR80Persent(){
			if ((IsMPR != 0) || !SetMPR)
				return;
			for (int i = 0; i < GM.GJ.PlayerCount; i++) {
				int resultMark = 0;
				resultMark = GetCurrentMarkCount (i);				
				standardCRResultArray [i].CreateAnalysisMarkCount (1);
				standardCRResultArray [i].MPR80PersentRound = standardCRResultArray [i].Round;
				standardCRResultArray [i].MPR80Persent = (float)resultMark / (float)standardCRResultArray [i].Round;
			}
			IsMPR = 1;
			RealTimeStats (GM.GJ.CurrentPlayerIndex - 1);
		}
		/// <summary>
		/// Copies the last live stat of each seat as its 100 percent value and moves the analysis
		/// counts onto GBPlayer. The bull analysis covers one round past the snapshot when the game
		/// went further, e.g. snapshot round 8 with Round 10 uses 9.
		/// </summary>
		public void MPR100Persent(){
			for (int i = 0; i < GM.GJ.PlayerCount; i++) {
				standardCRResultArray [i].MPR100Persent = mRealtimestats [i];
				int roundCount = standardCRResultArray [i].MPR80PersentRound;
				if (standardCRResultArray [i].MPR80PersentRound < standardCRResultArray [i].Round) {
					roundCount = standardCRResultArray [i].MPR80PersentRound + 1;
				}
				GM.GJ.GetPlayer (i + 1).CreateAnalysisBullCount (roundCount, GM.GJ.GetPlayer (i + 1), i);
				GM.GJ.GetPlayer (i + 1).TripleCount = standardCRResultArray [i].TripleCount;
				GM.GJ.GetPlayer (i + 1).KeepCount = standardCRResultArray [i].KeepCount;
				GM.GJ.GetPlayer (i + 1).MarkCount = standardCRResultArray [i].RoundMarkCount;
				GM.GJ.GetPlayer (i + 1).TotalCountThrow = standardCRResultArray [i].TotalCountThrow;
				GM.GJ.GetPlayer (i + 1).PPR80Round = standardCRResultArray [i].MPR80PersentRound;
			}
		}
		/// <summary>
		/// On a tie, the seat in _Winner (0-based) gets rank 1 and all others rank 2. Otherwise
		/// each seat's GameRank goes up once for every seat that outscored it. ResetRank then
		/// copies GameRank over the initial ranks of 1, and only after that is the animal's result
		/// decided.
		/// </summary>
		public void SetRank(){
			for (int i = 1; i <= GM.GJ.PlayerCount; i++) {
				GM.GJ.GetPlayer (i).GBResult.Rank = 1;
			}
			for (int i = 0; i < GM.GJ.PlayerCount; i++) {
				for (int j = 0; j < GM.GJ.PlayerCount; j++) {
					if (_TieScore) {
						GM.GJ.GetPlayer (i + 1).GBResult.Rank = 2;
						GM.GJ.GetPlayer (_Winner + 1).GBResult.Rank = 1;
						standardCRResultArray [i].GameRank = 2;
						standardCRResultArray [_Winner].GameRank = 1;
					} else if (PlayerScore (i) > PlayerScore (j)) {
						standardCRResultArray [j].GameRank++;
					}
				}
			}
			ResetRank ();
			mAnimalResult = false;
			for (int j = 1; j <= GM.GJ.PlayerCount; j++) {
				if (GM.GJ.GetPlayer (j).GBResult.Rank == 1 && mAnimalPlayer.PlayerEntiy.dranetecId == GM.GJ.GetPlayer (j).PlayerEntiy.dranetecId) {
					mAnimalResult = true;
				}
			}
		}
		public void ResetRank(){
			for (int i = 0; i < GM.GJ.PlayerCount; i++) {
				GM.GJ.GetPlayer (i + 1).GBResult.Rank = standardCRResultArray [i].GameRank;
			}
			foreach (var player in GM.GJ.PlayersList) {
				Log.e (player.PlayerEntiy.dranetecId);
				Log.e("CR wincount;"+player.WinCount);
				Log.e("CR Rank"+player.Rank);
			}
		}
		/// <summary>
		/// 0-based seat; returns 1 for each of the seven areas with three or more marks.
		/// </summary>
		public int[] MarkPositionCheck(int index){
			int[] returnValue = new int[7];
			for (int i = 0; i < 7; i++) {
				if (standardCRResultArray [index].GetTargetMark (i) >= 3) {
					returnValue [i] = 1;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// 0-based seat; sums its marks over all seven areas.
		/// </summary>
		public int GetCurrentMarkCount(int index){
			int returnValue = 0;
			for (int i = 0; i < 7; i++) {
				returnValue += standardCRResultArray [index].GetTargetMark (i);
			}
			return returnValue;
		}

		/// <summary>
		/// Scores each key of the seat's current round by its dart value: containing D gives 2,
		/// else containing T (unless OUT@) gives 3, else containing S (unless MISS@) gives 1. A
		/// round with one T value, one S value and MISS@ gives 4.
		/// </summary>
		private int GetPlayerRoundMarkCount(StandardCRGBPlayer player){
			List<string> getPlayerKeyList = player.GetKeys (player.Round);
			int i = 0;
			foreach (string key in getPlayerKeyList) {
				string value = GM.GJ.GetDart (key);
				int returnValue = 0;
				if (value.Contains ("D")) {
					returnValue = 2;
				} else if (value.Contains ("T") && !value.Equals("OUT@")) {
					returnValue = 3;
				} else if (value.Contains ("S") && !value.Equals("MISS@")) {
					returnValue = 1;
				}
				i += returnValue;
			}
			return i;
		}
		private int GetAnimalMarkCount(string key){
			string value = GM.GJ.GetDart (key);
			int returnValue = 0;
			if (value.Contains ("D")) {
				returnValue = 2;
			} else if (value.Contains ("T") && !value.Equals("OUT@")) {
				returnValue = 3;
			} else if (value.Contains ("S") && !value.Equals("MISS@")) {
				returnValue = 1;
			}
			return returnValue;
		}
		//============================================================
		public void AnimalTurnStart()
		{
			if (!mAnimalTurn)
				return;
			_AnimalAI.SetAnimalState (GetPlayerRoundMarkCount(standardCRResultArray[mGBPlayerNumber]));
			this._AnimalState = _AnimalAI.AnimalState;
			GM.GJ.GameCtl.GUI.GetComponentInChildren<AnimalCRGUIController> ().PlayAnimalAnimation(_AnimalState);
			GM.GJ.GameCtl.GUI.GetComponentInChildren<AnimalCRGUIController> ().ShowVirtualBoard ();
			if (mStartAnimalTurn != null)
				StopCoroutine (mStartAnimalTurn);
			mStartAnimalTurn = AnimalThrow ();
			StartCoroutine (mStartAnimalTurn);
		}

		/// <summary>
		/// The player's score is read once, while the animal's score is re-read before each throw.
		/// Each key goes to OnJaldanixEvent after the prediction has been shown for two seconds.
		/// With MaxThrow 3 the turn lasts 3+3*2+3 = 12 seconds, or 15 when _IsAward is set.
		/// </summary>
		public IEnumerator AnimalThrow(){
			string predictionkey = string.Empty;
			int playerscore = PlayerScore (mGBPlayerNumber);
			int animalMarkCount = 0;
			yield return new WaitForSeconds (3.0f);
			for (int i = 0; i < GM.GJ.MaxThrow; i++) {
				float timer = 2.0f;
					int animalscore = PlayerScore (mAnimalPlayerNumber);
					predictionkey = _AnimalAI.AnimalPredictionThrow (animalscore, playerscore, (GM.GJ.CurrentThrow - 1));
					string key = _AnimalAI.AnimalThrow (GM.GJ.CurrentThrow - 1);
					// These two prediction keys use the bull display instead of an area display.
					if ((predictionkey == "4.0@") || (predictionkey == "8.0@")) {
						GM.GJ.GameCtl.GUI.GetComponentInChildren<AnimalCRGUIController> ().ShowThrowBullArea ();
					} else {
						GM.GJ.GameCtl.GUI.GetComponentInChildren<AnimalCRGUIController> ().ShowThrowArea (predictionkey);
					}
					animalMarkCount += GetAnimalMarkCount(key);
					yield return new WaitForSeconds (timer);
					GM.GJ.ResumeGame ();
					GM.GJ.OnJaldanixEvent (key);
				}
			_AnimalAI.SetAnimalThrowSelfState (animalMarkCount);
			this._AnimalState = _AnimalAI.AnimalState;
			GM.GJ.GameCtl.GUI.GetComponentInChildren<AnimalCRGUIController> ().PlayAnimalAnimation(_AnimalState);
			yield return new WaitForSeconds (3.0f);
			if (_IsAward) {
				yield return new WaitForSeconds (3.0f);
			}
			AnimalTurnFinish ();
		}
		/// <summary>
		/// Does nothing once the game is over, so the final throw does not change player.
		/// </summary>
		public void AnimalTurnFinish(){
			if (!GM.GJ.IsOver) {
				GM.GJ.GameCtl.GUI.GetComponentInChildren<AnimalCRGUIController> ().DeleteVirtualBoard ();
				GM.GJ.ChangePlayer ();
			}
		}
		public void AnimalGameOver(){
			if (_AnimalResult) {
				_AnimalAI.AnimalState = 1;
			} else {
				_AnimalAI.AnimalState = 4;
			}
			this._AnimalState = _AnimalAI.AnimalState;
			GM.GJ.GameCtl.GUI.GetComponentInChildren<AnimalCRGUIController> ().PlayAnimalAnimation(_AnimalState);
		}

		/// <summary>
		/// Looked up lazily in child objects and cached. If none is found, the lookup repeats on
		/// each access.
		/// </summary>
		public AnimalCRScoreJudge CRSJ {
			get {
				if (mScoreJudge == null) {
					mScoreJudge = GetComponentInChildren<AnimalCRScoreJudge> ();
				}
				return mScoreJudge;
			}
		}
		public bool MedleyMode{
			get{ return mMedleyMode; }
			set{ mMedleyMode = value; }
		}

		private int mRound;
		/// <summary>
		/// Carries the seat's earlier mark count from SetRemainCount to SetRemainScore within one
		/// hit.
		/// </summary>
		private int beforeCount;
		private bool mMedleyMode;
		private AnimalCRScoreJudge mScoreJudge;
		private int mRemainCount;
		private string mSoundRemainKey;
		private string mRemainKey;
		private int mRemainScore;
		/// <summary>
		/// Indexed by 0-based seat. SetRemainCount, SetRemainScore, AddRoundMark, AddMissMark,
		/// MarkRecode, SetTargetMark, ResetRound and the reverse helpers take a 1-based index and
		/// subtract 1. PlayerScore, MarkPositionCheck, GetCurrentMarkCount and RealTimeStats take
		/// the 0-based seat directly.
		/// </summary>
		private StandardCRGBPlayer[] standardCRResultArray;
		/// <summary>
		/// 1-based seat and round of the turn in progress; OnPlayerChange finishes them before
		/// moving on.
		/// </summary>
		private int mPlayerIndex;
		private int mRoundIndex;
		/// <summary>
		/// Written into the RoundCount setting by Start only when _FakeTest is set.
		/// </summary>
		public int _Fake_RoundCount = 20;

		public bool AnimalTurn{ get { return mAnimalTurn; } }

		/// <summary>
		/// Last throw number seen in OnBoardHit; OnPlayerChange pads from it and OnRoundReverse
		/// subtracts it.
		/// </summary>
		public int ThrowCount{ get { return mThrowCount; } set { mThrowCount = value; } }

		int mThrowCount = 0;


		/// <summary>
		/// One entry per area; OnRoundReverse resets entries at 1, and CheckNotReverseClose turns
		/// them into 2.
		/// </summary>
		public int[] ClosedMark{ get; set; }

		public bool IsClosed { get; set; }

		public bool IsHitClosedArea { get; set; }

		public int GBPlayerNumber{ get { return mGBPlayerNumber; } set { mGBPlayerNumber = value; } }

		public int AnimalPlayerNumber{ get { return mAnimalPlayerNumber; } set { mAnimalPlayerNumber = value; } }
		//===============================================

		private int gameCode = 303;
		/// <summary>
		/// Sent with each result; OnGameOver switches it to "102" for two players.
		/// </summary>
		private string scoreType = "104";
	}
}
