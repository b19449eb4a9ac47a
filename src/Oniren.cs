/*
 * Enums for the Oniren game: one shot's outcome, the overall result, and five modes starting from
 * Normal.
 */
using UnityEngine;

public static class Oniren
{
    public enum ShotResult
    {
        Success,
        Fail,
    }

    public enum TotalResult
    {
        Clear,
        Miss,
        Excellent,
        }

    public enum GameMode
    {
        Normal,
        ChoiOni,
        ChuOni,
        JouOni,
        GekiOni,

    }


}
