/*
 * Targets listed in the standard dartboard's clockwise order from 20, so an ordinal is not the
 * number; Bull, Free, Double and Triple follow.
 */
using UnityEngine;

public static class CricketCountUp
{

    public enum Target
    {
        Twenty,
        One,
        Eighteen,
        Four,
        Thirteen,
        Six,
        Ten,
        Fifteen,
        Two,
        Seventeen,
        Three,
        Nineteen,
        Seven,
        Sixteen,
        Eight,
        Eleven,
        Fourteen,
        Nine,
        Twelve,
        Five,
        Bull,
        Free,
        Double,
        Triple,
    }
}
