/// <summary>
/// Display row for one score type: sort order, title, subtitle and two values already held as
/// strings.
/// </summary>
public class ScoreFormatData{
    public ScoreFormatData(){}

    public int scoreType{get; set;}
    public int order{get; set;}
    public string title{get; set;}
    public string subTitle{get; set;}
    public string val1{get; set;}
    public string val2{get; set;}
}
