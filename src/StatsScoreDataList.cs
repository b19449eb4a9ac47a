/*
 * Holds exactly 30 StatsScoreData points after each add(), built from rows of doubles holding
 * order, val and val1. Shorter input is padded with zero-valued points, and longer input is cut to
 * its first 30 rows. The UI coordinates start at 0 and are not set here.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class StatsScoreDataList:BaseNetData, IEnumerable<StatsScoreData>{

    List<StatsScoreData> datas = new List<StatsScoreData>();

    public StatsScoreDataList(){
        init();
    }

    #region
	public IEnumerator<StatsScoreData> GetEnumerator()
	{
		// Use existing foreach enumerator 
		return datas.GetEnumerator() as IEnumerator<StatsScoreData>;
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		// Use existing foreach enumerator 
		return datas.GetEnumerator() as IEnumerator;
	}
    #endregion

	public StatsScoreData this[int key]
	{
		get
		{
			// No range check: before any add() the list is empty, and afterwards valid keys are
			// 0..29.
			return datas[key];
		}
	}

    public int Count{
        get{
            return datas.Count;
        }
    }

    public void add(List<List<double>> scoreData){
        datas.Clear();

        foreach(List<double> item in scoreData){
            var data = new StatsScoreData();
            // The order is truncated to int and the two values narrowed to float.
            data.order = (int)item[0];
            data.val = (float)item[1];
            data.val1 = (float)item[2];

            datas.Add(data);
        }

        // With 24 rows, points with order 25..30 and zero values are appended; with 35 rows, the
        // last 5 are removed.
        if(datas.Count < 30){
            for(int i=datas.Count;i<30;i++){
                var data = new StatsScoreData();
                data.order = i+1;
                data.val = 0;
                data.val1 = 0;
                datas.Add(data);
            }
        }else if(datas.Count >= 30){
            datas.RemoveRange(30, datas.Count - 30);
        }
    }
}
