/// <summary>
/// One data point with two values, each with its own UI x and y.
/// </summary>
public class StatsScoreData{
    public int order;
    public float val;
    public float uiY;
    public float uiX;

    public float val1;
    public float ui1Y;
    public float ui1X;
}
