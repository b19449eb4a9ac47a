/*
 * Keeps the state of one darts match and turns raw board keys into recorded throws, turns, rounds
 * and the end of the game. Keys arrive through OnTalking_Callback, which passes them to
 * OnJaldanixEvent or OnOnlineJaldanixEvent depending on OnlineGame and AnimalGame. Those handlers
 * record each throw on the current player, advance CurrentThrow and block further throws after the
 * last one. They hand the "BTN@" key to ChangePlayer, which moves to the next player and round or
 * ends the game. Screens learn of each step only through the delegate fields, which Release wipes,
 * so they must subscribe again after every Release. Lookup tables built once translate hit keys
 * into scores, labels and areas, and a two-layer configuration table carries settings such as
 * ZeroOneScore, separate_bull and medley data.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeldaDor;
using DRAVOVIA;
using DRAVOVIA.Game;
using static GameInfo;
using LitJson;

namespace TeldaDor{

    /// <summary>
    /// Players are addressed by a 1-based index everywhere in the public surface (GetPlayer,
    /// CurrentPlayerIndex, NextPlayerIndex, LastPlayerIndex), while mPlayers itself is 0-based;
    /// keep that offset when adding members.
    /// </summary>
    public class GameJudge
    {

        /// <summary>
        /// These are plain delegate fields, not events: each is invoked behind a null check, so an
        /// unset one is skipped, and assigning with = instead of += replaces every earlier
        /// subscriber.
        /// </summary>
        public delegate void Del_SingleCallback();
        public Del_SingleCallback OnGameStart;
        public Del_SingleCallback OnGameRestart;
        public Del_SingleCallback OnGamePause;
        public Del_SingleCallback OnGameResume;
        public Del_SingleCallback OnGameQuit;
        public Del_SingleCallback OnGameOver;
        public Del_SingleCallback OnTurnFinish;
        public Del_SingleCallback OnRoundChange;
        public Del_SingleCallback OnRedButtonPressed;
        /// <summary>
        /// Receives the keys of the round being reversed, captured by ReverseRound before that
        /// round is reset on the player.
        /// </summary>
        public delegate void Del_OnRoundReverse (List<string> keys);
        public Del_OnRoundReverse OnRoundReverse;
        /// <summary>
        /// Fired after a key is recorded, with the round and the throw slot it was stored in, not
        /// the CurrentThrow value after it has been advanced.
        /// </summary>
        public delegate void Del_OnBoardHit(int round, int gThrow, string key);
        public Del_OnBoardHit OnBoardHit;
        /// <summary>
        /// Fired by ChangePlayer and ReverseRound after CurrentPlayerIndex has moved, and by
        /// NotifyBoardHit for the BTN@ key without any move.
        /// </summary>
        public delegate void Del_OnPlayerChange ();
        public Del_OnPlayerChange OnPlayerChange;

        public bool ChangePlayerOrder{
            get;
            set;
        }

        /// <summary>
        /// Hit key to points, read by GetScore; unknown keys score 0.
        /// </summary>
        private Hashtable mGBScoresDic = new Hashtable ();
        /// <summary>
        /// Hit key to display label such as "T20" or "-", read by GetDart.
        /// </summary>
        private Hashtable mGBDartsDic = new Hashtable ();
        /// <summary>
        /// Label back to hit key, read by GetJaldaNixKey; it holds one key per label.
        /// </summary>
        private Hashtable mGBKeysDic = new Hashtable ();

        /// <summary>
        /// Hit key to DartsAreaNames; created inside InitDictonary rather than here, so it exists
        /// only once the constructor has run that method.
        /// </summary>
        private Dictionary<string, DartsAreaNames> mGBDartsAreaDic;

        /// <summary>
        /// Zero-based backing value for CurrentPlayerIndex, which adds and subtracts one; write
        /// through the property so values below 1 are rejected.
        /// </summary>
        private int mCurrentPlayerIndex = 0;

        /// <summary>
        /// Number of medley legs, set by AddMedleyGameInfo and 0 before that.
        /// </summary>
        private int mMedleyGameCount;
        /// <summary>
        /// Leg counter compared with mMedleyGameCount; AddMedleyGameInfo resets it to 0, and legs
        /// are stored under 1-based keys, so when it holds n the next leg is n + 1.
        /// </summary>
        private int mCurrentMedleyGameIndex;

        /// <summary>
        /// Game lists exposed through the Medley*LegList properties; InitVariables empties only the
        /// 3-leg list, and the 5- and 7-leg lists keep their contents across Release.
        /// </summary>
        private List<Game> mMedley3Leglist = new List<Game> ();
        private List<Game> mMedley5Leglist = new List<Game> ();
        private List<Game> mMedley7Leglist = new List<Game> ();

        /// <summary>
        /// Cache for the scene search in GameCtl; InitVariables sets it to null so the next access
        /// searches again.
        /// </summary>
        private BaseGameControllor mGameCtl;

        /// <summary>
        /// The 7 here is replaced by 20 in InitVariables during construction and again on each
        /// Release, so callers set the real round count after those.
        /// </summary>
        [HideInInspector]
        public int MaxRound = 7;
        /// <summary>
        /// Throws per turn; every loop over a player's keys runs 1..MaxThrow, so it must match the
        /// length of the arrays made in ResetPlayerData.
        /// </summary>
        [HideInInspector]
        public int MaxThrow = 3;
        /// <summary>
        /// 1-based round; ChangePlayer raises it and clamps it to MaxRound, and ReverseRound can
        /// lower it.
        /// </summary>
        [HideInInspector]
        public int CurrentRound = 1;
        /// <summary>
        /// 1-based slot the next board key is written to; it stays at MaxThrow after a turn's last
        /// throw until ChangePlayer or ReverseRound sets it back to 1.
        /// </summary>
        [HideInInspector]
        public int CurrentThrow = 1;
        /// <summary>
        /// Cleared by every recorded throw; while true, ChangePlayer moves to the next player
        /// without raising the round or ending the game.
        /// </summary>
        [HideInInspector]
        public bool ContinuationRound;
        /// <summary>
        /// 是否使用最后一回合分出胜负机制
        /// </summary>
        public bool UseContinuationRound;
        /// <summary>
        /// Cleared at the top of both key handlers on every key; OnJaldanixEvent reads it through
        /// GM.GJ when BTN@ arrives on throw slot 1.
        /// </summary>
        [HideInInspector]
        public bool ClickReverse;
        /// <summary>
        /// Set by each key OnJaldanixEvent gets past its pause and game-over checks with, and by
        /// ChangePlayer; ReverseRound clears it, so one reverse is allowed per such action.
        /// </summary>
        [HideInInspector]
        public bool IsBackble;
        /// <summary>
        /// Cleared by InitVariables but not by ResetVariables, so a value set before StartGame
        /// survives it.
        /// </summary>
        [HideInInspector]
        public bool IsMatchMod;
        /// <summary>
        /// Switches turn order to the team rules in NextPlayerIndex, LastPlayerIndex and
        /// ChangePlayer; like IsMatchMod it survives StartGame but not Release.
        /// </summary>
        [HideInInspector]
        public bool IsVSMod;
        /// <summary>
        /// True from the last throw of a turn until ChangePlayer or ReverseRound; while set, board
        /// keys other than BTN@ are ignored.
        /// </summary>
        [HideInInspector]
        public bool IsWaitForChange;
        /// <summary>
        /// False before StartGame and after OverGame or QuitGame; both key handlers drop board keys
        /// while it is false.
        /// </summary>
        [HideInInspector]
        public bool IsGaming;
        /// <summary>
        /// Set by OverGame; with IsGaming false a BTN@ key then fires OnRedButtonPressed instead of
        /// changing players.
        /// </summary>
        [HideInInspector]
        public bool IsOver;
        /// <summary>
        /// While true both key handlers return before doing anything, including BTN@ handling.
        /// </summary>
        [HideInInspector]
        public bool  IsPause;

        /// <summary>
        /// Sends keys in OnTalking_Callback to the online handler and gates SendDataToOnline;
        /// InitVariables resets it to false.
        /// </summary>
        public bool OnlineGame = false;
        /// <summary>
        /// When true, OnTalking_Callback forwards keys to OnJaldanixEvent only on turns where
        /// IsAnimalTurn is false; reset by InitVariables.
        /// </summary>
        [HideInInspector]
        public bool AnimalGame = false;

        /// <summary>
        /// Turn order; ReadyPlayers keeps the caller's list object itself, so Clear calls in this
        /// class also empty the caller's list.
        /// </summary>
        private List<GBPlayer> mPlayers = new List<GBPlayer> ();

        /// <summary>
        /// Selects which IsOnline* property is true; neither InitVariables nor ResetVariables
        /// changes it.
        /// </summary>
        [HideInInspector]
        public OnlineGameCode OnlineGameIndex = OnlineGameCode.ONLINE_GAMECODE_OUT;
        #region Online fileds

        /// <summary>
        /// False between the start and finish events of the player change cut-in animation, true
        /// otherwise; while false, local keys are still recorded but the GBB latch and
        /// hitDartsEvent are skipped.
        /// </summary>
        private bool mIsPlayingChangeAnimation = true;

        #endregion

        /// <summary>
        /// mPlayers is empty after construction, so ReadyPlayers must run before anything that
        /// reads CurrentPlayer.
        /// </summary>
        public GameJudge ()
        {
            mPlayers.Clear ();
            InitVariables ();
            InitDictonary ();

            // From here on board keys reach OnTalking_Callback and the cut-in animation events
            // toggle mIsPlayingChangeAnimation.
            GBBleCore.Me.OnTalking_Callback += OnTalking_Callback;
            PlayerChangeCutInAnimation.startAnimationEvent += StartPlayerChangeAnimationEvent;
            PlayerChangeCutInAnimation.finishAnimationEvent += FinishPlayerChangeAnimationEvent;
        }

        #region Medley Game
        /// <summary>
        /// Describes one medley leg by its MedleyType; AddMedleyGameInfo stores these under
        /// medley_index keys.
        /// </summary>
        public class MedleyGameEntiy{
            public MedleyGameEntiy(){
            }
            public enum MedleyType{
                ZeroOne_501,
                ZeroOne_701,
                ZeroOne_901,
                CR,
                Choice


            }
            public MedleyType Type{
                set;
                get;
            }
        }
        /// <summary>
        /// Outcome of one leg. The single-player constructor fills Winner and Loser and leaves the
        /// team lists null; the team constructor does the reverse, and GetWinner uses a null Winner
        /// to fall back to TeamOfWinner.
        /// </summary>
        public class MedleyGameResultEntity{
            public MedleyGameResultEntity(int mMedleyGameIndex, GBPlayer mWinner, GBPlayer mLoser){
                MedleyGameIndex = mMedleyGameIndex;
                Winner = mWinner;
                Loser = mLoser;
            }
            public MedleyGameResultEntity(int mMedleyGameIndex, List<GBPlayer> mWinner, List<GBPlayer> mLoser){
                MedleyGameIndex = mMedleyGameIndex;
                TeamOfWinner = mWinner;
                TeamOfLoser = mLoser;
            }
            public int MedleyGameIndex{
                get;
                set;
            }
            public GBPlayer Winner{
                get;
                set;
            }
            public GBPlayer Loser{
                get;
                set;
            }
            public List<GBPlayer> TeamOfWinner{
                get;
                set;
            }
            public  List<GBPlayer> TeamOfLoser{
                get;
                set;
            }

        }

        /// <summary>
        /// Stored in the static configuration layer under medley_result_index plus the leg number,
        /// so it survives Release; a second call for the same leg overwrites the first.
        /// </summary>
        public void AddMedleyGameResult(int gameIndex, GBPlayer winner, GBPlayer loser){
            MedleyGameResultEntity entity = new MedleyGameResultEntity (gameIndex, winner, loser);
            AddConfigur("medley_result_index" + gameIndex.ToString(), entity);
        }
        public void AddMedleyGameResult(int gameIndex, List<GBPlayer> winner, List<GBPlayer> loser){
            MedleyGameResultEntity entity = new MedleyGameResultEntity (gameIndex, winner, loser);
            AddConfigur("medley_result_index" + gameIndex.ToString(), entity);
        }

        /// <summary>
        /// Returns null when nothing was stored for that leg, because GetConfigur falls back to
        /// default(T).
        /// </summary>
        public MedleyGameResultEntity GetMedleyGameResult(int gameIndex){
            return GetConfigur<MedleyGameResultEntity>("medley_result_index" + gameIndex.ToString ());
        }

        /// <summary>
        /// Adds the scores of every throw slot of one round. With separate_bull true, a key whose
        /// area is Single_Bull counts 25 whatever the score table says: keys 8.0@, 3.4@ and empty
        /// give 25 + 60 + 0 = 85, against 50 + 60 + 0 = 110 without it. An unset separate_bull
        /// reads as false. MaxThrow and GetScore are read through GM.GJ, and a null key scores 0.
        /// </summary>
        public int SumScoreOfRound(GBPlayer player, int round){
            int count = 0;
            for(int i=1; i<=GM.GJ.MaxThrow; i++){
                // 得到当前镖的key
                string key = player.GetKey(round, i );
                if (GetConfigur<bool>("separate_bull") && GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull ) {
                    count += 25;
                    continue;
                }
                count += GM.GJ.GetScore(key);
            }
            return count;
        }
        /// <summary>
        /// Team total for a round: SumScoreOfRound summed over every player whose team matches, in
        /// turn order.
        /// </summary>
        public int SumScoreOfRound(GBPlayer.TeamTagEnum teamTag, int round){
            List<GBPlayer> players = PlaysListByTeam (teamTag);
            int count = 0;
            foreach (GBPlayer player in players) {
                count += SumScoreOfRound (player, round);
            }
            return count;
        }
        // 获取当前玩家的剩余分数
        public int GetRemainScore(GBPlayer player, int index){
            // Subtracts the totals of rounds 1..MaxRound from the starting score. With
            // AutoHandicap true the start comes from ZeroOneScore plus index: ZeroOneScore2 = 401
            // and 150 scored gives 251 for index 2. A missing starting key reads as 0, so the
            // result is then the negative of the points scored.
            int playedCount = 0;
            for(int i=1; i<=MaxRound; i++){
                playedCount += SumScoreOfRound(player, i );
            }
            // 当前玩家所用的初始分数

            bool autoHandicap = GetConfigur<bool>("AutoHandicap");


            int total = GetConfigur<int>("ZeroOneScore") - playedCount;
            if (autoHandicap) {
                total = GetConfigur<int>("ZeroOneScore" + index.ToString()) - playedCount;
            }
            return total;
            
        }
        /// <summary>
        /// Same calculation over team totals; index still picks a per-index handicap key, so
        /// callers pass the index whose ZeroOneScore entry belongs to the team.
        /// </summary>
        public int GetRemainScore(GBPlayer.TeamTagEnum teamTag, int index){
            int playedCount = 0;
            for (int i = 1; i <= MaxRound; i++) {
                playedCount += SumScoreOfRound (teamTag, i);
            }
            bool autoHandicap = GetConfigur<bool>("AutoHandicap");

            int total = GetConfigur<int>("ZeroOneScore") - playedCount;
            if (autoHandicap) {
                total = GetConfigur<int>("ZeroOneScore" + index.ToString()) - playedCount;
            }
            return total;
        }
        /// <summary>
        /// A player's rank is 1 plus the number of players with a strictly lower remaining score,
        /// so ties share a rank: remaining 100, 50 and 50 give ranks 3, 1 and 1. A lone player gets
        /// rank 0.
        /// </summary>
        public void CalculateRank(){
            if (PlayerCount == 1) {
                GetPlayer( 1 ).GBResult.Rank = 0;
                return;
            }



            // Every rank starts at 1 before the pairwise pass; each lower remaining score found
            // elsewhere pushes a player down one place.
            for (int i = 0; i < GM.GJ.PlayerCount; i++) {					
                GetPlayer (i + 1).GBResult.Rank = 1;
            }
            for (int i = 1; i <= PlayerCount; i++) {
                GBPlayer player1 = GM.GJ.GetPlayer (i);
                for (int j = 1; j <= GM.GJ.PlayerCount; j++) {
                    GBPlayer player2 = GM.GJ.GetPlayer (j);
                    // 根据分数计算排名
                    if (GetRemainScore ( player1 , i) < GetRemainScore ( player2 , j)) {
                        // player2 is behind player1 here; comparing a player with itself never
                        // counts because the test is strict.
                        player2.GBResult.Rank++;
                    }
                }
            }

        }
        /// <summary>
        /// Only the team tags change; the order of mPlayers stays as it was.
        /// </summary>
        public void MakeTeam(GBPlayer.TeamTagEnum teamTag, params GBPlayer[] player){
            foreach (GBPlayer p in player) {
                p.SetTeam (teamTag);
            }
        }
        /// <summary>
        /// Swaps team tags in pairs and rebuilds the turn order as B0, A0, B1, A1 and so on, each
        /// player already carrying the opposite tag. With three players A0, A1 against B0, the loop
        /// swaps B0 and A0 and the odd-count branch moves A1 to team B, giving B0(A), A0(B), A1(B).
        /// </summary>
        public void SwitchTeam(){
            List<GBPlayer> teamA = GetTeam(GBPlayer.TeamTagEnum.A);
            List<GBPlayer> teamB = GetTeam (GBPlayer.TeamTagEnum.B);
            List<GBPlayer> tempp = new List<GBPlayer> ();
            for(int i=0; i<PlayerCount/2; i++){
                teamB[i].SetTeam(GBPlayer.TeamTagEnum.A);
                tempp.Add (teamB[i]);
                teamA[i].SetTeam(GBPlayer.TeamTagEnum.B);
                tempp.Add (teamA[i]);
            }
            if(PlayerCount % 2 != 0){
                if (teamA.Count > 1) {
                    teamA [1].SetTeam (GBPlayer.TeamTagEnum.B);
                    tempp.Add (teamA [1]);
                }else{
                    teamB [1].SetTeam (GBPlayer.TeamTagEnum.A);
                    tempp.Add (teamB [1]);
                }
            }

            // Clear empties the previous list object itself, so a reference taken earlier from
            // PlayersList or passed to ReadyPlayers is left empty instead of showing the new
            // order.
            mPlayers.Clear ();
            mPlayers = tempp;
        }

        /// <summary>
        /// Members of one team in turn order, in a new list on each call, so editing the result
        /// does not change mPlayers.
        /// </summary>
        public List<GBPlayer> GetTeam(GBPlayer.TeamTagEnum teamTag){
            List<GBPlayer> p = new List<GBPlayer> ();
            foreach (GBPlayer player in mPlayers) {
                if (player.CompareTeam (teamTag))
                    p.Add (player);
            }
            return p;
        }

        /// <summary>
        /// Runs only once the leg counter equals mMedleyGameCount. It counts, per player, how many
        /// legs name them as winner, using Winner for single results and each member of
        /// TeamOfWinner for team results: winners P1, P2, P1 over three legs give P1 = 2 and P2 =
        /// 1.
        /// </summary>
        public void GetWinner(){
            if (GetCurrentMedleyGameIndex () != mMedleyGameCount) {
                Log.e ("the games no over");
                return;
            }
            Dictionary<GBPlayer, int> winLists = new Dictionary<GBPlayer, int>();
            for (int i = 1; i <= mMedleyGameCount; i ++) {
                MedleyGameResultEntity result = GetMedleyGameResult (i);
                List<GBPlayer> winners = result.Winner != null ? new List<GBPlayer> { result.Winner } : (result.TeamOfWinner ?? new List<GBPlayer> ());
                foreach (GBPlayer winner in winners) {
                    if (winLists.ContainsKey (winner)) {
                        winLists [winner] ++;
                    } else {
                        winLists.Add (winner, 1);
                    }
                }
            }
        }




        /// <summary>
        /// A count that differs from the number of entries is logged and nothing changes. Otherwise
        /// the leg counter returns to 0 and the entries go into the static layer under
        /// medley_index1, medley_index2 and so on.
        /// </summary>
        public void AddMedleyGameInfo(int gameCount, params MedleyGameEntiy[] games){
            if (games.Length != gameCount) {
                Log.e ("the games info no match to the total game count");
                return;
            }
            this.mCurrentMedleyGameIndex = 0;
            this.mMedleyGameCount = gameCount;
            for (int i = 0; i < gameCount; i++) {
                AddConfigur (  "medley_index" + (i + 1).ToString (), games [i]);
            }
        }

        /// <summary>
        /// Logs and returns 0 before AddMedleyGameInfo has set a count.
        /// </summary>
        public int GetMedleyGameCount(){
            if (mMedleyGameCount <= 0) {
                Log.e ("wrong medley game count!!!");
                return 0;
            }
            return mMedleyGameCount;
        }

        /// <summary>
        /// Returns 0 with an error log once the counter has passed mMedleyGameCount.
        /// </summary>
        public int GetCurrentMedleyGameIndex(){
            if (mCurrentMedleyGameIndex > mMedleyGameCount) {
                Log.e ("wrong medley game index!!!");
                return 0;
            }
            return mCurrentMedleyGameIndex;
        }

        /// <summary>
        /// True when exactly one leg is left: counter 2 of 3 gives true, counter 3 of 3 gives
        /// false.
        /// </summary>
        public bool IsNextFinalMedleyGame()
        {
            if (GetCurrentMedleyGameIndex() + 1 == mMedleyGameCount) {
                return true;
            }
            return false;
        }

        public bool IsCurrentFinalMedleyGame()
        {
            if (GetCurrentMedleyGameIndex() == mMedleyGameCount) {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Reads the entry for counter + 1: with counter 0 that is medley_index1; past the last leg
        /// no entry exists and the result is null.
        /// </summary>
        public MedleyGameEntiy GetNextMedleyGame(){
            
            
            return GetConfigur<MedleyGameEntiy>("medley_index" + (GetCurrentMedleyGameIndex() + 1).ToString());
        }

        #endregion
		/// <summary>
		/// _Configurs is the per-game layer, emptied by InitVariables on construction and on
		/// Release; _StaticConfigurs keeps its values until CleanConfigur.
		/// </summary>
		private Hashtable _Configurs = new Hashtable();
		private Hashtable _StaticConfigurs = new Hashtable();

        /// <summary>
        /// autoRelease false, the default, writes to the static layer; true writes to the per-game
        /// layer that Release empties. An existing key is overwritten rather than rejected.
        /// </summary>
        public void AddConfigur(string key, object val, bool autoRelease = false){   
			if (!autoRelease) {
                if(GetStaticConfigurs.Contains(key)){
                    GetStaticConfigurs[key] = val;
                }else{
                    GetStaticConfigurs.Add(key, val);
                }
			} else {
                if(GetNomalConfigurs.Contains(key)){
                    GetNomalConfigurs[key] = val;
                }else{
                    GetNomalConfigurs.Add(key, val);
                }
			}
        }

		/// <summary>
		/// The per-game layer wins when both layers hold the key. Values are unboxed by a direct
		/// cast, so the stored type must match T exactly: an int stored and read as long throws
		/// InvalidCastException. A missing key gives defaultValue when it is non-null, otherwise
		/// default(T), such as false or 0.
		/// </summary>
		public T GetConfigur<T>(string key, object defaultValue=null){
            if(GetNomalConfigurs.ContainsKey(key)){
                return (T)GetNomalConfigurs[key];
            }
            if(GetStaticConfigurs.ContainsKey(key)){
                return (T)GetStaticConfigurs[key];
            }
			if (defaultValue != null) {
				return (T)defaultValue;
			}
            return default(T);
		}

        /// <summary>
        /// Empties both layers, which also drops medley entries and medley results.
        /// </summary>
        public void CleanConfigur(){
            GetNomalConfigurs.Clear();
            GetStaticConfigurs.Clear();
        }


        /// <summary>
        /// Wraps each PlayerEntity in a new GBPlayer, keeping the given order, then hands the list
        /// to the other overload.
        /// </summary>
        public void ReadyPlayers(params PlayerEntity[] players){
            List<GBPlayer> pList = new List<GBPlayer> ();
            foreach (PlayerEntity p in players) {
                GBPlayer player = new GBPlayer (p);
                pList.Add ( player );
            }
            ReadyPlayers (pList);
        }

        /// <summary>
        /// A null or empty list is logged and ignored, leaving the previous players in place;
        /// otherwise the list object is kept as mPlayers.
        /// </summary>
        public void ReadyPlayers(List< GBPlayer> players){
            if (players == null) {
                Log.e ("please not, this player list is null");
                return;
            }
            if (players.Count < 1) {
                Log.w ("please not, thers is no player for game");
                return;
            }
            mPlayers = players;
        }

        /// <summary>
        /// Gives every player MaxRound new string arrays of length MaxThrow, all holding null, so
        /// MaxRound and MaxThrow must be set before this runs.
        /// </summary>
        public void ResetPlayerData(){
            foreach (GBPlayer p in mPlayers) {
                p.AllKeys.Clear ();
                for (int i = 0; i < MaxRound; i++) {
                    string[] keys = new string[MaxThrow];
                    p.AllKeys.Add (keys);
                }
            }
        }

        /// <summary>
        /// Takes a 1-based index; any value below 1 returns the first player.
        /// </summary>
        public GBPlayer GetPlayer(int index){
            if (PlayerCount < index) {
                Log.e ("sorry, the index out of player rang!");
            }
            if (index < 1) {
                return mPlayers [0];
            }
            return mPlayers [index - 1];
        }
        /// <summary>
        /// 1-based position of the given player, or -1 with an error log when the list does not
        /// contain it.
        /// </summary>
        public int GetPlayerIndex(GBPlayer player)
        {
            if(mPlayers.Contains(player)){
                return mPlayers.IndexOf (player) + 1;
            }
            Log.e ("sorry, the player is strange");
            return -1;
        }
        /// <summary>
        /// Walks the players in turn order and returns the 1-based position of the first whose
        /// dranetecId matches.
        /// </summary>
        public int GetPlayerIndex(string dranetecId)
        {
            
            int index = 1;
            foreach (GBPlayer p in mPlayers) {
                if (p.PlayerEntiy.dranetecId.Equals (dranetecId)) {
                    return index;
                }
                index ++;
            }

            return index;
        }

        /// <summary>
        /// A null key scores 0 silently; an unknown key scores 0 with a warning.
        /// </summary>
        public int GetScore(string key)
        {
            if(key == null)
            {
                return 0;
            }
            if (mGBScoresDic.ContainsKey (key)) {
                return (int)mGBScoresDic [key];
            }
            Log.w ("there is no this key in dictonary");
            return 0;
        }
        /// <summary>
        /// Null and unknown keys both give "-", the same label the table holds for MISS@ and the
        /// empty key.
        /// </summary>
        public string GetDart(string key)
        {
            if(key == null)
            {
                Log.w ("there is no this key in dictonary");
                return "-";
            }
            if (mGBDartsDic.ContainsKey (key)) {
                return mGBDartsDic [key].ToString();
            }
            Log.w ("there is no this key in dictonary");
            return "-";
        }

        /// <summary>
        /// Null and unknown keys give Out, while MISS@ and the empty key map to Miss.
        /// </summary>
        public DartsAreaNames GetAreaName(string key)
        {
            if (key == null) {
                return DartsAreaNames.Out;
            }
            if (mGBDartsAreaDic.ContainsKey (key)) {
                return mGBDartsAreaDic [key];
            }
            Log.w ("there is no this key in area dictonary: " + key);
            return DartsAreaNames.Out;
        }

        /// <summary>
        /// Turns a label back into a hit key. Only one key is stored per label: S1 gives 2.3@
        /// rather than 2.5@, and S-BULL gives 8.0@, so a round trip from 8.1@ through GetDart comes
        /// back as 8.0@ and its score changes from 25 to 50. Null or unknown labels give MISS@.
        /// </summary>
        public string GetJaldaNixKey(string hitArea)
        {
            if(hitArea == null)
            {
                return "MISS@";
            }
            if (mGBKeysDic.ContainsKey (hitArea)) {
                return (string)mGBKeysDic [hitArea];
            }
            Log.w ("there is no this key in dictonary");
            return "MISS@";
        }

        /// <summary>
        /// Resets match variables and the per-game configuration layer, removes all delegate
        /// subscribers, then forces a garbage collection and asks Unity to unload assets nothing
        /// references. The player list, the static configuration layer and the lookup tables are
        /// left as they are.
        /// </summary>
        public void Release(){
            InitVariables ();
            InitDelegates ();
            System.GC.Collect ();
            Resources.UnloadUnusedAssets ();
        }

        /// <summary>
        /// Searches the scene for a BaseGameControllor on first use and caches it; while the scene
        /// has none the result is null and the search repeats on each access.
        /// </summary>
        public BaseGameControllor GameCtl{
            get{

                if(mGameCtl == null){
                    mGameCtl = UnityEngine.Object.FindObjectOfType(typeof(BaseGameControllor)) as BaseGameControllor;
                }

                return mGameCtl;
            }
        }

        /// <summary>
        /// These properties return the live tables, so changes made through them affect every
        /// lookup in this class.
        /// </summary>
        public Hashtable GBScoresDic{
            get{
                return mGBScoresDic;
            }
        }

        public Hashtable GBDartsDic{
            get{
                return mGBDartsDic;
            }
        }

        public Hashtable GBKeyDic{
            get{
                return mGBKeysDic;
            }
        }

        public Dictionary<string, DartsAreaNames> GBDartsAreaDic{
            get{
                return mGBDartsAreaDic;
            }
        }

        /// <summary>
        /// True throughout the last round, for every player's turn in it.
        /// </summary>
        public bool FinalRound{
            get{
                return CurrentRound == MaxRound;
            }
        }

        /// <summary>
        /// GetNomalConfigurs is the per-game layer and GetStaticConfigurs below is the persistent
        /// one.
        /// </summary>
        public Hashtable GetNomalConfigurs{
            get{
                return _Configurs;
            }
        }

        public Hashtable GetStaticConfigurs{
            get{
                return _StaticConfigurs;
            }
        }

        /// <summary>
        /// Each IsOnline* property tests OnlineGameIndex for one code; the default OUT code makes
        /// all three false.
        /// </summary>
        public bool IsOnline01{
            get{
                if (OnlineGameIndex == OnlineGameCode.ONLINE_GAMECODE_01)
                    return true;
                return false;
            }
        }

        public bool IsOnlineCR{
            get{
                if (OnlineGameIndex == OnlineGameCode.ONLINE_GAMECODE_CR)
                    return true;
                return false;
            }
        }

        public bool IsOnlinePractice{
            get{
                if (OnlineGameIndex == OnlineGameCode.ONLINE_GAMECODE_PRACTICE)
                    return true;
                return false;
            }
        }

        public int PlayerCount{
            get{
                return mPlayers.Count;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; reordering or clearing it changes turn order
        /// directly.
        /// </summary>
        public List< GBPlayer> PlayersList{
            get{
                return mPlayers;
            }
        }

        /// <summary>
        /// Same filtering as GetTeam: a new list of matching players in turn order.
        /// </summary>
        public List< GBPlayer> PlaysListByTeam(GBPlayer.TeamTagEnum tag){
            List< GBPlayer> palyerListByTeamTag = new List< GBPlayer>();
            foreach (GBPlayer p in mPlayers) {
                if (p.CompareTeam (tag))
                    palyerListByTeamTag.Add (p);
            }
            return palyerListByTeamTag;
        }

        public List<GameInfo.Game> Medley3LegList{
            get{
                return mMedley3Leglist;
            }
        }
        public List<GameInfo.Game> Medley5LegList{
            get{
                return mMedley5Leglist;
            }
        }
        public List<GameInfo.Game> Medley7LegList{
            get{
                return mMedley7Leglist;
            }
        }
        /// <summary>
        /// The player ChangePlayer would move to, using the current round and index.
        /// </summary>
        public GBPlayer NextPlayer{
            get{
                return GetPlayer (NextPlayerIndex);
            }
        }
        /// <summary>
        /// In the default order the index steps up and wraps: with 4 players, 4 gives 1. In VS mode
        /// with exactly three players the result depends on which team has a single member and, for
        /// some positions, on whether CurrentRound is even; if neither team has exactly one member
        /// the index comes back unchanged.
        /// </summary>
        public int NextPlayerIndex{
            get{
                int index = CurrentPlayerIndex;
                // VS模式
                if (IsVSMod && PlayerCount == 3) {
                    // Team B has one member: 3 goes to 2, 1 goes to 2, and 2 goes to 3 in even
                    // rounds and to 1 in odd rounds.
                    if (GetTeam (GBPlayer.TeamTagEnum.B).Count == 1) {
                        if (index == 3) {
                            index = 2;
                        }else if(index == 2){
                            if (CurrentRound % 2 == 0) {
                                index = 3;
                            } else {
                                index = 1;
                            }
                        }else{
                            index ++;
                        }
                    } else if (GetTeam (GBPlayer.TeamTagEnum.A).Count == 1) {
                        // Team A has one member: 3 and 2 both go to 1, and 1 goes to 3 in even
                        // rounds and to 2 in odd rounds.
                        if (index == 3) {
                            index = 1;
                        }else if(index == 2){
                            index = 1;
                        }else if (CurrentRound % 2 == 0) {
                            index = 3;
                        }else{
                            index = 2;
                        }
                    }
                } else {
                    // Any index at or past the end wraps to 1.
                    if (index >= mPlayers.Count) {
                        index = 1;
                    } else {
                        index++;
                    }    
                }


                return index;
            }
        }
        /// <summary>
        /// Steps backwards for ReverseRound: normally 1 wraps to the player count and any other
        /// index drops by one. The three-player VS cases use the parity of CurrentRound, which
        /// ReverseRound may already have lowered before reading this.
        /// </summary>
        public int LastPlayerIndex{
            get{
                int index = CurrentPlayerIndex;
                // VS模式
                if (IsVSMod && PlayerCount == 3) {
                    // Team B has one member: 2 goes to 3 in even rounds and to 1 in odd rounds; 1
                    // and 3 go to 2.
                    if (GetTeam (GBPlayer.TeamTagEnum.B).Count == 1) {
                        if(index == 2){
                            if (CurrentRound % 2 == 0) {
                                index = 3;
                            } else {
                                index = 1;
                            }
                        }else{
                            index = 2;
                        }
                    } else if (GetTeam (GBPlayer.TeamTagEnum.A).Count == 1) {
                        // Team A has one member: 1 goes to 3 in even rounds and to 2 in odd
                        // rounds; 2 and 3 go to 1.
                        if (index == 1) {
                            if (CurrentRound % 2 == 0) {
                                index = 3;
                            } else {
                                index = 2;
                            }
                        }else{
                            index = 1;
                        }
                    }
                } else {
                    if (index <= 1) {
                        index = mPlayers.Count;
                    } else {
                        index--;
                    }
                }

                return index;                
            }
        }
        /// <summary>
        /// A value of 0 or below is logged and the old index kept; larger values are stored as
        /// given, and one beyond PlayerCount makes CurrentPlayer return null.
        /// </summary>
        public int CurrentPlayerIndex{
            set{
                if (value < 1) {
                    Log.e ("attention!! you can not set current player index low to 1");
                    return;
                }
                mCurrentPlayerIndex = value - 1;
            }
            get{
                return mCurrentPlayerIndex + 1;
            }
        }
        public GBPlayer.TeamTagEnum CurrentTeam{
            get{
                return CurrentPlayer.TeamTag;
            }
        }
        /// <summary>
        /// Returns null with an error log when the list is missing or the index is past its end.
        /// </summary>
        public GBPlayer CurrentPlayer{
            get{

                if (mPlayers == null || mPlayers.Count < CurrentPlayerIndex) {
                    Log.e ("player counts error");
                    return null;
                }
                return mPlayers [CurrentPlayerIndex - 1];
            }
        }

        /// <summary>
        /// Compares the dranetecId held by GM.DBM with the current player's id, as text.
        /// </summary>
        public bool IsMyTurn{
            get{
                return (GM.DBM.DranetecId).Equals (CurrentPlayer.PlayerEntiy.dranetecId);
            }
        }

        /// <summary>
        /// Also true once the game is over. animal_id is stored as an int and compared as text, so
        /// an unset value compares as "0".
        /// </summary>
        public bool IsAnimalTurn{
            get{
                if (GM.GJ.IsOver) {
                    return true;
                }
                int animalId = GM.GJ.GetConfigur<int> ("animal_id");
                if (CurrentPlayer.PlayerEntiy.dranetecId == animalId.ToString ()) {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 初始化委托
        /// </summary>
        public void InitDelegates()
        {
            // Sets every delegate field to null, dropping all subscribers; hitDartsEvent and
            // hitTargetSetEvent are separate events and are not touched here.
            OnGameStart = null;
            OnGameRestart = null;
            OnGamePause = null;
            OnGameResume = null;
            OnGameQuit = null; 
            OnGameOver = null;
            OnTurnFinish = null;
            OnRoundChange = null;
            OnRedButtonPressed = null;
            OnRoundReverse = null;
            OnBoardHit = null;
            OnPlayerChange = null;
        }

        /// <summary>
        /// 重置所有的变量状态
        /// </summary>
        private void ResetVariables()
        {
            // Puts the match back at round 1, throw 1, player 1 without touching mode flags
            // (IsVSMod, IsMatchMod, OnlineGame, AnimalGame), MaxRound or the configuration, so
            // those can be set before StartGame.
            this.CurrentPlayerIndex = this.CurrentRound = this.CurrentThrow = 1;


            // UseContinuationRound is cleared here too, so a tie-break setting must be applied
            // after StartGame or RestartGame. IsGaming becomes true so the key handlers accept
            // board keys.
            UseContinuationRound = ContinuationRound = IsBackble = IsWaitForChange = ClickReverse = IsOver = IsPause = false;
            this.IsGaming = true;

            // Each player's own Reset runs after the counters are back at 1.
            foreach (GBPlayer p in mPlayers) {
                p.Reset ();
            }
        }


        private void InitVariables()
        {		
            // Full reset used by the constructor and Release: besides the counters it clears every
            // mode flag, the scene controller cache, the 3-leg medley list and the per-game
            // configuration layer.
            this.MaxRound = 20;
            this.MaxThrow = 3;
            CurrentPlayerIndex = CurrentRound = CurrentThrow = 1;

            UseContinuationRound = ContinuationRound = IsBackble = IsMatchMod = IsVSMod = ClickReverse = IsWaitForChange = IsGaming = IsOver = IsPause = OnlineGame = AnimalGame = false;


            mGameCtl = null;
            mMedley3Leglist.Clear ();

            GetNomalConfigurs.Clear ();
        }
        /// <summary>
        /// Builds four tables over the same hit keys: score, display label, area name, and label
        /// back to key. Keys 8.0@ and 8.1@ both read as S-BULL and Single_Bull but score 50 and 25.
        /// Add throws on a repeated key, so this can run only once per instance.
        /// </summary>
        private void InitDictonary(){
            mGBScoresDic.Add ("2.3@", 1);
            mGBScoresDic.Add ("2.5@", 1);
            mGBScoresDic.Add ("2.6@", 2);
            mGBScoresDic.Add ("2.4@", 3);
            mGBScoresDic.Add ("9.1@", 2);
            mGBScoresDic.Add ("9.2@", 2);
            mGBScoresDic.Add ("8.2@", 4);
            mGBScoresDic.Add ("9.0@", 6);
            mGBScoresDic.Add ("7.1@", 3);
            mGBScoresDic.Add ("7.2@", 3);
            mGBScoresDic.Add ("8.4@", 6);
            mGBScoresDic.Add ("7.0@", 9);
            mGBScoresDic.Add ("0.1@", 4);
            mGBScoresDic.Add ("0.5@", 4);
            mGBScoresDic.Add ("0.6@", 8);
            mGBScoresDic.Add ("0.3@", 12);
            mGBScoresDic.Add ("5.1@", 5);
            mGBScoresDic.Add ("5.4@", 5);
            mGBScoresDic.Add ("4.6@", 10);
            mGBScoresDic.Add ("5.2@", 15);
            mGBScoresDic.Add ("1.0@", 6);
            mGBScoresDic.Add ("1.3@", 6);
            mGBScoresDic.Add ("4.4@", 12);
            mGBScoresDic.Add ("1.1@", 18);
            mGBScoresDic.Add ("11.1@", 7);
            mGBScoresDic.Add ("11.4@", 7);
            mGBScoresDic.Add ("8.6@", 14);
            mGBScoresDic.Add ("11.2@", 21);
            mGBScoresDic.Add ("6.2@", 8);
            mGBScoresDic.Add ("6.5@", 8);
            mGBScoresDic.Add ("6.6@", 16);
            mGBScoresDic.Add ("6.4@", 24);
            mGBScoresDic.Add ("9.3@", 9);
            mGBScoresDic.Add ("9.5@", 9);
            mGBScoresDic.Add ("9.6@", 18);
            mGBScoresDic.Add ("9.4@", 27);
            mGBScoresDic.Add ("2.0@", 10);
            mGBScoresDic.Add ("2.2@", 10);
            mGBScoresDic.Add ("4.3@", 20);
            mGBScoresDic.Add ("2.1@", 30);
            mGBScoresDic.Add ("7.3@", 11);
            mGBScoresDic.Add ("7.5@", 11);
            mGBScoresDic.Add ("7.6@", 22);
            mGBScoresDic.Add ("7.4@", 33);
            mGBScoresDic.Add ("5.0@", 12);
            mGBScoresDic.Add ("5.5@", 12);
            mGBScoresDic.Add ("5.6@", 24);
            mGBScoresDic.Add ("5.3@", 36);
            mGBScoresDic.Add ("0.0@", 13);
            mGBScoresDic.Add ("0.4@", 13);
            mGBScoresDic.Add ("4.5@", 26);
            mGBScoresDic.Add ("0.2@", 39);
            mGBScoresDic.Add ("10.3@", 14);
            mGBScoresDic.Add ("10.5@", 14);
            mGBScoresDic.Add ("10.6@", 28);
            mGBScoresDic.Add ("10.4@", 42);
            mGBScoresDic.Add ("3.0@", 15);
            mGBScoresDic.Add ("3.2@", 15);
            mGBScoresDic.Add ("4.2@", 30);
            mGBScoresDic.Add ("3.1@", 45);
            mGBScoresDic.Add ("11.0@", 16);
            mGBScoresDic.Add ("11.5@", 16);
            mGBScoresDic.Add ("11.6@", 32);
            mGBScoresDic.Add ("11.3@", 48);
            mGBScoresDic.Add ("10.1@", 17);
            mGBScoresDic.Add ("10.2@", 17);
            mGBScoresDic.Add ("8.3@", 34);
            mGBScoresDic.Add ("10.0@", 51);
            mGBScoresDic.Add ("1.2@", 18);
            mGBScoresDic.Add ("1.5@", 18);
            mGBScoresDic.Add ("1.6@", 36);
            mGBScoresDic.Add ("1.4@", 54);
            mGBScoresDic.Add ("6.1@", 19);
            mGBScoresDic.Add ("6.3@", 19);
            mGBScoresDic.Add ("8.5@", 38);
            mGBScoresDic.Add ("6.0@", 57);
            mGBScoresDic.Add ("3.3@", 20);
            mGBScoresDic.Add ("3.5@", 20);
            mGBScoresDic.Add ("3.6@", 40);
            mGBScoresDic.Add ("3.4@", 60);
            mGBScoresDic.Add ("8.0@", 50);
            mGBScoresDic.Add ("4.0@", 50);

            // Non-board keys: OUT@, MISS@ and the empty string, which ChangePlayer writes into
            // slots never thrown, all score 0.
            mGBScoresDic.Add ("OUT@", 0);
            mGBScoresDic.Add ("MISS@", 0);
            mGBScoresDic.Add (string.Empty, 0);
            mGBScoresDic.Add ("8.1@", 25);


            mGBDartsDic.Add ("2.3@", "S1");
            mGBDartsDic.Add ("2.5@", "S1");
            mGBDartsDic.Add ("2.6@", "D1");
            mGBDartsDic.Add ("2.4@", "T1");
            mGBDartsDic.Add ("9.1@", "S2");
            mGBDartsDic.Add ("9.2@", "S2");
            mGBDartsDic.Add ("8.2@", "D2");
            mGBDartsDic.Add ("9.0@", "T2");
            mGBDartsDic.Add ("7.1@", "S3");
            mGBDartsDic.Add ("7.2@", "S3");
            mGBDartsDic.Add ("8.4@", "D3");
            mGBDartsDic.Add ("7.0@", "T3");
            mGBDartsDic.Add ("0.1@", "S4");
            mGBDartsDic.Add ("0.5@", "S4");
            mGBDartsDic.Add ("0.6@", "D4");
            mGBDartsDic.Add ("0.3@", "T4");
            mGBDartsDic.Add ("5.1@", "S5");
            mGBDartsDic.Add ("5.4@", "S5");
            mGBDartsDic.Add ("4.6@", "D5");
            mGBDartsDic.Add ("5.2@", "T5");
            mGBDartsDic.Add ("1.0@", "S6");
            mGBDartsDic.Add ("1.3@", "S6");
            mGBDartsDic.Add ("4.4@", "D6");
            mGBDartsDic.Add ("1.1@", "T6");
            mGBDartsDic.Add ("11.1@", "S7");
            mGBDartsDic.Add ("11.4@", "S7");
            mGBDartsDic.Add ("8.6@", "D7");
            mGBDartsDic.Add ("11.2@", "T7");
            mGBDartsDic.Add ("6.2@", "S8");
            mGBDartsDic.Add ("6.5@", "S8");
            mGBDartsDic.Add ("6.6@", "D8");
            mGBDartsDic.Add ("6.4@", "T8");
            mGBDartsDic.Add ("9.3@", "S9");
            mGBDartsDic.Add ("9.5@", "S9");
            mGBDartsDic.Add ("9.6@", "D9");
            mGBDartsDic.Add ("9.4@", "T9");
            mGBDartsDic.Add ("2.0@", "S10");
            mGBDartsDic.Add ("2.2@", "S10");
            mGBDartsDic.Add ("4.3@", "D10");
            mGBDartsDic.Add ("2.1@", "T10");
            mGBDartsDic.Add ("7.3@", "S11");
            mGBDartsDic.Add ("7.5@", "S11");
            mGBDartsDic.Add ("7.6@", "D11");
            mGBDartsDic.Add ("7.4@", "T11");
            mGBDartsDic.Add ("5.0@", "S12");
            mGBDartsDic.Add ("5.5@", "S12");
            mGBDartsDic.Add ("5.6@", "D12");
            mGBDartsDic.Add ("5.3@", "T12");
            mGBDartsDic.Add ("0.0@", "S13");
            mGBDartsDic.Add ("0.4@", "S13");
            mGBDartsDic.Add ("4.5@", "D13");
            mGBDartsDic.Add ("0.2@", "T13");
            mGBDartsDic.Add ("10.3@", "S14");
            mGBDartsDic.Add ("10.5@", "S14");
            mGBDartsDic.Add ("10.6@", "D14");
            mGBDartsDic.Add ("10.4@", "T14");
            mGBDartsDic.Add ("3.0@", "S15");
            mGBDartsDic.Add ("3.2@", "S15");
            mGBDartsDic.Add ("4.2@", "D15");
            mGBDartsDic.Add ("3.1@", "T15");
            mGBDartsDic.Add ("11.0@", "S16");
            mGBDartsDic.Add ("11.5@", "S16");
            mGBDartsDic.Add ("11.6@", "D16");
            mGBDartsDic.Add ("11.3@", "T16");
            mGBDartsDic.Add ("10.1@", "S17");
            mGBDartsDic.Add ("10.2@", "S17");
            mGBDartsDic.Add ("8.3@", "D17");
            mGBDartsDic.Add ("10.0@", "T17");
            mGBDartsDic.Add ("1.2@", "S18");
            mGBDartsDic.Add ("1.5@", "S18");
            mGBDartsDic.Add ("1.6@", "D18");
            mGBDartsDic.Add ("1.4@", "T18");
            mGBDartsDic.Add ("6.1@", "S19");
            mGBDartsDic.Add ("6.3@", "S19");
            mGBDartsDic.Add ("8.5@", "D19");
            mGBDartsDic.Add ("6.0@", "T19");
            mGBDartsDic.Add ("3.3@", "S20");
            mGBDartsDic.Add ("3.5@", "S20");
            mGBDartsDic.Add ("3.6@", "D20");
            mGBDartsDic.Add ("3.4@", "T20");
            mGBDartsDic.Add ("8.0@", "S-BULL");
            mGBDartsDic.Add ("4.0@", "D-BULL");

            // Labels for the same non-board keys; a miss and an empty slot both show as "-".
            mGBDartsDic.Add ("OUT@", "OUT");
            mGBDartsDic.Add ("MISS@", "-");
            mGBDartsDic.Add (string.Empty, "-");
            mGBDartsDic.Add ("8.1@", "S-BULL");


            // The area table is created here with the same keys, plus Out for OUT@ and Miss for
            // MISS@ and the empty key.
            mGBDartsAreaDic = new Dictionary<string, DartsAreaNames> () ;
            mGBDartsAreaDic.Add ("2.3@", DartsAreaNames.SingleOne_1);
            mGBDartsAreaDic.Add ("2.5@", DartsAreaNames.SingleOne_2);
            mGBDartsAreaDic.Add ("2.6@", DartsAreaNames.DoubleOne);
            mGBDartsAreaDic.Add ("2.4@", DartsAreaNames.TripleOne);
            mGBDartsAreaDic.Add ("9.1@", DartsAreaNames.SingleTwo_1);
            mGBDartsAreaDic.Add ("9.2@", DartsAreaNames.SingleTwo_2);
            mGBDartsAreaDic.Add ("8.2@", DartsAreaNames.DoubleTwo);
            mGBDartsAreaDic.Add ("9.0@", DartsAreaNames.TripleTwo);
            mGBDartsAreaDic.Add ("7.1@", DartsAreaNames.SingleThree_1);
            mGBDartsAreaDic.Add ("7.2@", DartsAreaNames.SingleThree_2);
            mGBDartsAreaDic.Add ("8.4@", DartsAreaNames.DoubleThree);
            mGBDartsAreaDic.Add ("7.0@", DartsAreaNames.TripleThree);
            mGBDartsAreaDic.Add ("0.1@", DartsAreaNames.SingleFour_1);
            mGBDartsAreaDic.Add ("0.5@", DartsAreaNames.SingleFour_2);
            mGBDartsAreaDic.Add ("0.6@", DartsAreaNames.DoubleFour);
            mGBDartsAreaDic.Add ("0.3@", DartsAreaNames.TripleFour);
            mGBDartsAreaDic.Add ("5.1@", DartsAreaNames.SingleFive_1);
            mGBDartsAreaDic.Add ("5.4@", DartsAreaNames.SingleFive_2);
            mGBDartsAreaDic.Add ("4.6@", DartsAreaNames.DoubleFive);
            mGBDartsAreaDic.Add ("5.2@", DartsAreaNames.TripleFive);
            mGBDartsAreaDic.Add ("1.0@", DartsAreaNames.SingleSix_1);
            mGBDartsAreaDic.Add ("1.3@", DartsAreaNames.SingleSix_2);
            mGBDartsAreaDic.Add ("4.4@", DartsAreaNames.DoubleSix);
            mGBDartsAreaDic.Add ("1.1@", DartsAreaNames.TripleSix);
            mGBDartsAreaDic.Add ("11.1@", DartsAreaNames.SingleSeven_1);
            mGBDartsAreaDic.Add ("11.4@", DartsAreaNames.SingleSeven_2);
            mGBDartsAreaDic.Add ("8.6@", DartsAreaNames.DoubleSeven);
            mGBDartsAreaDic.Add ("11.2@", DartsAreaNames.TripleSeven);
            mGBDartsAreaDic.Add ("6.2@", DartsAreaNames.SingleEight_1);
            mGBDartsAreaDic.Add ("6.5@", DartsAreaNames.SingleEight_2);
            mGBDartsAreaDic.Add ("6.6@", DartsAreaNames.DoubleEight);
            mGBDartsAreaDic.Add ("6.4@", DartsAreaNames.TripleEight);
            mGBDartsAreaDic.Add ("9.3@", DartsAreaNames.SingleNine_1);
            mGBDartsAreaDic.Add ("9.5@", DartsAreaNames.SingleNine_2);
            mGBDartsAreaDic.Add ("9.6@", DartsAreaNames.DoubleNine);
            mGBDartsAreaDic.Add ("9.4@", DartsAreaNames.TripleNine);
            mGBDartsAreaDic.Add ("2.0@", DartsAreaNames.SingleTen_1);
            mGBDartsAreaDic.Add ("2.2@", DartsAreaNames.SingleTen_2);
            mGBDartsAreaDic.Add ("4.3@", DartsAreaNames.DoubleTen);
            mGBDartsAreaDic.Add ("2.1@", DartsAreaNames.TripleTen);
            mGBDartsAreaDic.Add ("7.3@", DartsAreaNames.SingleEleven_1);
            mGBDartsAreaDic.Add ("7.5@", DartsAreaNames.SingleEleven_2);
            mGBDartsAreaDic.Add ("7.6@", DartsAreaNames.DoubleEleven);
            mGBDartsAreaDic.Add ("7.4@", DartsAreaNames.TripleEleven);
            mGBDartsAreaDic.Add ("5.0@", DartsAreaNames.SingleTwelve_1);
            mGBDartsAreaDic.Add ("5.5@", DartsAreaNames.SingleTwelve_2);
            mGBDartsAreaDic.Add ("5.6@", DartsAreaNames.DoubleTwelve);
            mGBDartsAreaDic.Add ("5.3@", DartsAreaNames.TripleTwelve);
            mGBDartsAreaDic.Add ("0.0@", DartsAreaNames.SingleThirteen_1);
            mGBDartsAreaDic.Add ("0.4@", DartsAreaNames.SingleThirteen_2);
            mGBDartsAreaDic.Add ("4.5@", DartsAreaNames.DoubleThirteen);
            mGBDartsAreaDic.Add ("0.2@", DartsAreaNames.TripleThirteen);
            mGBDartsAreaDic.Add ("10.3@", DartsAreaNames.SingleFourteen_1);
            mGBDartsAreaDic.Add ("10.5@", DartsAreaNames.SingleFourteen_2);
            mGBDartsAreaDic.Add ("10.6@", DartsAreaNames.DoubleFourteen);
            mGBDartsAreaDic.Add ("10.4@", DartsAreaNames.TripleFourteen);
            mGBDartsAreaDic.Add ("3.0@", DartsAreaNames.SingleFifteen_1);
            mGBDartsAreaDic.Add ("3.2@", DartsAreaNames.SingleFifteen_2);
            mGBDartsAreaDic.Add ("4.2@", DartsAreaNames.DoubleFifteen);
            mGBDartsAreaDic.Add ("3.1@", DartsAreaNames.TripleFifteen);
            mGBDartsAreaDic.Add ("11.0@", DartsAreaNames.SingleSixteen_1);
            mGBDartsAreaDic.Add ("11.5@", DartsAreaNames.SingleSixteen_2);
            mGBDartsAreaDic.Add ("11.6@", DartsAreaNames.DoubleSixteen);
            mGBDartsAreaDic.Add ("11.3@", DartsAreaNames.TripleSixteen);
            mGBDartsAreaDic.Add ("10.1@", DartsAreaNames.SingleSeventeen_1);
            mGBDartsAreaDic.Add ("10.2@", DartsAreaNames.SingleSeventeen_2);
            mGBDartsAreaDic.Add ("8.3@", DartsAreaNames.DoubleSeventeen);
            mGBDartsAreaDic.Add ("10.0@", DartsAreaNames.TripleSeventeen);
            mGBDartsAreaDic.Add ("1.2@", DartsAreaNames.SingleEighteen_1);
            mGBDartsAreaDic.Add ("1.5@", DartsAreaNames.SingleEighteen_2);
            mGBDartsAreaDic.Add ("1.6@", DartsAreaNames.DoubleEighteen);
            mGBDartsAreaDic.Add ("1.4@", DartsAreaNames.TripleEighteen);
            mGBDartsAreaDic.Add ("6.1@", DartsAreaNames.SingleNineteen_1);
            mGBDartsAreaDic.Add ("6.3@", DartsAreaNames.SingleNineteen_2);
            mGBDartsAreaDic.Add ("8.5@", DartsAreaNames.DoubleNineteen);
            mGBDartsAreaDic.Add ("6.0@", DartsAreaNames.TripleNineteen);
            mGBDartsAreaDic.Add ("3.3@", DartsAreaNames.SingleTwenty_1);
            mGBDartsAreaDic.Add ("3.5@", DartsAreaNames.SingleTwenty_2);
            mGBDartsAreaDic.Add ("3.6@", DartsAreaNames.DoubleTwenty);
            mGBDartsAreaDic.Add ("3.4@", DartsAreaNames.TripleTwenty);
            mGBDartsAreaDic.Add ("8.0@", DartsAreaNames.Single_Bull);
            mGBDartsAreaDic.Add ("4.0@", DartsAreaNames.Double_Bull);
            mGBDartsAreaDic.Add ("OUT@", DartsAreaNames.Out);
            mGBDartsAreaDic.Add ("MISS@", DartsAreaNames.Miss);
            mGBDartsAreaDic.Add (string.Empty, DartsAreaNames.Miss);
            mGBDartsAreaDic.Add ("8.1@", DartsAreaNames.Single_Bull);


            // Keyed by label with one key each, so the second single key of each number and 8.1@
            // cannot be reached from a label.
            mGBKeysDic.Add ("S1", "2.3@");
            mGBKeysDic.Add ("D1", "2.6@");
            mGBKeysDic.Add ("T1", "2.4@");
            mGBKeysDic.Add ("S2", "9.1@");
            mGBKeysDic.Add ("D2", "8.2@");
            mGBKeysDic.Add ("T2", "9.0@");
            mGBKeysDic.Add ("S3", "7.1@");
            mGBKeysDic.Add ("D3", "8.4@");
            mGBKeysDic.Add ("T3", "7.0@");
            mGBKeysDic.Add ("S4", "0.1@");
            mGBKeysDic.Add ("D4", "0.6@");
            mGBKeysDic.Add ("T4", "0.3@");
            mGBKeysDic.Add ("S5", "5.1@");
            mGBKeysDic.Add ("D5", "4.6@");
            mGBKeysDic.Add ("T5", "5.2@");
            mGBKeysDic.Add ("S6", "1.0@");
            mGBKeysDic.Add ("D6", "4.4@");
            mGBKeysDic.Add ("T6", "1.1@");
            mGBKeysDic.Add ("S7", "11.1@");
            mGBKeysDic.Add ("D7", "8.6@");
            mGBKeysDic.Add ("T7", "11.2@");
            mGBKeysDic.Add ("S8", "6.2@");
            mGBKeysDic.Add ("D8", "6.6@");
            mGBKeysDic.Add ("T8", "6.4@");
            mGBKeysDic.Add ("S9", "9.3@");
            mGBKeysDic.Add ("D9", "9.6@");
            mGBKeysDic.Add ("T9", "9.4@");
            mGBKeysDic.Add ("S10", "2.0@");
            mGBKeysDic.Add ("D10", "4.3@");
            mGBKeysDic.Add ("T10", "2.1@");
            mGBKeysDic.Add ("S11", "7.3@");
            mGBKeysDic.Add ("D11", "7.6@");
            mGBKeysDic.Add ("T11", "7.4@");
            mGBKeysDic.Add ("S12", "5.0@");
            mGBKeysDic.Add ("D12", "5.6@");
            mGBKeysDic.Add ("T12", "5.3@");
            mGBKeysDic.Add ("S13", "0.0@");
            mGBKeysDic.Add ("D13", "4.5@");
            mGBKeysDic.Add ("T13", "0.2@");
            mGBKeysDic.Add ("S14", "10.3@");
            mGBKeysDic.Add ("D14", "10.6@");
            mGBKeysDic.Add ("T14", "10.4@");
            mGBKeysDic.Add ("S15", "3.0@");
            mGBKeysDic.Add ("D15", "4.2@");
            mGBKeysDic.Add ("T15", "3.1@");
            mGBKeysDic.Add ("S16", "11.0@");
            mGBKeysDic.Add ("D16", "11.6@");
            mGBKeysDic.Add ("T16", "11.3@");
            mGBKeysDic.Add ("S17", "10.1@");
            mGBKeysDic.Add ("D17", "8.3@");
            mGBKeysDic.Add ("T17", "10.0@");
            mGBKeysDic.Add ("S18", "1.2@");
            mGBKeysDic.Add ("D18", "1.6@");
            mGBKeysDic.Add ("T18", "1.4@");
            mGBKeysDic.Add ("S19", "6.1@");
            mGBKeysDic.Add ("D19", "8.5@");
            mGBKeysDic.Add ("T19", "6.0@");
            mGBKeysDic.Add ("S20", "3.3@");
            mGBKeysDic.Add ("D20", "3.6@");
            mGBKeysDic.Add ("T20", "3.4@");
            mGBKeysDic.Add ("S-BULL", "8.0@");
            mGBKeysDic.Add ("D-BULL", "4.0@");
            mGBKeysDic.Add ("OUT", "OUT@");
            mGBKeysDic.Add ("-", "MISS@");
        }

        /// <summary>
        /// Runs when the cut-in animation starts; from then until the finish event, local keys skip
        /// the GBB latch and hitDartsEvent.
        /// </summary>
        private void StartPlayerChangeAnimationEvent(){
            mIsPlayingChangeAnimation = false;
        }
        private void FinishPlayerChangeAnimationEvent(){
            mIsPlayingChangeAnimation = true;
        }

        #region Dart Events
        /// <summary>
        /// Raised for local non-button keys after the judge has handled them, only while the cut-in
        /// animation is not running.
        /// </summary>
        public event Action<string> hitDartsEvent;

        /// <summary>
        /// Raised for every local key containing @, including BTN@, right after OnJaldanixEvent.
        /// </summary>
        public event Action<string> hitTargetSetEvent;
        /// <summary>
        /// Keys without @ are dropped. Online games forward only on the local player's turn and
        /// while GM.NM.OnlineNet reports IsLiving; animal games forward only when IsAnimalTurn is
        /// false; local games forward every key and then raise the extra events and latch.
        /// </summary>
        public void OnTalking_Callback(string key){
            if(!key.Contains("@")){
                return;
            }

            if (OnlineGame 
                ) {
                if(IsMyTurn && GM.NM.OnlineNet.IsLiving)
                {
                    OnOnlineJaldanixEvent (key);
                }
			} else if(AnimalGame){
                if (!IsAnimalTurn) {
                    OnJaldanixEvent(key);
                }
            } else {
				// The judge records the key or changes player first, so hitTargetSetEvent and
				// hitDartsEvent handlers see the state after the key.
				OnJaldanixEvent (key);
				if (hitTargetSetEvent != null) {
					hitTargetSetEvent (key);
				}
				// 如果击中的按钮，换人
				if (key.Equals ("BTN@")) {
					// DartsManager.instance.ChangePlayer runs after OnJaldanixEvent has already
					// handled this BTN@ key.
					DartsManager.instance.ChangePlayer ();
				} else {
					// During the cut-in animation the key has already been recorded above; only
					// the latch and hitDartsEvent are skipped.
					if (!mIsPlayingChangeAnimation) {
						return;
					}
					// The first key seen while GBB.ble_flg is false is stored in GBB.ble_bf and
					// the flag raised; while it stays raised, later keys leave GBB.ble_bf
					// unchanged.
					if (GBB.ble_flg == false) {
						GBB.ble_bf = key;
						GBB.ble_flg = true;						
					}
					if (hitDartsEvent != null) {
						hitDartsEvent (key);
					}
				}

			}
        }
        #endregion


        /// <summary>
        /// Announces a hit without changing CurrentRound, CurrentThrow or any player's keys. BTN@
        /// only fires OnPlayerChange. On throw 3 an empty key shows a toast, while any other key
        /// sets IsWaitForChange and fires OnTurnFinish; OnBoardHit then follows for every
        /// non-button key.
        /// </summary>
        public void NotifyBoardHit(int round, int gThrow, string key){
            Log.i ("当前是回合: " + round.ToString () + " & " + gThrow.ToString () + " & " + key);

            if (key.Equals("BTN@")) {
                if (OnPlayerChange != null) {
                    OnPlayerChange.Invoke ();                    
                }
            }
            else {
                if (gThrow == 3) {
                    if (key.Equals (string.Empty)) {
                        GM.PM.Toast ("you had one more shoot.");
                    } else {
                        // 当投出第3镖的时候，禁止继续抛镖，直到点击PLAYER CHANGE
                        this.IsWaitForChange = true;

                        if (OnTurnFinish != null) {
                            OnTurnFinish.Invoke ();
                        }
                    }
                }
                if (OnBoardHit != null) {
                    Log.i (string.Format ("通知当前的回合是{0}，第{1}镖，打中的是{2}", round, gThrow, key));
                    OnBoardHit.Invoke (round, gThrow, key);
                }
            }

        }

        #region DART EVENT IMLEMENT
        /// <summary>
        /// realtimeSinceStartup, in seconds, of the local player's last throw of a turn; used to
        /// hold back the button.
        /// </summary>
        private float mTurnFinishTime;
        /// <summary>
        /// Online counterpart of OnJaldanixEvent. Each recorded throw is sent with
        /// SendDataToOnline, IsOver is set before OnTurnFinish on the final throw,
        /// UseContinuationRound is not consulted, and this method does not set IsBackble.
        /// </summary>
        public void OnOnlineJaldanixEvent(string key){
            this.ClickReverse = false;

            if (IsPause) {
                Log.w ("game paused!!");
                return;
            }
            if (!IsGaming) {
                Log.w ("no is gaming");
                // After the game ends the only key with an effect is BTN@, which fires
                // OnRedButtonPressed; everything else is dropped.
                if (IsOver && key.Equals ("BTN@")) {
                    if (OnRedButtonPressed != null)
                        OnRedButtonPressed.Invoke ();
                }
                return;
            }
            // A button press within 1.3 seconds of the local player's own last throw is ignored: a
            // throw at 10.0 s blocks the button until 11.3 s.
            if (key.Equals ("BTN@")) {
                // 自己刚投完最后一镖时，忽略过快的换人按键
                if (IsMyTurn && Time.realtimeSinceStartup - mTurnFinishTime < 1.3f) {
                    return;
                }
                ChangePlayer ();
            } else {
                // Throws after the last one of a turn are dropped until the player changes.
                if (IsWaitForChange) {
                    Log.w ("waitting for change player");
                    return;
                }
                this.ContinuationRound = false;
                // The key goes into the slot CurrentThrow names before it is advanced, and is sent
                // and announced with that same slot number.
                CurrentPlayer.SetThrow (CurrentRound, CurrentThrow, key);
                SendDataToOnline (CurrentPlayer.PlayerEntiy.dranetecId, CurrentRound, CurrentThrow, key);

                if (OnBoardHit != null) {
                    OnBoardHit.Invoke (CurrentRound, CurrentThrow, key);
                }

                // 如果现在已经到最后一镖了
                if (CurrentThrow >= MaxThrow) {
                    // CurrentThrow stays at MaxThrow instead of moving past it.
                    this.CurrentThrow = MaxThrow;
                    // 当投出第3镖的时候，禁止继续抛镖，直到点击PLAYER CHANGE
                    this.IsWaitForChange = true;
                    // 游戏结束了
                    if (CurrentRound == MaxRound && CurrentPlayerIndex == PlayerCount) {
                        // The last slot of the last round for the last player in turn order ends
                        // the game.
                        this.IsOver = true;
                        //只有游戏结束的时候才会调用回合抛镖结束这个回调
                        if (OnTurnFinish != null) {
                            OnTurnFinish.Invoke ();
                        }
                        // 执行回调
                        OverGame ();
                    } else {
                        // 执行回调
                        if (OnTurnFinish != null) {
                            OnTurnFinish.Invoke ();
                        }
                    }
                    // Only the local player's time is recorded, so the button hold applies right
                    // after their own final throw.
                    if (IsMyTurn) {
                        mTurnFinishTime = Time.realtimeSinceStartup;
                    }
                } else {
                    // 还未到最后一镖
                    this.CurrentThrow++;
                }
            }
        }
        /// <summary>
        /// 在玩家点击了镖靶区域的时候会调用这个方法。
        /// </summary>
        /// <param name="key"></param>
        public void OnJaldanixEvent(string key)
        {
            // ClickReverse is cleared first on every call, even when the key is then ignored
            // because the game is paused or over.
            this.ClickReverse = false;

            // 如果当前游戏已经是暂停状态了，直接返回
            if (IsPause) {
                Log.w ("game paused!!");
                return;
            }
            // 如果现在已经不是处于游戏中的状态
            if (!IsGaming) {
                Log.w ("no is gaming");
                if (IsOver && key.Equals ("BTN@")) {
                    if (OnRedButtonPressed != null)
                        OnRedButtonPressed.Invoke ();
                }
                return;
            }
            if (key.Equals ("BTN@")) {
                // On throw slot 1, and unless GM.GJ.ClickReverse is set, a button press clears
                // ContinuationRound so ChangePlayer can raise the round.
                if(!GM.GJ.ClickReverse && this.CurrentThrow == 1){
                    this.ContinuationRound = false;
                }
                ChangePlayer ();
            } else if (IsWaitForChange) {
                Log.w ("waitting for change player");
            } else {
                // Any recorded throw ends a continuation, so the next player change counts toward
                // the round again.
                this.ContinuationRound = false;
                CurrentPlayer.SetThrow (CurrentRound, CurrentThrow, key);
                if (OnBoardHit != null) {
                    OnBoardHit.Invoke (CurrentRound, CurrentThrow, key);
                }

                // 如果现在已经到最后一镖了
                if (CurrentThrow >= MaxThrow) {
                    // CurrentThrow stays at MaxThrow rather than moving past it.
                    this.CurrentThrow = MaxThrow;
                    // 当投出第3镖的时候，禁止继续抛镖，直到点击PLAYER CHANGE
                    this.IsWaitForChange = true;
                    // 游戏结束了
                    if (CurrentRound == MaxRound && CurrentPlayerIndex == PlayerCount) {
                        //只有游戏结束的时候才会调用回合抛镖结束这个回调
                        if (OnTurnFinish != null) {
                            // OnTurnFinish fires before OverGame, so its handlers still see
                            // IsGaming true.
                            OnTurnFinish.Invoke ();
                        }
                        // 没有打成平手
                        if(!UseContinuationRound){
                            // With UseContinuationRound true the game stays open with
                            // IsWaitForChange set; the next BTN@ reaches ChangePlayer, which
                            // pushes the round past MaxRound and calls OverGame unless
                            // ContinuationRound has been set true since this throw.
                            this.IsOver = true;
                            // 执行回调
                            OverGame ();
                        }
                        
                    } else {
                        // 执行回调
                        if (OnTurnFinish != null) {
                            OnTurnFinish.Invoke ();
                        }
                    }
                } else {
                    // 还未到最后一镖
                    this.CurrentThrow++;
                }

            }
            // Reached by every key that got past the pause and game-over checks, allowing one
            // ReverseRound afterwards.
            this.IsBackble = true;
        }
        #endregion

        /// <summary>
        /// 进行了一次玩家切换的操作
        /// </summary>
        public void ChangePlayer(){
            // Sent while the outgoing player is still current, so SendDataToOnline's IsMyTurn test
            // applies to the player who pressed the button.
            SendDataToOnline (CurrentPlayer.PlayerEntiy.dranetecId, CurrentRound, CurrentThrow, "BTN@");

            this.IsBackble = true;
            // default action = miss
            for (int i = 1; i <= MaxThrow; i++) {
                // Every slot still null becomes an empty string, which scores 0 and shows as "-":
                // a turn ended after one throw gets empty keys in slots 2 and 3.
                if (CurrentPlayer.GetKey (CurrentRound, i ) == null) {
                    CurrentPlayer.SetThrow (CurrentRound, i, string.Empty);
                }
            }
            // 如果不是继续上个回合的数据，而是新的一轮比赛
            if (!ContinuationRound) {
                // && binds tighter than ||: the round advances after the last player in normal
                // mode, or after any team B player in VS mode.
                if (!IsVSMod && CurrentPlayerIndex == PlayerCount
                        || IsVSMod && CurrentTeam == GBPlayer.TeamTagEnum.B) {
                    CurrentRound++;
                    // 游戏回合结束了
                    if (CurrentRound > MaxRound) {
                        // Passing the last round clamps back to MaxRound and ends the game; the
                        // return skips the player switch, OnPlayerChange, the throw reset and the
                        // LED call, leaving IsWaitForChange as it was.
                        CurrentRound = MaxRound;
                        OverGame ();
                        return;
                    } else {
                        // OnRoundChange fires before CurrentPlayerIndex moves, so handlers see the
                        // new round with the old player.
                        if (OnRoundChange != null) {
                            OnRoundChange.Invoke ();
                        }
                    }
                }
            }
            // NextPlayerIndex reads CurrentRound after the increment, which matters for the
            // even/odd rules of three-player VS mode. Example: two players, round 5, player 2
            // presses the button: the round becomes 6, then the index wraps to 1.
            CurrentPlayerIndex = NextPlayerIndex;
            // OnPlayerChange handlers run before CurrentThrow is reset and IsWaitForChange
            // cleared, so they still see the outgoing throw number.
            if (OnPlayerChange != null) {
                OnPlayerChange.Invoke ();
            }

            CurrentThrow = 1;
            IsWaitForChange = false;

            // VS mode uses the doubles LED routine; every other mode uses the single one.
            if (IsVSMod) {
                GM.LEDController.DoublesChangePlayer();
            } else {
                GM.LEDController.ChanagePlayer ();
            }
        }


        /// <summary>
        /// 开始游戏
        /// </summary>
        public void StartGame(){
            // ResetVariables runs before OnGameStart, so handlers see round 1, throw 1, player 1
            // and IsGaming true; players must already be set with ReadyPlayers, because their
            // Reset is called here.
            ResetVariables ();
            if (OnGameStart != null) {
                OnGameStart.Invoke ();
            }
        }
        /// <summary>
        /// 暂停游戏
        /// </summary>
        public void PauseGame(){
            // Only the flag and the callback change; both key handlers test IsPause before
            // anything else.
            IsPause = true;
            if (OnGamePause != null) {
                OnGamePause.Invoke ();
            }
        }
        /// <summary>
        /// 恢复游戏
        /// </summary>
        public void ResumeGame(){
            IsPause = false;
            if (OnGameResume != null) {
                OnGameResume.Invoke();
            }
        }
        /// <summary>
        /// 退出游戏
        /// </summary>
        public void QuitGame(){
            // The player list is cleared before OnGameQuit runs, and Release afterwards removes
            // every delegate, so OnGameQuit is the last callback subscribers receive.
            IsGaming = false;
            mPlayers.Clear ();
            if (OnGameQuit != null) {
                OnGameQuit.Invoke ();
            }
            Release ();
        }

        /// <summary>
        /// Keeps one player for a new game: the first unless its dranetecId matches animal_id, in
        /// which case the second, so that path needs at least two players. The survivor becomes the
        /// only entry of a new list, then OnGameQuit and Release run as in QuitGame.
        /// </summary>
        public void RetryAnimalGame(){
            IsGaming = false;

            // Remove animal player
            int id = GM.GJ.GetConfigur<int> ("animal_id");
            GBPlayer safePlayer = mPlayers [0];
            if (id.ToString ().Equals (mPlayers [ 0 ].PlayerEntiy.dranetecId)) {
                safePlayer = mPlayers [ 1 ];
            }
            mPlayers.Clear ();

            List< GBPlayer> players = new List< GBPlayer> ();
            players.Add ( safePlayer );
            ReadyPlayers (players);

            if (OnGameQuit != null) {
                OnGameQuit.Invoke ();
            }
            Release ();
        }

        /// <summary>
        /// 游戏全部结束了
        /// </summary>
        public void OverGame()
        {
            // Both flags are set before OnGameOver, so its handlers see the game as finished and
            // later BTN@ keys fire OnRedButtonPressed.
            this.IsGaming = false;
            this.IsOver = true;
            if (OnGameOver != null) {
                OnGameOver.Invoke();
            }
        }

        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public void RestartGame(){
            // 重置“环境变量”
            ResetVariables ();
            // Same reset as StartGame, announced through OnGameRestart instead of OnGameStart.
            if (OnGameRestart != null) {
                OnGameRestart.Invoke();
            }
        }


        /// <summary>
        /// 回退之前的一些动作
        /// </summary>
        public void ReverseRound()
        {
            // This method clears IsBackble, so a second call does nothing until another key is
            // handled or ChangePlayer runs.
            if (!IsBackble) {
                return;
            }
            IsBackble = false;

            // round > 1
            if (CurrentRound > 1) {
                // 现在是回退的第一镖的情况
                if (CurrentThrow == 1 && CurrentPlayer.GetKey().Equals(string.Empty)) {
                    // A current player on slot 1 whose GetKey() is empty steps back to the
                    // previous player; when that crosses the start of a round (index 1, or in VS
                    // mode a player whose team enum value is 0) the round drops by one as well.
                    if (CurrentPlayerIndex == 1 || IsVSMod && (int)CurrentTeam == 0) {
                        // The round is lowered before LastPlayerIndex is read, so VS parity uses
                        // the earlier round. Example: two players, round 3, player 1 on slot 1:
                        // the round becomes 2 and player 2 becomes current.
                        CurrentRound -= 1;
                        CurrentPlayerIndex = LastPlayerIndex;
                        if (OnPlayerChange != null) {
                            OnPlayerChange.Invoke ();
                        }
                        if (OnRoundChange != null) {
                            OnRoundChange.Invoke ();
                        }
                    } else {
                        CurrentPlayerIndex = LastPlayerIndex;
                        if (OnPlayerChange != null) {
                            OnPlayerChange.Invoke ();
                        }
                    }
                }
            }
            // round == 1
            else {
                // In round 1 the round never drops; only the player steps back.
                if (CurrentThrow == 1 && CurrentPlayer.GetKey().Equals(string.Empty)) {
                    CurrentPlayerIndex = LastPlayerIndex;
                    if (OnPlayerChange != null) {
                        OnPlayerChange.Invoke ();
                    }
                }
            }
            // From here the current player, after any step back, loses the whole current round and
            // may throw again.
            this.IsWaitForChange = false;
            // Keys are captured before RestRound so OnRoundReverse receives what had been thrown.
            List<string> keys = CurrentPlayer.GetKeys(CurrentRound);

            // The award display for this player and round is reversed before the keys are reset.
            GameCtl.GUI.Award.ReverseAward(CurrentPlayer, CurrentRound);

            CurrentPlayer.RestRound( CurrentRound );
            // Throwing resumes at slot 1 of the same round.
            CurrentThrow = 1;
            if (OnRoundReverse != null) {
                OnRoundReverse.Invoke ( keys );
            }
        }
        /// <summary>
        /// Only the local player's own actions are sent online; the JSON fields are dranetecId, round,
        /// throwCount and key.
        /// </summary>
        public void SendDataToOnline(string grandId, int round, int tThrow, string key){
            // Nothing is sent offline or on another player's turn; the four values go into a
            // Hashtable serialised by LitJson's JsonMapper.ToJson and are passed as one string to
            // SendGameData.
            if (OnlineGame && IsMyTurn) {
                Hashtable hash = new Hashtable ();
                hash.Add ("dranetecId", grandId);
                hash.Add ("round", round);
                hash.Add ("throwCount", tThrow);
                hash.Add ("key", key);
                string data = JsonMapper.ToJson (hash);

                GM.NM.OnlineNet.SendGameData (data);
            }
        }

        /// <summary>
        /// Area of each hit key: each number has two single areas (_1 and _2), one double and one
        /// triple. BULL has no entry in the tables built by InitDictonary, and both 8.0@ and 8.1@
        /// map to Single_Bull.
        /// </summary>
        public enum DartsAreaNames{
            SingleOne_1,
            SingleOne_2,
            DoubleOne,
            TripleOne,
            SingleTwo_1,
            SingleTwo_2,
            DoubleTwo,
            TripleTwo,
            SingleThree_1,
            SingleThree_2,
            DoubleThree,
            TripleThree,
            SingleFour_1,
            SingleFour_2,
            DoubleFour,
            TripleFour,
            SingleFive_1,
            SingleFive_2,
            DoubleFive,
            TripleFive,
            SingleSix_1,
            SingleSix_2,
            DoubleSix,
            TripleSix,
            SingleSeven_1,
            SingleSeven_2,
            DoubleSeven,
            TripleSeven,
            SingleEight_1,
            SingleEight_2,
            DoubleEight,
            TripleEight,
            SingleNine_1,
            SingleNine_2,
            DoubleNine,
            TripleNine,
            SingleTen_1,
            SingleTen_2,
            DoubleTen,
            TripleTen,
            SingleEleven_1,
            SingleEleven_2,
            DoubleEleven,
            TripleEleven,
            SingleTwelve_1,
            SingleTwelve_2,
            DoubleTwelve,
            TripleTwelve,
            SingleThirteen_1,
            SingleThirteen_2,
            DoubleThirteen,
            TripleThirteen,
            SingleFourteen_1,
            SingleFourteen_2,
            DoubleFourteen,
            TripleFourteen,
            SingleFifteen_1,
            SingleFifteen_2,
            DoubleFifteen,
            TripleFifteen,
            SingleSixteen_1,
            SingleSixteen_2,
            DoubleSixteen,
            TripleSixteen,
            SingleSeventeen_1,
            SingleSeventeen_2,
            DoubleSeventeen,
            TripleSeventeen,
            SingleEighteen_1,
            SingleEighteen_2,
            DoubleEighteen,
            TripleEighteen,
            SingleNineteen_1,
            SingleNineteen_2,
            DoubleNineteen,
            TripleNineteen,
            SingleTwenty_1,
            SingleTwenty_2,
            DoubleTwenty,
            TripleTwenty,
            Single_Bull,
            Double_Bull,
            BULL,
            Out,
            Miss
        }

        /// <summary>
        /// Game modes; nothing in this class reads this enum.
        /// </summary>
        public enum GameName{
            GAME_301,
            GAME_501,
            GAME_701,
            GAME_901,
            GAME_1101,
            GAME_1501,
            STANDARD_CRICKET,
            COUNT_UP,
            ANIMAL,
            CRICKET_COUNT_UP,
            HALF_IT,
            BEYOND_TOP,
            Oniren,
            TWO_LINE_BATTLE,
            CUT_THORAT,
            HIDE_AND_SEEK,
            HIDDEN_CRICKET,
            HIDDEN_CUT_THORAT,
            TARGET_BULL,
            TARGET_T20,
            TARGET_HAT,
            TARGET_HORSE,
            SHOOT_FORSE,
            TARGET_CHOICE,
            SPIDER,
            PIRATES,
            MULTIPLE_CRCKET,
            FUN_MISSION,
            ROTATION,
            HYPER_BULL,
            TREASUER_HUNT,
            TICTACTOE
        }

        /// <summary>
        /// Explicit codes 100 to 103; OnlineGameIndex defaults to ONLINE_GAMECODE_OUT, for which
        /// every IsOnline* property is false.
        /// </summary>
        public enum OnlineGameCode{
            ONLINE_GAMECODE_OUT = 100,
            ONLINE_GAMECODE_01 = 101,
            ONLINE_GAMECODE_CR = 102,
            ONLINE_GAMECODE_PRACTICE = 103
        }
    }
}
