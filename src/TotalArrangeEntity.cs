/// <summary>
/// The checkout routes for one score, read from the TotalCalculationArrange data files: one list
/// for soft mode, one for hard mode.
/// </summary>
public class TotalArrangeEntity
{
    public int score { get; set; }
    public TotalEntity[] softModeList { get; set; }
    public TotalEntity[] hardModeList { get; set; }
}
