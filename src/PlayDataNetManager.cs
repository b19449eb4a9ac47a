/*
 * Holds player data fetched from the network and turns some of it into chart positions. Each
 * request method registers a reply handler on GM.NM.PlayerNet and then sends the request; the
 * handler parses the JSON with LitJson, mostly replaces the matching stored list, and then calls
 * the caller's callback or a public callback field. Most stored lists stay null until their first
 * reply, so the cal and get methods depend on the matching request having completed. The cal
 * methods write scaled positions back into the stored items and return the axis labels.
 */
using System;
using System.Collections.Generic;

using LitJson;

using TeldaDor;

public class PlayDataNetManager {
	private static PlayDataNetManager s_instance = null;
	public static PlayDataNetManager Instance {
		get {
			if (s_instance == null) {
				s_instance = new PlayDataNetManager ();
			}
			return s_instance;
		}
	}
	/// <summary>
	/// Runs PlayDataConstants.init once, before any method here reads its tables, such as
	/// RANK_CONDITION.
	/// </summary>
	private PlayDataNetManager () {
		PlayDataConstants.init ();
	}
	public StatsScoreDataList StatsDatas_01 { get; set; }
	public StatsScoreDataList StatsDatas_CR { get; set; }
	public ScoreDataList ScoreData { get; set; }
	public AwardDataList AwardDatas { get; set; }
	public AnalysisDataList AnalysisDatas { get; set; }
	public GroupDataList GroupDatas { get; set; }
    public GroupReplyDataList GroupReplyDataList { get; set; }
	public Dictionary<RankingCategoryTag, RankingCategoryData> RankingDatas { get; set; }
	/// <summary>
	/// The search and invite replies are passed on only when the matching field is set; otherwise
	/// they are parsed and dropped.
	/// </summary>
	public Action<SearchDranetecIdData> SearchDranetecIdCallback;
	public Action<InviteDranetecIdData> InviteDranetecIdCallback;
	/// <summary>
	/// Called after a ranking reply has been stored, if set.
	/// </summary>
	public Action RankingCallback;

	// 请求球员成绩信息
	public void requestStatsData (Action callback) {
		GM.NM.PlayerNet.Reg_GetStats (delegate (JsonData data) {
			StatsNetData netData = JsonMapper.ToObject<StatsNetData> (data.ToJson ());

			StatsDatas_01 = new StatsScoreDataList ();
			StatsDatas_01.add (netData.type101);

			StatsDatas_CR = new StatsScoreDataList ();
			StatsDatas_CR.add (netData.type102);

			callback ();
		}, false);
		GM.NM.PlayerNet.GetStats ();
	}
	// 0-180
	public float[] cal01StatsScoreData (float begin, float end, int rowCount) {
		float max = 0;
		foreach (StatsScoreData item in StatsDatas_01) {
			if (item.val > max) {
				max = item.val;
			}
		}
        // The scan finds the largest val, but the scale then uses a fixed 180. Example: rowCount 7
        // gives a step of 30, labels 0 to 180, and a val of 90 sits halfway, at begin + 0.5 *
        // height.
        max = 180;
		Log.i ("max:" + max);
		float t = max / (rowCount - 1);
		// Rounding the step up keeps labels whole, and max is recomputed from the rounded step so
		// positions match the top label.
		t = UnityEngine.Mathf.Ceil (t);
		max = t * (rowCount - 1);
		float[] showSet = new float[rowCount];
		for (int i = 0; i < rowCount; i++) {
			showSet[i] = t * i;
		}

		float height = end - begin;
		foreach (StatsScoreData item in StatsDatas_01) {
			float bi = item.val / max;
			// Values above max are not clamped, so uiY can pass end.
			item.uiY = begin + bi * height;
		}
		return showSet;
	}
	// 0-9
	public float[] calCrStatsScoreData (float begin, float end, int rowCount) {
		float max = 0;
		foreach (StatsScoreData item in StatsDatas_CR) {
			if (item.val > max) {
				max = item.val;
			}
		}
        max = 9;
		Log.i ("max:" + max);
		// With a fixed 9 and rowCount 7, the step is 1.5 and becomes 2, the top label is 12, and a
		// val of 9 lands at 0.75 of the height.
		float t = max / (rowCount - 1);
		t = UnityEngine.Mathf.Ceil (t);
		max = t * (rowCount - 1);
		float[] showSet = new float[rowCount];
		for (int i = 0; i < rowCount; i++) {
			showSet[i] = t * i;
		}

		float height = end - begin;
		foreach (StatsScoreData item in StatsDatas_CR) {
			float bi = item.val / max;
			item.uiY = begin + bi * height;
		}
		return showSet;
	}

	// 0-180
	public float[] cal01StatsScore1Data (float begin, float end, int rowCount) {
		// Same scaling as for val, applied to val1 and written to ui1Y.
		float max = 0;
		foreach (StatsScoreData item in StatsDatas_01) {
			if (item.val1 > max) {
				max = item.val1;
			}
		}
        max = 180;
		Log.i ("max:" + max);
		float t = max / (rowCount - 1);
		t = UnityEngine.Mathf.Ceil (t);
		max = t * (rowCount - 1);
		float[] showSet = new float[rowCount];
		for (int i = 0; i < rowCount; i++) {
			showSet[i] = t * i;
		}

		float height = end - begin;
		foreach (StatsScoreData item in StatsDatas_01) {
			float bi = item.val1 / max;
			item.ui1Y = begin + bi * height;
		}
		return showSet;
	}
	// 0-9
	public float[] calCrStatsScore1Data (float begin, float end, int rowCount) {
		// Same as calCrStatsScoreData but for val1, written to ui1Y.
		float max = 0;
		foreach (StatsScoreData item in StatsDatas_CR) {
			if (item.val1 > max) {
				max = item.val1;
			}
		}
        max = 9;
		Log.i ("max:" + max);
		float t = max / (rowCount - 1);
		t = UnityEngine.Mathf.Ceil (t);
		max = t * (rowCount - 1);
		float[] showSet = new float[rowCount];
		for (int i = 0; i < rowCount; i++) {
			showSet[i] = t * i;
		}

		float height = end - begin;
		foreach (StatsScoreData item in StatsDatas_CR) {
			float bi = item.val1 / max;
			item.ui1Y = begin + bi * height;
		}
		return showSet;
	}

	// 请求球员奖杯信息
	public void requestAwardData (Action callback) {
		GM.NM.PlayerNet.Reg_GetAward (delegate (JsonData data) {
			List<AwardData> netDatalist = JsonMapper.ToObject<List<AwardData>> (data.ToJson ());
			AwardDatas = new AwardDataList ();
			AwardDatas.add (netDatalist);
			callback ();
		}, false);
		GM.NM.PlayerNet.GetAward ();
	}
	public int[] calAwardData (AwardTag tag) {
		// The tag's integer value indexes both the value and uiY arrays of every item.
		int i = (int)tag;
		float max = 0;
		foreach (AwardData item in AwardDatas) {
			if (item.value[i] > max) {
				max = item.value[i];
			}
		}
		// Each period caps the scale, so one large value does not flatten the others: WEEK with a
		// largest value of 1000 is capped at 600, giving a step of 100.
		if (tag == AwardTag.TODAY) {
			if (max > 300) {
				max = 300;
			}
		} else if (tag == AwardTag.WEEK) {
			if (max > 600) {
				max = 600;
			}
		} else if (tag == AwardTag.MONTH) {
			if (max > 3000) {
				max = 3000;
			}
		}
		int count = 7;
		float t = max / (count - 1);
		// Example: max 300 gives step 50 and labels 0..300. If every value is 0 the step is 0, and
		// the ratios are set to 0.
		t = UnityEngine.Mathf.Ceil (t);
		max = t * (count - 1);
		int[] showSet = new int[count];
		for (int j = 0; j < count; j++) {
			showSet[j] = (int)t * j;
		}

		foreach (AwardData item in AwardDatas) {
			float bi = max > 0 ? item.value[i] / max : 0;
			// Values above the capped scale, such as that 1000, are drawn at the top, ratio 1.
			if (bi > 1) {
				bi = 1;
			}
			item.uiY[i] = bi;
		}
		return showSet;
	}

	// 请求列表界面各类球员分数
	public void requestScoreData (Action callback) {
		GM.NM.PlayerNet.Reg_GetScore (delegate (JsonData data) {
			ScoreNetData netData = JsonMapper.ToObject<ScoreNetData> (data.ToJson ());
			
			ScoreData = new ScoreDataList ();
            ScoreData.clear();
			// All three sources go into one collection that getScoreData looks up by stats tag.
			ScoreData.add (netData.score101);
			ScoreData.add (netData.score102);
			ScoreData.add (netData.scores);

			callback ();
		}, false);
		GM.NM.PlayerNet.GetScore ();
	}
	public ScoreData getScoreData (string statsTag) {
		// Null is returned both before the first reply and for a tag that is not present.
		if (ScoreData != null && ScoreData.ContainsKey (statsTag)) {
			return ScoreData[statsTag];
		}
		return null;
	}

	// 请求好友界面数据
	public void requestGroupData (Action callback) {
		GM.NM.PlayerNet.Reg_GetGroup (delegate (JsonData data) {
			List<GroupData> dataList = JsonMapper.ToObject<List<GroupData>> (data.ToJson ());
			GroupDatas = new GroupDataList ();
			GroupDatas.add (dataList);
			callback ();
		}, false);
		GM.NM.PlayerNet.GetGroup ();
	}

	// 搜索GranId
	public void requestSearchDranetecId (string dranetecId) {
		GM.NM.PlayerNet.Reg_GroupPlayerSearch (delegate (JsonData data) {
			SearchDranetecIdData netData = JsonMapper.ToObject<SearchDranetecIdData> (data.ToJson ());
			if (SearchDranetecIdCallback != null) {
				SearchDranetecIdCallback(netData);
			}
		}, false);
		GM.NM.PlayerNet.SearchDranetecId (dranetecId);
	}

	// 邀请GranId
	public void requestInviteDranetecId (string dranetecId) {
		GM.NM.PlayerNet.Reg_GroupPlayerInvite (delegate (JsonData data) {
			InviteDranetecIdData netData = JsonMapper.ToObject<InviteDranetecIdData> (data.ToJson ());
			if (InviteDranetecIdCallback != null) {
				InviteDranetecIdCallback(netData);
			}
		}, false);
		GM.NM.PlayerNet.InviteDranetecId (dranetecId);
	}

    // 请求检查被邀
    public void requestHasreply(Action callback)
    {
        GM.NM.PlayerNet.Reg_GroupOnCheckReply(delegate (JsonData data) {
            List<GroupReplyData> netDatalist = JsonMapper.ToObject<List<GroupReplyData>>(data.ToJson());
            GroupReplyDataList = new GroupReplyDataList();
            GroupReplyDataList.add(netDatalist);
            callback();
        }, false);

        GM.NM.PlayerNet.CheckReply();
    }

    public void requestReply(Action callback, string friendDranetecId,int status) 
    {
        GM.NM.PlayerNet.Reg_GroupReply(delegate (JsonData data) {
            callback();
        }, false);
        GM.NM.PlayerNet.Reply(friendDranetecId,status);
    }

	// 请求排位界面各类排名
	public void requestRankingData (RankingCategoryTag categoryTag, RankingItemTag itemTag) {
		// The three category slots are created once; later replies only replace the entry for one
		// item within a slot.
		if (RankingDatas == null) {
			RankingDatas = new Dictionary<RankingCategoryTag, RankingCategoryData> ();
			RankingDatas.Add (RankingCategoryTag.COUNTRY, new RankingCategoryData ());
			RankingDatas.Add (RankingCategoryTag.GROUP, new RankingCategoryData ());
			RankingDatas.Add (RankingCategoryTag.GLOBAL, new RankingCategoryData ());
		}
		// The handler files the reply under the categoryTag and itemTag passed to this call.
		GM.NM.PlayerNet.Reg_GetRank (delegate (JsonData data) {
			RankNetData netData = JsonMapper.ToObject<RankNetData> (data.ToJson ());

			RankingItemData itemData = new RankingItemData ();
			itemData.myRank = new RankingData ();
			itemData.myRank.order = netData.myRankOrder;

			// Without a current player, the own-rank row gets an empty name.
			if (GM.DBM.CurrentPlayer == null) {
				itemData.myRank.name = string.Empty;
			} else {
				itemData.myRank.name = GM.DBM.CurrentPlayer.nickname;
			}
			// The own value is kept as text with two decimals, so 12.5 becomes "12.50".
			itemData.myRank.weekVal = string.Format ("{0:0.00}", netData.myRankValue);
			itemData.add (netData.ranks);

			RankingDatas[categoryTag].set (itemTag, itemData);

			if (RankingCallback != null) {
				RankingCallback ();
			}
		}, false);
		// RANK_CONDITION maps the item to the scoreType and awardType sent along with the
		// category's integer value.
		var t = PlayDataConstants.RANK_CONDITION[itemTag];
		GM.NM.PlayerNet.GetRank ((int)categoryTag, t.scoreType, t.awardType);
	}
	public List<RankingData> getRankingData (RankingCategoryTag categoryTag, RankingItemTag itemTag) {
		// Needs requestRankingData to have run once, since RankingDatas is created there; null
		// means this item has not been fetched yet.
		var itemData = RankingDatas[categoryTag].get (itemTag);
		if (itemData != null) {
			return itemData.get ();
		}
		return null;
	}
	public RankingData getMyRank (RankingCategoryTag categoryTag, RankingItemTag itemTag) {
		var itemData = RankingDatas[categoryTag].get (itemTag);
		if (itemData != null) {
			return itemData.myRank;
		}
		return null;
	}

	// 请求分析界面数据
	public void requestAnalysisData (Action callback) {
		// AnalysisDatas is replaced at once by an empty list and filled only when the reply
		// arrives.
		AnalysisDatas = new AnalysisDataList ();
        List<AnalysisData> eD = new List<AnalysisData>();
        // Nineteen zero-valued placeholders are built with first arguments 1 to 19, so every slot
        // has a row even when the reply leaves it out; the merge treats slot i as awardType i+1.
        for (int i = 0; i < 19; i++)
        {
            eD.Add(new AnalysisData(i+1,0f,0f));
        }
		GM.NM.PlayerNet.Reg_GetAnalysis (delegate (JsonData data) {
			List<AnalysisData> dataList = JsonMapper.ToObject<List<AnalysisData>> (data.ToJson ());
            if (dataList.Count >= 1)
            {
                int index = 0;
                // The walk starts at the first returned type's slot and takes reply items in
                // order, each only when its awardType equals the slot's. Example: types 3 and 5
                // fill slots 2 and 4, and slot 3 stays zero.
                int last = dataList[0].awardType-1;
                for (int i = last; i < eD.Count; i++)
                {
                    if (index >= dataList.Count)
                    {
                        break;
                    }

                    Log.i("eD[i].awardType:" + eD[i].awardType);
                    Log.i("tD[mIndex].awardType:" + dataList[index].awardType);
                    
                    if (eD[i].awardType == dataList[index].awardType)
                    {
                        eD[i] = dataList[index];

                        index++;
                    }

                }
            }
            

			// Slots with no matching reply item keep their zero placeholders.
			AnalysisDatas.add (eD);
			callback ();
		}, false);
		GM.NM.PlayerNet.GetAnalysis ();
	}
}
