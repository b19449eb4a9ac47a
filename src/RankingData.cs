/// <summary>
/// One ranking row: weekVal is kept as text, and countryId stays 9999 unless filled.
/// </summary>
public class RankingData{
    public int order;
    public string name = string.Empty;
    public string weekVal = "0";
    public int countryId = 9999;
    public string code = string.Empty;
    public string head = string.Empty;

    public float rating;
}
