using UnityEngine;


/// <summary>
/// Values count up from zero in declaration order, so reordering shifts every tag that is stored or
/// indexed by number.
/// </summary>
public enum AwardTag
{
	TODAY,//today'sレース
	WEEK	,	//今週のレース
	MONTH	,	//今月のレース
	PREVMONTH,//先月のレース
	TOTAL,//総合	
}
public static class BeyondTop
{
    /// <summary>
    /// None sits after Clear and Miss, so it takes value 2 rather than the default zero.
    /// </summary>
    public enum Score
    {
        Clear,
        Miss,
        None,
    }
}
