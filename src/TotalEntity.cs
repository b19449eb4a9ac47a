/// <summary>
/// One checkout route of up to three target names ("T20", "D16", "SBULL", ...).
/// </summary>
public class TotalEntity
{
    public string target_1 { get; set; }
    public string target_2 { get; set; }
    public string target_3 { get; set; }
}
