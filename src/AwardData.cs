/*
 * Holds an award index with its list of values and five UI y slots, plus a list type whose add()
 * replaces its contents. The indexer returns null past the end instead of throwing.
 */
using System.Collections;
using System.Collections.Generic;

public class AwardData{
    public int index{get; set;}

    public List<int> value{get; set;}

    public float[] uiY = new float[5];
}

public class AwardDataList:BaseNetData, IEnumerable<AwardData>{
    List<AwardData> datas = new List<AwardData>();

    public AwardDataList(){
        init();
    }

    public IEnumerator<AwardData> GetEnumerator()
	{
		return datas.GetEnumerator() as IEnumerator<AwardData>;
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return datas.GetEnumerator() as IEnumerator;
	}

	public AwardData this[int key]
	{
		get
		{
			if(datas.Count > 0 && datas.Count > key){
				return datas[key];
			} else {
				return null;
			}
		}
	}

    public int Count{
        get{
            return datas.Count;
        }
    }

    /// <summary>
    /// Clears first, so each call replaces the previous items rather than appending to them.
    /// </summary>
    public void add(List<AwardData> awardData){
        datas.Clear();
        datas.AddRange(awardData);
    }
}
