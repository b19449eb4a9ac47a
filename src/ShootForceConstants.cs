/*
 * Fixed rules for the shoot-force game: eight rounds, a default of one throw and one consecutive
 * hit, and bonus and bull scores.
 */
using UnityEngine;

public static class ShootForceConstants
{
    public const int MAX_ROUND_COUNT = 8;
    public const int DEFAULT_CONSECTIVE_COUNT = 1;
    public const int DEFAULT_THROW_COUNT = 1;
    public const int TRIPLE_BONUS        = 3000;
    public const int COMPLETE_BONUS      = 9700;
    public const int OUTER_BULL_BONUS    = 10000;
    public const int INNER_BULLBONUS     =  110000;  // = 10000+100000
    public const int BULL_SCORE          = 100;
}
