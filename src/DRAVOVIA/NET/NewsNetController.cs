/*
 * Fetches the news list in the player's language and keeps the parsed result in News, and Record
 * sends a news id to the RECORD path. Depending on a saved preference, GetNews may first drop a
 * cached response before calling CallNet. It passes SaveNews as an extra callback, and SaveNews
 * fills News.
 */
using System;
using System.Collections;
using LitJson;
using TeldaDor;

namespace DRAVOVIA.NET
{
	public class NewsNetController : NetController
	{
		private NetManager.Del_RequestBack OnGetNewsCallback;

		private NetManager.Del_RequestBack OnRecordCallback;

		public GBEntities.NewsEntity[] News;

		private const string NEWS = "info/news_v2";

		private const string RECORD = "info/stats";

		public NewsNetController() : base()
		{
		}

		public override void ReleaseDelegate()
		{
			base.ReleaseDelegate();
			this.OnGetNewsCallback = null;
			this.OnRecordCallback = null;
		}

		public void Reg_GetNews(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnGetNewsCallback += back;
			}
			else
			{
				this.OnGetNewsCallback = back;
			}
		}

		public void UnReg_GetNews(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnGetNewsCallback -= back;
			}
			else
			{
				this.OnGetNewsCallback = null;
			}
		}

		public void GetNews()
		{
			Log.w("GET NEWS !!!!");
			string lan = LanguageTranslator.GetLanguageName(TeldaDor.GM.DBM.Language);
			// Any language name containing Chinese is sent as zh, overriding the translator's
			// result.
			if (TeldaDor.GM.DBM.Language.Contains("Chinese"))
				lan = "zh";
			Hashtable url = base.MakeURLData(new object[]
			{
				"userNo",
				TeldaDor.GM.DBM.UserNo,
				"language",
				lan
			});
			// The RenewAnnounce preference defaults to false. When it is true, RemoveDataFromCache
			// is called with the same path and table before the request is made.
			if (PlayerPrefsX.GetBool("RenewAnnounce", false))
				TeldaDor.GM.NM.RemoveDataFromCache("info/news_v2", url);
			else
				Log.w("GET NEWS Cache !!!!");

			TeldaDor.GM.NM.CallNet("info/news_v2", url, this.OnGetNewsCallback, false, 600f, null, new NetManager.Del_RequestBack(this.SaveNews), null);
		}

		private void SaveNews(JsonData data)
		{
			// The response is turned back into JSON text and mapped to an array, so each response
			// replaces the previous News list.
			this.News = JsonMapper.ToObject<GBEntities.NewsEntity[]>(data.ToJson());
		}

		public void Reg_Record(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnRecordCallback += back;
			}
			else
			{
				this.OnRecordCallback = back;
			}
		}

		public void UnReg_Record(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnRecordCallback -= back;
			}
			else
			{
				this.OnRecordCallback = null;
			}
		}

		/// <summary>
		/// newsId is sent under the key infoId.
		/// </summary>
		public void Record(int newsId)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"dranetecId",
				TeldaDor.GM.DBM.DranetecId,
				"infoId",
				newsId
			});

			TeldaDor.GM.NM.CallNet("info/stats", data, this.OnRecordCallback, false, 0f, null, null, null);
		}
	}
}
