/// <summary>
/// Sound-related constants. Type._1_BULL is also the first round counted by
/// GBPlayer.CreateAnalysisBullCount in 01 games.
/// </summary>
public static class SoundType
{
    public static class Type
    {
        public const int _1_BULL = 1;
    }
}
