/// <summary>
/// Constants of the darts games: the finishing places of a game.
/// </summary>
public static class DartsConst
{
    public enum Rank
    {
        First = 1,
        Second,
        Third,
        Fourth
    }
}
