/// <summary>
/// One score entry keyed by scoreType, holding two current values and their previous counterparts.
/// </summary>
public class ScoreData{
    public ScoreData(){}

    public int scoreType{get; set;}

    public float score1{get; set;}
    public float score2{get; set;}

    public float prevScore1{get; set;}
    public float prevScore2{get; set;}
}
