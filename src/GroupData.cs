/*
 * Holds one group entry's display fields and a list of entries that add() replaces as a whole.
 * Unlike the other lists, the indexer does no range check.
 */
using System.Collections;
using System.Collections.Generic;

public class GroupData{
    public string name = string.Empty;
    public string addDate = string.Empty;
    public float rating;
    public int countryId;
    public string head = string.Empty;
}

public class GroupDataList:BaseNetData, IEnumerable<GroupData>{
    List<GroupData> datas = new List<GroupData>();

    public GroupDataList(){
        init();
    }

    #region
	public IEnumerator<GroupData> GetEnumerator()
	{
		// Use existing foreach enumerator 
		return datas.GetEnumerator() as IEnumerator<GroupData>;
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		// Use existing foreach enumerator 
		return datas.GetEnumerator() as IEnumerator;
	}
    #endregion

	public GroupData this[int key]
	{
		get
		{
			// Throws ArgumentOutOfRangeException for any key outside 0..Count-1.
			return datas[key];
		}
	}

    public int Count{
        get{
            return datas.Count;
        }
    }

    /// <summary>
    /// Clears first, so the list holds only the latest batch.
    /// </summary>
    public void add(List<GroupData> Datas){
        datas.Clear();
        datas.AddRange(Datas);
    }
}
