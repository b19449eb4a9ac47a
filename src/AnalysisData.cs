/*
 * Holds pairs of float values per award type and a list of them that is replaced as a whole.
 * AnalysisDataList wraps a List<AnalysisData> and exposes it through foreach, Count and a
 * bounds-checked indexer. Each add() call swaps in a new set of items instead of appending to the
 * old one.
 */
using System.Collections;
using System.Collections.Generic;

public class AnalysisData{
    public AnalysisData(){}

    public AnalysisData(int awardtype, float val30, float val5){
        this.awardType = awardtype;
        this.near30val = val30;
        this.near5val = val5;
    }

    public int awardType{get; set;}
    public float near30val{get; set;}
    public float near5val{get; set;}

}

public class AnalysisDataList:BaseNetData, IEnumerable<AnalysisData>{
    List<AnalysisData> datas = new List<AnalysisData>();

    public AnalysisDataList(){
        init();
    }

    #region
	public IEnumerator<AnalysisData> GetEnumerator()
	{
		// Use existing foreach enumerator 
		return datas.GetEnumerator() as IEnumerator<AnalysisData>;
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		// Use existing foreach enumerator 
		return datas.GetEnumerator() as IEnumerator;
	}
    #endregion

	/// <summary>
	/// Returns null instead of throwing when key is at or past Count, e.g. key 2 on a two-item
	/// list.
	/// </summary>
	public AnalysisData this[int key]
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
    /// Clears before copying, so calling this twice keeps only the second batch.
    /// </summary>
    public void add(List<AnalysisData> awardData){
        datas.Clear();
        datas.AddRange(awardData);
    }
}
