/*
 * Enums for a count-up game: four player colors, the targets 20 down to 15 plus Bull, and the kind
 * of hit scored.
 */
using UnityEngine;

public static class CRCountUp
{
    public enum PlayerColor
    {
        Red,
        Green,
        Yellow,
        Orange,
    }

    public enum Target
    {
        Twenty,
        NineTeen,
        Eighteen,
        SevenTeen,
        SixTeen,
        Fifteen,
        Bull,
    }

    public enum ScoreStyle
    {
        Single,
        Double,
        Triple,
        Close,
        Miss,
        None,
    }
}
