/*
 * Keeps ScoreData entries keyed by their scoreType as text, where a later entry of the same type
 * replaces the earlier one. It also keeps a separate list of ScoreFormatData sorted by order and
 * then by title.
 */
using System;
using System.Collections.Generic;

public class ScoreDataList:BaseNetData {

    Dictionary<string, ScoreData> ScoreDatas;

    public ScoreDataList(){
        ScoreDatas = new Dictionary<string, ScoreData>();
        init();
    }

    public List<ScoreFormatData> Scores{get; set;}

    public bool ContainsKey(string key){
        return ScoreDatas.ContainsKey(key);
    }
    
    public ScoreData this[string key]
	{
		get
		{
            // Throws KeyNotFoundException for an absent key; call ContainsKey first to avoid that.
            return ScoreDatas[key];

		}
	}

    public void clear(){
        ScoreDatas.Clear();
    }

    public void add(ScoreData item){
        // scoreType 3 becomes the key "3"; callers must use the same string form when looking
        // entries up.
        string key = item.scoreType + string.Empty;
        if(ScoreDatas.ContainsKey(key)){
            ScoreDatas[key] = item;
        }else{
            ScoreDatas.Add(key, item);
        }
    }

    /// <summary>
    /// Entries with equal order fall back to a title comparison, so rows with the same order sort
    /// alphabetically.
    /// </summary>
    private static Comparison<ScoreFormatData> pk = delegate(ScoreFormatData x, ScoreFormatData y){
        int result = x.order.CompareTo(y.order);
        if (result == 0){
            result = x.title.CompareTo(y.title);
        }
        return result;
    };

    /// <summary>
    /// Builds a fresh list on each call, so the earlier Scores is replaced rather than merged.
    /// </summary>
    public void add(List<ScoreFormatData> datas){
        Scores = new List<ScoreFormatData>();
        foreach(ScoreFormatData item in datas){
            Scores.Add(item);
        }
        Scores.Sort(pk);
    }
}
