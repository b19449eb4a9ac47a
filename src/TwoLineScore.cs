/// <summary>
/// Per-player counters for one game. Clone uses MemberwiseClone, and since every member is an int,
/// the copy shares no state with the original.
/// </summary>
public class TwoLineScore
{
    public int Score
    {
        get;
        set;
    }

    public int HitBullCount
    {
        get;
        set;
    }

    public int BingoCount
    {
        get;
        set;
    }

    public int TotalBingoCount
    {
        get;
        set;
    }

    public int BattleRoundCount
    {
        get;
        set;
    }

    public int BullShuffleCount
    {
        get;
        set;
    }

    public TwoLineScore Clone()
    {
        return (TwoLineScore)MemberwiseClone();
    }
}
