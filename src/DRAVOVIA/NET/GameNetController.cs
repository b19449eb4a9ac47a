/*
 * Queues game results and uploads them, retrying each until a response acknowledges it, and also
 * wraps the medley result, result record and ranking requests. PrepareResult adds a pack to
 * mAccounts, UploadResult sends every pack that is due, and UpdatePlayerDataAtNomal handles each
 * response by refreshing matching local players, dropping the acknowledged pack and, once the
 * queue drains, calling the upload handlers. Resends happen only when UploadResult is called
 * again, and nothing in this class schedules that call. The other requests build a URL table with
 * MakeURLData and pass CallNet a path constant and the delegate set through their Reg_ method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVOVIA.Game;
using LitJson;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.NET
{
    public class GameNetController : NetController
    {
        /// <summary>
        /// Handlers are told true once every queued result has been acknowledged, or false when the
        /// outstanding count drops below zero.
        /// </summary>
        private Del_GameResultRequestBack OnGameResultUploadCallback;
        private Del_GameResultRequestBack OnMedleyGameResultUploadCallback;
        /// <summary>
        /// Passed straight to CallNet, so its handlers receive the response JsonData itself rather
        /// than a bool.
        /// </summary>
        private NetManager.Del_RequestBack OnGetMedleyGameResultCallback;
        private NetManager.Del_RequestBack OnMakeGameRusultRecordCallback;
        private NetManager.Del_RequestBack OnGetGameRusultRecordCallback;
        private NetManager.Del_RequestBack OnGetArrangeRanking;
        /// <summary>
        /// Counts sent packs whose responses have not arrived yet. UploadResult increments it on a
        /// pack's first send only, and UpdatePlayerDataAtNomal decrements it on each matched
        /// response.
        /// </summary>
        private int mRecord;

        /// <summary>
        /// Endpoint paths passed to NetManager.CallNet.
        /// </summary>
        private const string GAME_RESULT = "game/result";
        private const string MEDLEY_GAME_RESULT = "game/result1";
        private const string GET_MEDLEY_GAME_RESULT = "game/fightdata";
        private const string MAKE_GAME_RESULT_RECORD = "game/score";
        private const string GET_GAME_RESULT_RECORD = "game/getscore";
        private const string GET_ARRANGE_RANKING = "playdata/rank/getrank";

        public class MedleyResultEntity
        {
            public string dranetecId;
            public int win;
            public int fail;
        }

        /// <summary>
        /// One queued game result. Each field except sendTime is sent under a URL key of the same
        /// name, with no sent as userNo and id sent as dranetecId. sendTime holds the
        /// realtimeSinceStartup of the latest send, and 0 means the pack has never been sent.
        /// </summary>
        private class ResultPack
        {
            public int no;
            public string id;
            public int gameCode;
            public int number;
            public string scoreType;
            public string score1;
            public string score2;
            public string awardVal;
            public string fightDranetecId;
            public string result;
            public string gameType;
            public string awardCount;
            public float sendTime;

            public ResultPack(int no, string id, int gameCode, int number, string scoreType, string score1, string score2, string awardVal, string fightDranetecId, string result,
            string gameType,
            string awardCount)
            {
                this.no = no;
                this.id = id;
                this.gameCode = gameCode;
                this.number = number;
                this.scoreType = scoreType;
                this.score1 = score1;
                this.score2 = score2;
                this.awardVal = awardVal;
                this.fightDranetecId = fightDranetecId;
                this.result = result;
                this.gameType = gameType;
                this.awardCount = awardCount;
                // UploadResult relies on 0 in two ways: to send the pack at once and to count it
                // in mRecord.
                sendTime = 0;
            }
        }

        /// <summary>
        /// Queue of pending results. A pack stays here until a response with its dranetecId arrives, so
        /// UploadResult can send it again.
        /// </summary>
        private List<ResultPack> mAccounts = new List<ResultPack>();

        public GameNetController()
            : base()
        {
        }

        public override void ReleaseDelegate()
        {
            base.ReleaseDelegate();
            OnGameResultUploadCallback = null;
            OnMedleyGameResultUploadCallback = null;
            OnGetMedleyGameResultCallback = null;
            OnMakeGameRusultRecordCallback = null;
        }

        /// <summary>
        /// Queues a result unless a pack with the same id is already waiting. In that case the call
        /// is ignored and the queued values stay as they were. Unlike the GBPlayer overload, this
        /// one does no login check, but the pack still waits in mAccounts until UploadResult runs
        /// with DBM.Logined true.
        /// </summary>
        public void PrepareResult(int no, string id, int gameCode, int number, string scoreType, string score1, string score2, string awardVal, string fightDranetecId, string result,
            string gameType = "0",
            string awardCount = "")
        {
            foreach (ResultPack pack in mAccounts)
            {
                if (pack.id.Equals(id))
                    return;
            }
            ResultPack _pack = new ResultPack(no, id, gameCode, number, scoreType, score1, score2, awardVal, fightDranetecId, result, gameType, awardCount);
            if (!mAccounts.Contains(_pack))
                mAccounts.Add(_pack);
        }

        /// <summary>
        /// Works like the other overload, but the fields come from player.GBResult, and nothing is
        /// queued while DBM.Logined is false, so a result prepared in that state is not kept.
        /// </summary>
        public void PrepareResult(GBPlayer player)
        {
            Log.i("prepare result");
            if (!TeldaDor.GM.DBM.Logined)
                return;
            foreach (ResultPack pack in mAccounts)
            {
                if (pack.id.Equals(player.GBResult.Id))
                    return;
            }
            ResultPack _pack = new ResultPack(player.GBResult.No, player.GBResult.Id, player.GBResult.GameCode, player.GBResult.Number, player.GBResult.ScoreType, player.GBResult.Score1,
                player.GBResult.Score2, player.GBResult.AwardVal, player.GBResult.FightDranetecId, player.GBResult.Result,
            player.GBResult.GameType,
            player.GBResult.AwardCount);
            if (!mAccounts.Contains(_pack))
                mAccounts.Add(_pack);
        }

        /// <summary>
        /// With plus true, back is added to the existing handlers; with plus false, it replaces all
        /// of them. Every Reg_ method in this class follows the same rule.
        /// </summary>
        public void Reg_UploadResult(Del_GameResultRequestBack back, bool plus = true)
        {
            if (plus)
                OnGameResultUploadCallback += back;
            else
                OnGameResultUploadCallback = back;
        }

        /// <summary>
        /// A null argument clears every handler; otherwise only back is removed.
        /// </summary>
        public void UnReg_UploadResult(Del_GameResultRequestBack back = null)
        {
            if (back != null)
                OnGameResultUploadCallback -= back;
            else
                OnGameResultUploadCallback = null;
        }

        /// <summary>
        /// Sends every queued pack that has never been sent, or was last sent more than 10 seconds
        /// ago, as its own GAME_RESULT request, and stamps it with the current time. Packs stay
        /// queued after sending, and only a matching response removes them, so repeated calls retry
        /// uploads that got no answer. Nothing is sent while DBM.Logined is false.
        /// </summary>
        public void UploadResult()
        {
            if (!TeldaDor.GM.DBM.Logined)
                return;
            foreach (ResultPack pack in mAccounts)
            {
                // A first send passes this check because sendTime starts at 0. A pack that was
                // tried recently is skipped and keeps its stamp, so a pack sent at t=100 is
                // resent on the first poll after t=110.
                if (pack.sendTime != 0 && Time.realtimeSinceStartup - pack.sendTime <= 10)
                {
                    continue;
                }
                // Incremented once per pack, on its first send, since the response handler
                // removes each pack only once.
                if (pack.sendTime == 0)
                    mRecord++;
                // The array alternates key and value.
                Hashtable table = this.MakeURLData(new object[]
                {
                "userNo",
                pack.no,
                "dranetecId",
                pack.id,
                "gameCode",
                pack.gameCode,
                "number",
                pack.number,
                "scoreType",
                pack.scoreType,
                "score1",
                pack.score1,
                "score2",
                pack.score2,
                "awardVal",
                pack.awardVal,
                "fightDranetecId",
                pack.fightDranetecId,
                "result",
                pack.result,
                "gameType",
                pack.gameType,
                "awardCount",
                pack.awardCount
                });
                // The stamp is set before the call, so the 10-second wait in the check above
                // counts from this send.
                pack.sendTime = Time.realtimeSinceStartup;
                // Every response on this path goes to UpdatePlayerDataAtNomal, which matches it
                // back to its pack by dranetecId.
                TeldaDor.GM.NM.CallNet(GAME_RESULT, table, new NetManager.Del_RequestBack(this.UpdatePlayerDataAtNomal), false, 0, null, null, null);
            }
        }

        /// <summary>
        /// Forgets all queued packs and resets the outstanding count. A response to an earlier send
        /// that arrives afterwards finds nothing to remove. Because the count is 0 and the queue is
        /// empty, it still reports true to the upload handlers.
        /// </summary>
        public void CancelUpload()
        {
            mRecord = 0;
            mAccounts.Clear();
        }

        /// <summary>
        /// Copies rating, rating2, rank and totalOlgame from a response onto every entry of
        /// DBM.UserEntity.Players whose dranetecId matches the response's. The loop does not stop
        /// at the first match. Nothing is copied while GJ.OnlineGame is true. double.Parse throws
        /// on a value that is not a number.
        /// </summary>
        void UpdatePlayerData(JsonData data)
        {
            if (TeldaDor.GM.GJ.OnlineGame)
                return;
            var dranetecId = data["dranetecId"].ToString();
            for (int i = 0; i < TeldaDor.GM.DBM.UserEntity.Players.Count; i++)
            {
                if (TeldaDor.GM.DBM.UserEntity.Players[i].dranetecId.Equals(dranetecId))
                {
                    TeldaDor.GM.DBM.UserEntity.Players[i].rating = double.Parse(data["rating"].ToString());
                    TeldaDor.GM.DBM.UserEntity.Players[i].rating2 = double.Parse(data["rating2"].ToString());
                    TeldaDor.GM.DBM.UserEntity.Players[i].rank = data["rank"].ToString();
                    TeldaDor.GM.DBM.UserEntity.Players[i].totalOlgame = (int)data["totalOlgame"];
                }
            }
        }

        /// <summary>
        /// Handles each GAME_RESULT response. It refreshes local players, then removes the first
        /// queued pack whose id equals the response's dranetecId and decrements mRecord. For
        /// example, sending two packs makes mRecord 2; the first response leaves it at 1 and fires
        /// nothing, and the second leaves it at 0 with an empty queue and fires true. A response
        /// whose id matches no queued pack changes neither the queue nor the count.
        /// </summary>
        void UpdatePlayerDataAtNomal(JsonData data)
        {
            // This runs first, so an exception while parsing the player fields leaves the pack
            // queued and the count unchanged.
            this.UpdatePlayerData(data);
            string dranetecId = data["dranetecId"].ToString();
            foreach (ResultPack pack in mAccounts)
            {
                if (pack.id.Equals(dranetecId))
                {
                    // Removing inside the foreach works only because break leaves the loop at
                    // once; continuing to iterate after the removal would throw.
                    mAccounts.Remove(pack);
                    mRecord--;
                    break;
                }
            }
            // Success needs both the count at zero and an empty queue, so a pack that is queued
            // but not yet sent keeps this from firing.
            if (mRecord == 0 && mAccounts.Count == 0)
            {
                if (OnGameResultUploadCallback != null)
                    OnGameResultUploadCallback(true);
            }
            else if (mRecord < 0)
            {
                if (OnGameResultUploadCallback != null)
                    OnGameResultUploadCallback(false);
            }
        }

        public void Reg_UploadMedleyResult(Del_GameResultRequestBack back, bool plus = true)
        {
            if (plus)
                OnMedleyGameResultUploadCallback += back;
            else
                OnMedleyGameResultUploadCallback = back;
        }

        public void UnReg_UploadMedleyResult(Del_GameResultRequestBack back = null)
        {
            if (back != null)
                OnMedleyGameResultUploadCallback -= back;
            else
                OnMedleyGameResultUploadCallback = null;
        }

        /// <summary>
        /// Sends one medley result right away, with no queue and no retry. A no of 0 is replaced by
        /// DBM.UserNo.
        /// </summary>
        public void UploadMedleyResult(string dranetecId, int gameCode, string fightDranetecId, string result, int no = 0)
        {
            if (no == 0)
                no = TeldaDor.GM.DBM.UserNo;
            Hashtable table = this.MakeURLData(new object[] {
			    "userNo", 
			    no, 
			    "dranetecId", 
			    dranetecId, 
			    "gameCode", 
			    gameCode, 
			    "fightDranetecId", 
			    fightDranetecId, 
			    "result", 
			    result
		});

            TeldaDor.GM.NM.CallNet(MEDLEY_GAME_RESULT, table, new NetManager.Del_RequestBack(this.UpdatePlayerAtMedley), false, 0, null, null, null);
        }

        /// <summary>
        /// The medley handlers are only ever told true, and only when a response comes back; this
        /// path never reports false.
        /// </summary>
        private void UpdatePlayerAtMedley(JsonData data)
        {
            this.UpdatePlayerData(data);
            if (OnMedleyGameResultUploadCallback != null)
                OnMedleyGameResultUploadCallback(true);
        }

        public void Reg_GetMedleyResult(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetMedleyGameResultCallback += back;
            else
                OnGetMedleyGameResultCallback = back;
        }

        public void UnReg_GetMedleyResult(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetMedleyGameResultCallback -= back;
            else
                OnGetMedleyGameResultCallback = null;
        }

        /// <summary>
        /// The key here is "dranetecIds", plural, unlike the other endpoints. The response goes
        /// straight to the registered callback, and the callback in effect at call time is the one
        /// that is passed.
        /// </summary>
        public void GetMedleyResult(string dranetecId, int gameCode, int no = 0)
        {
            if (no == 0)
                no = TeldaDor.GM.DBM.UserNo;
            Hashtable table = this.MakeURLData(new object[] {
			    "userNo", 
			    no, 
			    "dranetecIds", 
			    dranetecId, 
			    "gameCode", 
			    gameCode
		});

            TeldaDor.GM.NM.CallNet(GET_MEDLEY_GAME_RESULT, table, OnGetMedleyGameResultCallback, false, 0, null, null, null);
        }

        /// <summary>
        /// isWin is sent as 1 or 0. The response goes to OnMakeGameRusultRecordCallback as it
        /// stands at call time.
        /// </summary>
        public void MakeGameResultRecord(string playerDranetecId, string rivalDranetecId, int gameCode, bool isWin, string selfScore = "", string rivalScore = "")
        {
            Hashtable table = this.MakeURLData(new object[] {
                "userNo",
                TeldaDor.GM.DBM.UserNo,
                "dranetecId",
                playerDranetecId,
                "rivalDranetecId",
                rivalDranetecId,
                "gameCode",
                gameCode,
                "isWin",
                isWin ? 1 : 0,
                "selfScore",
                selfScore,
                "rivalScore",
                rivalScore
            });

            TeldaDor.GM.NM.CallNet(MAKE_GAME_RESULT_RECORD, table, OnMakeGameRusultRecordCallback, false, 0, null, null, null);
        }

        public void Reg_GetGameResultRecord(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetGameRusultRecordCallback += back;
            else
                OnGetGameRusultRecordCallback = back;
        }

        public void UnReg_GetGameResultRecord(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetGameRusultRecordCallback -= back;
            else
                OnGetGameRusultRecordCallback = null;
        }

        public void GetGameResultRecord(int userNo, string dranetecId, string rivalDranetecId)
        {
            Hashtable table = this.MakeURLData(new object[] {
                "userNo",
                TeldaDor.GM.DBM.UserNo,
                "dranetecId",
                dranetecId,
                "rivalDranetecId",
                rivalDranetecId
            });

            TeldaDor.GM.NM.CallNet(GET_GAME_RESULT_RECORD, table, OnGetGameRusultRecordCallback, false, 0, null, null, null);
        }

        public void Reg_GetArrangeRanking(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetArrangeRanking += back;
            else
                OnGetArrangeRanking = back;
        }

        public void UnReg_GetArrangeRanking(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetArrangeRanking -= back;
            else
                OnGetArrangeRanking = null;
        }

        /// <summary>
        /// Sends the current DBM.UserNo and DranetecId along with the requested score type; the
        /// response goes to the OnGetArrangeRanking handlers.
        /// </summary>
        public void GetArrangeRanking(int ScoreType, bool renew = false)
        {
            Hashtable table = this.MakeURLData(new object[] {
                "userNo",
                TeldaDor.GM.DBM.UserNo,
                "dranetecId",
                TeldaDor.GM.DBM.DranetecId,
                "scoreType",
                ScoreType
            });

            TeldaDor.GM.NM.CallNet(GET_ARRANGE_RANKING, table, OnGetArrangeRanking, false, 0, null, null, null);
        }

        /// <summary>
        /// Signature of the two upload callbacks. UpdatePlayerDataAtNomal and UpdatePlayerAtMedley
        /// decide the value of success.
        /// </summary>
        public delegate void Del_GameResultRequestBack(bool success);
    }
}
