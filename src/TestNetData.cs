/*
 * Plain data shapes for JSON replies. Their public settable properties and empty constructors let
 * LitJson's ToObject fill them through NetHandle.request<T>.
 */
using System.Collections.Generic;

public class RankNetData
{
    public RankNetData()
    {

    }

    /// <summary>
    /// Each rank row is a list of loosely typed values, read by position.
    /// </summary>
    public List<List<object>> ranks { get; set; }
    public int myRankOrder { get; set; }
    public float myRankValue { get; set; }
}

public class ScoreNetData
{
    public ScoreNetData()
    {

    }
    public ScoreData score101 { get; set; }
    public ScoreData score102 { get; set; }
    public List<ScoreFormatData> scores { get; set; }
}

public class SearchDranetecIdData
{
    public SearchDranetecIdData()
    {

    }

    public string nickname { get; set; }
    public string dranetecId { get; set; }
    public float rating { get; set; }
    public string headImage { get; set; }
    public string rank { get; set; }
}

public class StatsNetData{
    public StatsNetData()
    {

    }

    public List<List<double>> type101 { get; set; }
    public List<List<double>> type102 { get; set; }
}
