/*
 * Wraps player and friend-group server endpoints. Each endpoint pairs a callback field with a Reg_
 * method that adds to or replaces it and an UnReg_ method that removes one handler or clears them
 * all. Its request method builds a Hashtable with MakeURLData and passes it, the endpoint path and
 * the field's current delegate to GM.NM.CallNet. Most requests take userNo and dranetecId from
 * GM.DBM, a few take them from the caller, and uploads send byte arrays in a second Hashtable.
 * Handlers must be registered before the request method runs, and FamilyRegister and DeletePlayer
 * also hand CallNet a private follow-up method, ReloadPlayers or F2G.
 */
using System.Collections;
using LitJson;
using TeldaDor;

namespace DRAVOVIA.NET
{
	/// <summary>
	/// One delegate field per endpoint persists across requests, so a handler added once stays
	/// attached to later requests until it is removed or ReleaseDelegate runs.
	/// </summary>
	public class PlayerNetController : NetController
	{
		// 注册玩家
		private NetManager.Del_RequestBack OnPlayerRegisterCallback;
		// 更改玩家暱称
		private NetManager.Del_RequestBack OnUpdatePlayerCallback;
		// 刪除玩家
		private NetManager.Del_RequestBack OnDeletePlayerCallback;
		// 刪除親友
		private NetManager.Del_RequestBack OnDeleteFriendCallback;
		// 取得玩家讚數
		private NetManager.Del_RequestBack OnGetPlayerGoodCountCallback;
		// 打開/關閉群組邀請
		private NetManager.Del_RequestBack OnToggleDisturbCallback;
		// 取得排名統計
		private NetManager.Del_RequestBack OnPlayerStatsCallback;
		// 取得獎狀
		private NetManager.Del_RequestBack OnPlayerAwardCallback;
		// 取得數據解釋
		private NetManager.Del_RequestBack OnPlayerAnalysisCallback;
		// 取得細項成績
		private NetManager.Del_RequestBack OnPlayerScoreCallback;
		// 取得親友資料
		private NetManager.Del_RequestBack OnPlayerGroupCallback;
		// 取得排行榜資料
		private NetManager.Del_RequestBack OnPlayerRankCallback;
		// 搜尋親友
		private NetManager.Del_RequestBack OnPlayerSearchCallback;
		// 邀請親友
		private NetManager.Del_RequestBack OnPlayerInviteCallback;
		// 詢問親友邀請結果
		private NetManager.Del_RequestBack OnCheckReplyCallback;
		// 接受/拒絕親友邀請
		private NetManager.Del_RequestBack OnReplyCallback;
		// 取得玩家評等
		private NetManager.Del_RequestBack OnGetRatingCallback;
        // 家庭多人註冊
        private NetManager.Del_RequestBack OnFamilyRegisterCallback;
        // 取得親友
        private NetManager.Del_RequestBack OnGetFriendsCallback;
        // 取得 關閉不想被親友邀請時，仍會出現在親友欄中的玩家
        private NetManager.Del_RequestBack OnGetStrangerInvitCallback;
        // 搜尋玩家
        private NetManager.Del_RequestBack OnGetSearchPlayerCallback;
        /// <summary>
        /// Handler fields for GetProfile and GetFamilyData, which have no comment of their own.
        /// </summary>
        private NetManager.Del_RequestBack OnGetProfileCallback;
        private NetManager.Del_RequestBack OnGetFamilyDataCallback;

        // API位置
        private const string REGISTER = "player/register";
        /// <summary>
        /// Each path is passed as the first argument to CallNet; the v2 paths further down are
        /// separate endpoints from group/get, group/hasreply and group/search, each with its own
        /// callback field.
        /// </summary>
        private const string UPDATE = "player/update";
        private const string DELETE = "player/delete";
        private const string DELETE_FRIEND = "playdata/group/del";
        private const string GOODCOUNT = "player/goodcount";
        private const string DISTURB = "player/invitefilter";
        private const string STATS = "playdata/stats/get";
        private const string AWARD = "playdata/award/get";
        private const string ANALYSIS = "playdata/analysis/get";
        private const string SCORE = "playdata/stats/getscore";
        private const string GROUP = "playdata/group/get";
        private const string RANK = "playdata/rank/get";
        private const string SEARCH = "playdata/group/search";
        private const string INVITE = "playdata/group/invite";
        private const string CHECK_REPLY = "playdata/group/hasreply";
        private const string REPLY = "playdata/group/reply";
        private const string GET_RATE = "player/getstats";

        // 家庭多人註冊
        private const string FAMILY_REGISTER = "player/registerfamily";
        // 取得親友
        private const string GET_FRIENDS = "playdata/group/getv2";
        // 取得 關閉不想被親友邀請時，仍會出現在親友欄中的玩家
        private const string GET_STRANGER_INVITE = "playdata/group/hasreplyv2";
        // 搜尋玩家
        private const string SEARCH_PLAYER = "playdata/group/searchv2";
        // 取得玩家頭圖等資訊
        private const string GET_PROFILE = "player/getcard";
        // 取得玩家分數等資訊
        private const string GET_FAMILY_DATA = "player/getfamilystats";

        /// <summary>
        /// Calls the base version first, then nulls every one of the 23 callback fields declared
        /// here; after this, each request method passes a null delegate until a Reg_ method runs
        /// again.
        /// </summary>
        public override void ReleaseDelegate()
        {
	        base.ReleaseDelegate();
            OnPlayerRegisterCallback = null;
            OnUpdatePlayerCallback = null;
            OnDeletePlayerCallback = null;
            OnDeleteFriendCallback = null;
            OnGetPlayerGoodCountCallback = null;
            OnToggleDisturbCallback = null;
            OnPlayerStatsCallback = null;
            OnPlayerAwardCallback = null;
            OnPlayerAnalysisCallback = null;
            OnPlayerScoreCallback = null;
            OnPlayerGroupCallback = null;
            OnPlayerRankCallback = null;
            OnPlayerSearchCallback = null;
            OnPlayerInviteCallback = null;
            OnCheckReplyCallback = null;
            OnReplyCallback = null;
            OnGetRatingCallback = null;
            OnFamilyRegisterCallback = null;
            OnGetFriendsCallback = null;
            OnGetStrangerInvitCallback = null;
            OnGetSearchPlayerCallback = null;
            OnGetProfileCallback = null;
            OnGetFamilyDataCallback = null;
        }

		#region Player API

		/// <summary>
		/// 註冊玩家
		/// </summary>
		public void Reg_PlayerRegister(NetManager.Del_RequestBack back, bool plus = true)
		{
			// With plus true, handlers accumulate: registering A and then B leaves both attached,
			// while with plus false the second call leaves only B; every Reg_ method below repeats
			// this pattern.
			if (plus)
				OnPlayerRegisterCallback += back;
			else
				OnPlayerRegisterCallback = back;
		}
		public void UnReg_PlayerRegister(NetManager.Del_RequestBack back = null)
		{
			// Passing a handler removes one instance of it and leaves the others; removing one
			// that is not attached changes nothing; passing null or nothing drops every handler.
			if (back != null)
				OnPlayerRegisterCallback -= back;
			else OnPlayerRegisterCallback = null;
		}
		/// <summary>
		/// The account number comes from GM.DBM.UserNo, the nickname and dranetecId from the
		/// caller, and the portrait travels in a separate file table under the key imagePass.
		/// </summary>
		public void PlayerRegister(string id, string playerName, byte[] portrait)
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"nickname", playerName,
						"dranetecId", id
			);
			// A missing portrait becomes an empty array, so the file table always carries an
			// imagePass entry holding a byte array.
			if (portrait == null)
			{
				portrait = new byte[0];
			}
			// A new file table is built on every call, so no image from an earlier request is
			// carried over.
			Hashtable reqfile = new Hashtable();
			reqfile.Add("imagePass", portrait);
			// CallNet receives the delegate held in the field at this moment; delegates are
			// immutable, so handlers registered after this line do not join this request.
			GM.NM.CallNet(REGISTER, data, OnPlayerRegisterCallback, true, 0, reqfile);
		}

		/// <summary>
		/// 更改玩家暱称
		/// </summary>
		public void Reg_PlayerUpdate(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
				OnUpdatePlayerCallback += back;
			else
				OnUpdatePlayerCallback = back;
		}
		public void UnReg_PlayerUpdate(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnUpdatePlayerCallback -= back;
            else
                OnUpdatePlayerCallback = null;
		}
		/// <summary>
		/// Unlike PlayerRegister, the user number comes from the caller as a string rather than
		/// from GM.DBM, so the caller decides which account's player is updated; the portrait is
		/// handled the same way.
		/// </summary>
		public void UpdatePlayerInfo(string no, string playerName, string id, byte[] portrait)
		{
			Hashtable data = MakeURLData("userNo", no,
						"nickname", playerName,
						"dranetecId", id
			);
			if (portrait == null)
			{
				portrait = new byte[0];
			}
			Hashtable reqfile = new Hashtable();
			reqfile.Add("imagePass", portrait);
			GM.NM.CallNet(UPDATE, data, OnUpdatePlayerCallback, true, 0, reqfile);
		}

		/// <summary>
		/// 刪除玩家
		/// </summary>
		public void Reg_PlayerDelete(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
				OnDeletePlayerCallback += back;
			else
				OnDeletePlayerCallback = back;
		}
		public void UnReg_PlayerDelete(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnDeletePlayerCallback -= back;
            else
                OnDeletePlayerCallback = null;
		}
		/// <summary>
		/// Sends only the account number and the target dranetecId, with null in the file-table
		/// slot and F2G as an extra trailing argument.
		/// </summary>
		public void DeletePlayer(string id)
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", id
			);
			GM.NM.CallNet(DELETE, data, OnDeletePlayerCallback, true, 0, null, F2G);
		}

		/// <summary>
		/// 刪除親友
		/// </summary>
		public void Reg_FriendDelete(NetManager.Del_RequestBack back, bool plus = false)
		{
			// This Reg_ defaults plus to false, so a call without the second argument replaces the
			// handler; Reg_GetStats through Reg_GroupReply share that default, while the other
			// Reg_ methods add by default.
			if (plus)
				OnDeleteFriendCallback += back;
			else
				OnDeleteFriendCallback = back;
		}
		public void UnReg_FriendDelete(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnDeleteFriendCallback -= back;
            else
                OnDeleteFriendCallback = null;
		}
		/// <summary>
		/// The logged-in player is sent as dranetecId and the target as friendDranetecId. That naming is
		/// shared by search, invite and reply.
		/// </summary>
		public void DeleteFriendFromGroup(string id)
		{
			Hashtable data = MakeURLData(
						"userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId,
						"friendDranetecId", id
			);
			GM.NM.CallNet(DELETE_FRIEND, data, OnDeleteFriendCallback, true, 0);
		}

		/// <summary>
		/// 取得玩家被讚數
		/// </summary>
		public void Reg_GetPlayerGoodCount(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
				OnGetPlayerGoodCountCallback += back;
			else
				OnGetPlayerGoodCountCallback = back;
		}
		public void UnReg_GetPlayerGoodCount(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnGetPlayerGoodCountCallback -= back;
            else
                OnGetPlayerGoodCountCallback = null;
		}
		/// <summary>
		/// The dranetecId asked about comes from the caller and is paired with the logged-in
		/// account's number.
		/// </summary>
		public void GetPlayerGoodCount(string id)
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", id
			);
			GM.NM.CallNet(GOODCOUNT, data, OnGetPlayerGoodCountCallback, true, 0);
		}

		#endregion
		#region Grouping API

		/// <summary>
		/// 打開/關閉群組邀請
		/// </summary>
		public void Reg_ToggleDisturb(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
				OnToggleDisturbCallback += back;
			else
				OnToggleDisturbCallback = back;
		}
		public void UnReg_ToggleDisturb(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnToggleDisturbCallback -= back;
            else
                OnToggleDisturbCallback = null;
		}
		/// <summary>
		/// 打開/關閉群組邀請
		/// </summary>
		/// <param name="on">True打開, False關閉</param>
		public void ToggleDisturb(bool on)
		{
			// The flag is sent as an integer: ToggleDisturb(true) sends status 1 and
			// ToggleDisturb(false) sends status 0.
			Hashtable data = MakeURLData(
						"userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId,
						"status", on ? 1 : 0
			);
			GM.NM.CallNet(DISTURB, data, OnToggleDisturbCallback, true, 0);
		}

		/// <summary>
		/// 本回合9分類統計整理
		/// </summary>
		public void Reg_GetStats(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnPlayerStatsCallback += back;
			else
				OnPlayerStatsCallback = back;
		}
		public void UnReg_GetStats(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnPlayerStatsCallback -= back;
            else
                OnPlayerStatsCallback = null;
		}
		/// <summary>
		/// The stats, award, analysis, score, group and rank reads send the logged-in userNo and
		/// dranetecId and pass false and 30 to CallNet, where the register, update and group-invite
		/// calls pass true and 0.
		/// </summary>
		public void GetStats()
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId
			);
			GM.NM.CallNet(STATS, data, OnPlayerStatsCallback, false, 30);
		}

		/// <summary>
		/// 本月桌數、小分、大分、大分報酬、本年小分桌中位數
		/// </summary>
		public void Reg_GetAward(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnPlayerAwardCallback += back;
			else
				OnPlayerAwardCallback = back;
		}
		public void UnReg_GetAward(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnPlayerAwardCallback -= back;
            else
                OnPlayerAwardCallback = null;
		}
		public void GetAward()
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId
			);
			GM.NM.CallNet(AWARD, data, OnPlayerAwardCallback, false, 30);
		}

		/// <summary>
		/// 近10桌名次走勢、推桿星數走勢、果嶺星數走勢
		/// </summary>
		public void Reg_GetAnalysis(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnPlayerAnalysisCallback += back;
			else
				OnPlayerAnalysisCallback = back;
		}
		public void UnReg_GetAnalysis(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnPlayerAnalysisCallback -= back;
            else
                OnPlayerAnalysisCallback = null;
		}
		public void GetAnalysis()
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId
			);
			GM.NM.CallNet(ANALYSIS, data, OnPlayerAnalysisCallback, false, 30);
		}

		/// <summary>
		/// Done、推桿、短桿、中桿、長桿、球技指數、熱門評等
		/// </summary>
		public void Reg_GetScore(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnPlayerScoreCallback += back;
			else
				OnPlayerScoreCallback = back;
		}
		public void UnReg_GetScore(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnPlayerScoreCallback -= back;
            else
                OnPlayerScoreCallback = null;
		}
		public void GetScore()
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId
			);
			GM.NM.CallNet(SCORE, data, OnPlayerScoreCallback, false, 30);
		}

		/// <summary>
		/// 取得群組資料
		/// </summary>
		public void Reg_GetGroup(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnPlayerGroupCallback += back;
			else
				OnPlayerGroupCallback = back;
		}
		public void UnReg_GetGroup(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnPlayerGroupCallback -= back;
            else
                OnPlayerGroupCallback = null;
		}
		public void GetGroup()
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId
			);
			GM.NM.CallNet(GROUP, data, OnPlayerGroupCallback, false, 30);
		}

		/// <summary>
		/// 取得排行榜總表
		/// </summary>
		public void Reg_GetRank(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnPlayerRankCallback += back;
			else
				OnPlayerRankCallback = back;
		}
		public void UnReg_GetRank(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnPlayerRankCallback -= back;
            else
                OnPlayerRankCallback = null;
		}
		/// <summary>
		/// The three type codes are forwarded as extra fields without any range check.
		/// </summary>
		public void GetRank(int categoryType, int scoreType, int awardType)
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
                        "dranetecId", GM.DBM.DranetecId, "categoryType", categoryType, "scoreType", scoreType, "awardType", awardType 
			);
			GM.NM.CallNet(RANK, data, OnPlayerRankCallback, false, 30);
		}

		/// <summary>
		/// 搜尋親友
		/// </summary>
		public void Reg_GroupPlayerSearch(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnPlayerSearchCallback += back;
			else
				OnPlayerSearchCallback = back;
		}
		public void UnReg_GroupPlayerSearch(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnPlayerSearchCallback -= back;
            else
                OnPlayerSearchCallback = null;
		}
		/// <summary>
		/// Looks up a single id on the older group/search path; SearchPlayer below uses searchv2
		/// with paging and filters instead.
		/// </summary>
		public void SearchDranetecId(string dranetecId)
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId,
						"friendDranetecId", dranetecId
			);
			GM.NM.CallNet(SEARCH, data, OnPlayerSearchCallback, true, 0);
		}

		/// <summary>
		/// 邀請
		/// </summary>
		public void Reg_GroupPlayerInvite(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnPlayerInviteCallback += back;
			else
				OnPlayerInviteCallback = back;
		}
		public void UnReg_GroupPlayerInvite(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnPlayerInviteCallback -= back;
            else
                OnPlayerInviteCallback = null;
		}
		/// <summary>
		/// Sends the same three keys as SearchDranetecId and DeleteFriendFromGroup; only the path
		/// and the callback differ.
		/// </summary>
		public void InviteDranetecId(string dranetecId)
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId,
						"friendDranetecId", dranetecId
			);
			GM.NM.CallNet(INVITE, data, OnPlayerInviteCallback, true, 0);
		}

		/// <summary>
		/// 詢問回覆狀態
		/// </summary>
		public void Reg_GroupOnCheckReply(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnCheckReplyCallback += back;
			else
				OnCheckReplyCallback = back;
		}
		public void UnReg_GroupOnCheckReply(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnCheckReplyCallback -= back;
            else
                OnCheckReplyCallback = null;
		}
		/// <summary>
		/// Sends no target id, only the logged-in account's two keys.
		/// </summary>
		public void CheckReply()
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId
			);
			GM.NM.CallNet(CHECK_REPLY, data, OnCheckReplyCallback, true, 0);
		}

		/// <summary>
		/// 接受/拒絕親友邀請
		/// </summary>
		public void Reg_GroupReply(NetManager.Del_RequestBack back, bool plus = false)
		{
			if (plus)
				OnReplyCallback += back;
			else
				OnReplyCallback = back;
		}
		public void UnReg_GroupReply(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnReplyCallback -= back;
            else
                OnReplyCallback = null;
		}
		/// <summary>
		/// status is forwarded as given; no accept or reject value is chosen here, so the caller
		/// must pass the code the endpoint expects.
		/// </summary>
		public void Reply(string dranetecId, int status)
		{
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
						"dranetecId", GM.DBM.DranetecId,
						"friendDranetecId", dranetecId,
						"status", status
			);
			GM.NM.CallNet(REPLY, data, OnReplyCallback, true, 0);
		}

		/// <summary>
		/// 取得玩家評等
		/// </summary>
		public void Reg_GetPlayerRating(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
				OnGetRatingCallback += back;
			else
				OnGetRatingCallback = back;
		}
		public void UnReg_GetPlayerRating(NetManager.Del_RequestBack back = null)
		{
            if (back != null)
                OnGetRatingCallback -= back;
            else
                OnGetRatingCallback = null;
		}
		public void GetPlayerRating(string dranetecId, int scoreType)
		{
			// Here UserNo is passed as is rather than through ToString, unlike most calls above.
			// dranetecId comes from the caller, so any player's rating can be asked for.
			Hashtable data = MakeURLData("userNo", GM.DBM.UserNo,
						"dranetecId", dranetecId,
                        "scoreType", scoreType
			);
			GM.NM.CallNet(GET_RATE, data, OnGetRatingCallback, false, 0);
		}

        // 註冊家庭多人
        //參數:userNo nickname2 nickname3 nickname4 imagePass2 (file) imagePass3 (file) imagePass4 (file)
        public void Reg_FamilyRegister(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnFamilyRegisterCallback += back;
            else
                OnFamilyRegisterCallback = back;
        }
        public void UnReg_FamilyRegister(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnFamilyRegisterCallback -= back;
            else OnFamilyRegisterCallback = null;
        }
        /// <summary>
        /// Registers up to three extra players in one request: nickname2 to nickname4 go as form
        /// fields and the images go in the file table under imagePass2 to imagePass4.
        /// </summary>
        public void FamilyRegister(string nickname2, string nickname3, string nickname4, byte[] imagePass2, byte[] imagePass3, byte[] imagePass4)
        {
            Hashtable data = MakeURLData("userNo", GM.DBM.UserNo.ToString(),
                "nickname2", nickname2,
                "nickname3", nickname3,
                "nickname4", nickname4
            );
            // Each null image is replaced by an empty array, so all three file keys are always
            // present even when only one image is given.
            if (imagePass2 == null)
            {
                imagePass2 = new byte[0];
            }
            if (imagePass3 == null)
            {
                imagePass3 = new byte[0];
            }
            if (imagePass4 == null)
            {
                imagePass4 = new byte[0];
            }
            Hashtable reqfile = new Hashtable();
            reqfile.Add("imagePass2", imagePass2);
            reqfile.Add("imagePass3", imagePass3);
            reqfile.Add("imagePass4", imagePass4);
            // ReloadPlayers fills the trailing slot that DeletePlayer fills with F2G, and it
            // expects a JsonData that holds a player array.
            GM.NM.CallNet(FAMILY_REGISTER, data, OnFamilyRegisterCallback, true, 0, reqfile, ReloadPlayers);
        }
		
		/// <summary>
		/// Expects data["player"] to be a JSON array; it is serialized back with ToJson and mapped
		/// by LitJson's JsonMapper to PlayerEntity[].
		/// </summary>
		private void ReloadPlayers(JsonData data)
		{
			// Three fields of GM.DBM.CurrentPlayer are saved before the list is rebuilt and
			// written back afterwards, each to the field it was read from, so those values survive
			// the reload.
			string a102 = GM.DBM.CurrentPlayer.a101;
			string sa102 = GM.DBM.CurrentPlayer.a102;
			string a201 = GM.DBM.CurrentPlayer.a201;
			
			PlayerEntity[] players = JsonMapper.ToObject<PlayerEntity[]>(data["player"].ToJson());
			// Mapping happens before Clear, so if JsonMapper throws, the existing Players list is
			// left as it was.
			GM.DBM.UserEntity.Players.Clear();
			foreach (PlayerEntity player in players)
			{
				// Every rebuilt entry takes the account's countryCode, overriding any value mapped
				// from the JSON.
				player.countryCode = GM.DBM.UserEntity.countryCode;
				GM.DBM.UserEntity.Players.Add(player);
			}
			GM.DBM.CurrentPlayer.a101 = a102;
			GM.DBM.CurrentPlayer.a102 = sa102;
			GM.DBM.CurrentPlayer.a201 = a201;
			// Ends with the same follow-up that DeletePlayer passes to CallNet.
			F2G(data);	// 直接 F2G
		}
		
		// 直接 F2G
		private void F2G(JsonData data)
		{
			// The JsonData argument is ignored; the parameter only gives F2G the same signature as
			// ReloadPlayers, so either can fill CallNet's trailing slot.
			GM.NM.GuestNet.F2GUEST();
		}
		
        // 取得親友
        //參數:userNo dranetecId
        public void Reg_GetFriends(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetFriendsCallback += back;
            else
                OnGetFriendsCallback = back;
        }
        public void UnReg_GetFriends(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetFriendsCallback -= back;
            else
                OnGetFriendsCallback = null;
        }
        /// <summary>
        /// renew picks the fifth CallNet argument: GetFriends(true) passes 0 and GetFriends()
        /// passes 8; UserNo goes without ToString here, as in the other v2 calls.
        /// </summary>
        public void GetFriends(bool renew = false)
        {
            Hashtable data = MakeURLData("userNo", GM.DBM.UserNo,
                        "dranetecId", GM.DBM.DranetecId
            );
            GM.NM.CallNet(GET_FRIENDS, data, OnGetFriendsCallback, false, renew? 0 : 8);
        }
        /// <summary>
        /// Adds to or replaces OnGetStrangerInvitCallback, the field that GetStrangerInvite hands
        /// to CallNet for the hasreplyv2 path.
        /// </summary>
        public void Reg_GetStrangerInvite(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetStrangerInvitCallback += back;
            else
                OnGetStrangerInvitCallback = back;
        }
        public void UnReg_GetStrangerInvite(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetStrangerInvitCallback -= back;
            else
                OnGetStrangerInvitCallback = null;
        }
        public void GetStrangerInvite()
        {
            Hashtable data = MakeURLData("userNo", GM.DBM.UserNo,
                        "dranetecId", GM.DBM.DranetecId
            );
            GM.NM.CallNet(GET_STRANGER_INVITE, data, OnGetStrangerInvitCallback, true, 0);
        }

        public void Reg_SearchPlayer(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetSearchPlayerCallback += back;
            else
                OnGetSearchPlayerCallback = back;
        }
        public void UnReg_SearchPlayer(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetSearchPlayerCallback -= back;
            else
                OnGetSearchPlayerCallback = null;
        }
        /// <summary>
        /// Every filter key is always sent, with an empty string for unused ones: SearchPlayer(2)
        /// sends page 2 with empty friendDranetecId, rank, countryCode and areaCode.
        /// </summary>
        public void SearchPlayer(int page = 1, string id = "", string rank = "", string countryCode = "", string areaCode = "")
        {
            Hashtable data = MakeURLData("userNo", GM.DBM.UserNo, "dranetecId", GM.DBM.DranetecId, "friendDranetecId", id, "rank", rank,
				"countryCode", countryCode, "areaCode", areaCode, "page", page);
            GM.NM.CallNet(SEARCH_PLAYER, data, OnGetSearchPlayerCallback, true, 0);
        }

        public void Reg_GetProfile(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetProfileCallback += back;
            else
                OnGetProfileCallback = back;
        }
        public void UnReg_GetProfile(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetProfileCallback -= back;
            else
                OnGetProfileCallback = null;
        }
        /// <summary>
        /// Both keys come from the caller rather than GM.DBM, so any account's profile can be
        /// requested; loading is passed straight through as CallNet's fourth argument.
        /// </summary>
        public void GetProfile(int userNo, string id, bool loading = true)
        {
            Hashtable data = MakeURLData("userNo", userNo, "dranetecId", id);
            GM.NM.CallNet(GET_PROFILE, data, OnGetProfileCallback, loading, 30);
        }

        public void Reg_GetFamilyData(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetFamilyDataCallback += back;
            else
                OnGetFamilyDataCallback = back;
        }
        public void UnReg_GetFamilyData(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetFamilyDataCallback -= back;
            else
                OnGetFamilyDataCallback = null;
        }

        //取得玩家分數等資訊
        //參數:userNo dranetecId
        public void GetFamilyData(string id)
        {
            // The user number is taken from the account and the dranetecId from the caller, to fetch
            // one family member's stats.
            Hashtable data = MakeURLData("userNo", GM.DBM.UserNo, "dranetecId", id);
            GM.NM.CallNet(GET_FAMILY_DATA, data, OnGetFamilyDataCallback, true, 30);
        }
		#endregion API
	}
}
