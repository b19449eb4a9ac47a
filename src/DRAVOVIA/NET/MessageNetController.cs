/*
 * Wraps the chat requests: listing chat partners, reading messages by time or by message id,
 * sending, deleting, and uploading a voice clip. Each method builds a URL table with MakeURLData
 * and hands CallNet the handler delegate registered for that request. The delegate is read at call
 * time, so a handler added after the call does not receive that response. Each Reg_ and UnReg_
 * pair manages one delegate field, and ReleaseDelegate clears all six fields after the base
 * release.
 */
using System.Collections;
using TeldaDor;

namespace DRAVOVIA.NET
{
	public class MessageNetController : NetController
	{
		private NetManager.Del_RequestBack OnGetChatPlayersCallback;

		private NetManager.Del_RequestBack OnGetChatMessagesCallback;

		private NetManager.Del_RequestBack OnGetChatNewestMessagesCallback;

		private NetManager.Del_RequestBack OnSendMessagesCallback;

		private NetManager.Del_RequestBack OnUploadVoiceMessageV2Callback;

		private NetManager.Del_RequestBack OnRemoveChatPlayerCallback;

		private const string CHAT_PLAYER = "chat/getplayers";

		private const string CHAT_MESSAGE = "chat/getmsg";

		private const string CHAT_NEWEST_MESSAGE = "chat/getnewmsg";

		private const string SEND_MESSAGE = "chat/send";

		private const string REMOVE_PLAYER = "chat/del";

		private const string UPLOAD_VOICEV2 = "audio/uploadv2";

		public MessageNetController() : base()
		{
		}

		public override void ReleaseDelegate()
		{
			base.ReleaseDelegate();
			this.OnGetChatPlayersCallback = null;
			this.OnGetChatMessagesCallback = null;
			this.OnGetChatNewestMessagesCallback = null;
			this.OnSendMessagesCallback = null;
			this.OnUploadVoiceMessageV2Callback = null;
			this.OnRemoveChatPlayerCallback = null;
		}

		/// <summary>
		/// With plus true, back is added; with plus false, it replaces every handler already set.
		/// Each Reg_ here works the same way, and each UnReg_ clears all handlers when given null.
		/// </summary>
		public void Reg_GetChatPlayers(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnGetChatPlayersCallback += back;
			}
			else
			{
				this.OnGetChatPlayersCallback = back;
			}
		}

		public void UnReg_GetChatPlayers(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnGetChatPlayersCallback -= back;
			}
			else
			{
				this.OnGetChatPlayersCallback = null;
			}
		}

		/// <summary>
		/// page is sent as given, userNo is sent as a string, and dranetecId comes from DBM.
		/// </summary>
		public void GetChatPlayers(int page)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"userNo",
				TeldaDor.GM.DBM.UserNo.ToString(),
				"dranetecId",
				TeldaDor.GM.DBM.DranetecId,
				"page",
				page
			});

			TeldaDor.GM.NM.CallNet("chat/getplayers", data, this.OnGetChatPlayersCallback, true, 5f, null, null, null);
		}

		public void Reg_GetChatMessage(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnGetChatMessagesCallback += back;
			}
			else
			{
				this.OnGetChatMessagesCallback = back;
			}
		}

		public void UnReg_GetChatMessage(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnGetChatMessagesCallback -= back;
			}
			else
			{
				this.OnGetChatMessagesCallback = null;
			}
		}

		/// <summary>
		/// Fetches the messages of one chat relative to lastTime, which is forwarded unchanged as a
		/// string.
		/// </summary>
		public void GetChatMessage(int chatId, string lastTime)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"chatId",
				chatId,
				"dranetecId",
				TeldaDor.GM.DBM.DranetecId,
				"lastTime",
				lastTime
			});

			TeldaDor.GM.NM.CallNet("chat/getmsg", data, this.OnGetChatMessagesCallback, true, 3f, null, null, null);
		}

		public void Reg_GetChatNewestMessage(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnGetChatNewestMessagesCallback += back;
			}
			else
			{
				this.OnGetChatNewestMessagesCallback = back;
			}
		}

		public void UnReg_GetChatNewestMessage(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnGetChatNewestMessagesCallback -= back;
			}
			else
			{
				this.OnGetChatNewestMessagesCallback = null;
			}
		}

		/// <summary>
		/// Unlike GetChatMessage, this method keys on lastMsgId and passes false and 0 as CallNet's
		/// fourth and fifth arguments instead of true and 3.
		/// </summary>
		public void GetChatNewestMessage(int chatId, int lastMsgId)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"chatId",
				chatId,
				"dranetecId",
				TeldaDor.GM.DBM.DranetecId,
				"lastMsgId",
				lastMsgId
			});

			TeldaDor.GM.NM.CallNet("chat/getnewmsg", data, this.OnGetChatNewestMessagesCallback, false, 0f, null, null, null);
		}

		public void Reg_SendMessage(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnSendMessagesCallback += back;
			}
			else
			{
				this.OnSendMessagesCallback = back;
			}
		}

		public void UnReg_SendMessage(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnSendMessagesCallback -= back;
			}
			else
			{
				this.OnSendMessagesCallback = null;
			}
		}

		/// <summary>
		/// Both the sender and receiver ids come from the arguments, not from DBM.
		/// </summary>
		public void SendMessage(int chatId, int type, string sendPlayerId, string receivePlayerId, string content)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"chatId",
				chatId,
				"type",
				type,
				"sendDranetecId",
				sendPlayerId,
				"receiveDranetecId",
				receivePlayerId,
				"content",
				content
			});

			TeldaDor.GM.NM.CallNet("chat/send", data, this.OnSendMessagesCallback, true, 0f, null, null, null);
		}

		public void Reg_RemovePlayer(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnRemoveChatPlayerCallback += back;
			}
			else
			{
				this.OnRemoveChatPlayerCallback = back;
			}
		}

		public void UnReg_RemovePlayer(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnRemoveChatPlayerCallback -= back;
			}
			else
			{
				this.OnRemoveChatPlayerCallback = null;
			}
		}

		/// <summary>
		/// msgId defaults to 0 when only the chat is given.
		/// </summary>
		public void RemovePlayer(int chatId, int msgId = 0)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"chatId",
				chatId,
				"msgId",
				msgId
			});

			TeldaDor.GM.NM.CallNet("chat/del", data, this.OnRemoveChatPlayerCallback, true, 0f, null, null, null);
		}

		public void Reg_UploadVoiceV2(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnUploadVoiceMessageV2Callback += back;
			}
			else
			{
				this.OnUploadVoiceMessageV2Callback = back;
			}
		}

		public void UnReg_UploadVoiceV2(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnUploadVoiceMessageV2Callback -= back;
			}
			else
			{
				this.OnUploadVoiceMessageV2Callback = null;
			}
		}

		/// <summary>
		/// The audio bytes go in a separate table under audioFile, passed as CallNet's sixth
		/// argument. dranetecId and expireHours go through MakeURLData.
		/// </summary>
		public void UploadVoiceV2(byte[] data, int count, int expireHours)
		{
			// The name is data_ because the byte-array parameter already uses data.
			Hashtable data_ = base.MakeURLData(new object[]
			{
				"dranetecId",
				TeldaDor.GM.DBM.DranetecId,
				"expireHours",
				expireHours
			});

			Hashtable hashtable = new Hashtable();
			hashtable.Add("audioFile", data);
			TeldaDor.GM.NM.CallNet("audio/uploadv2", data_, this.OnUploadVoiceMessageV2Callback, false, 0f, hashtable, null, null);
		}
	}
}
