/*
 * Holds a ranking list plus the caller's own entry in myRank. add() rebuilds the list from raw
 * rows of seven positional values: order, name, week value, country id, code, head and rating.
 */
using System.Collections.Generic;
using LitJson;

public class RankingItemData:BaseNetData {

    List<RankingData> datas = new List<RankingData>();

    public RankingItemData(){}

    public RankingData myRank{get; set;}

    public List<RankingData> get(){
        return datas;
    }

    /// <summary>
    /// Stores the given list itself, so a later add() clears and refills that same list object.
    /// </summary>
    public void set(List<RankingData> datas){
        this.datas = datas;
    }

    /// <summary>
    /// The int and string casts need exactly those boxed types. Week value and rating go through
    /// ToString and TryParse, falling back to 0. The week value is kept with two decimals, e.g.
    /// 3.14159 becomes "3.14".
    /// </summary>
    public void add(List<List<object>> datas){
        this.datas.Clear();
        foreach(List<object> itemdata in datas){
            RankingData data = new RankingData();
            data.order = (int)itemdata[0];
            data.name = (string)itemdata[1];
            float weekval = 0f;
            float.TryParse(itemdata[2].ToString(), out weekval);
            data.weekVal = string.Format("{0:f2}", weekval);
            data.countryId = (int)itemdata[3];
            data.code = (string)itemdata[4];
            data.head = (string)itemdata[5];
            float rating = 0f;
            float.TryParse(itemdata[6].ToString(), out rating);
            data.rating = rating;

            this.datas.Add(data);
        }
    }
}
