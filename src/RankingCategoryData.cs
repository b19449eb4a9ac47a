/*
 * Maps each RankingItemTag to one RankingItemData. get returns null for a tag never set, and set
 * overwrites any earlier entry for the same tag.
 */
using System.Collections.Generic;

public class RankingCategoryData{

    Dictionary<RankingItemTag, RankingItemData> items = new Dictionary<RankingItemTag, RankingItemData>();

    public RankingItemData get(RankingItemTag tag){
        if(items.ContainsKey(tag)){
            return items[tag];
        }

        return null;
    }

    public void set(RankingItemTag tag, RankingItemData datas){
        items[tag] = datas;
    }
}
