/*
 * Converts an award number into an Award.Type, whose named members run from 1 to 14.
 */
using UnityEngine;

public static class Award
{
    public enum Type
    {
        ThreeInTheBlack = 1,
        TonEighty = 2,
        ThreeInABed = 3,
        WhiteHorse = 4,
        HatTrick = 5,
        HighTon = 6,
        LowTon = 7,
        DBull = 8,
        SBull = 9,
        NineCount = 10,
        EightCount = 11,
        SevenCount = 12,
        SixCount = 13,
        FiveCount = 14,
    }

    public static Type GetAwardType (int awardTypeNumber)
    {
        // This is a plain cast, so a number with no named member, such as 0 or 15, still returns a
        // Type value.
        Type type = (Type)awardTypeNumber;
        return type;
    }
}
