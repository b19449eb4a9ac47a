/*
 * Static helpers for ShootForce scoring. They turn a dart-hit key into an area number through the
 * judge's GBDartsDic table, give bonus values by throw count and by consecutive-hit count, and
 * tell whether a key landed in a numbered area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ShootForceUtil
{
    public static int GetAreaNumber(string key)
    {
        Hashtable table = TeldaDor.GM.GJ.GBDartsDic;
        // The looked-up value loses its first character and the rest is parsed. A value "X12"
        // gives 12.
        string score = (string)table[key];
        int areaNumber = 0;
        try
        {
            string newStr = score.Remove(0, 1);
            areaNumber = int.Parse(newStr);
        }
        catch (System.FormatException exception)
        {
            areaNumber = 0;
            Log.e(exception.ToString());
        }
        return areaNumber;
    }
    //總共投幾支第幾支 回傳多少分
    public static int GetShootBonus(int throwCount)
    {
        // Counts up to 20 return themselves. Then 21 gives 30, 22 gives 40, 23 gives 50, and 24 or
        // 25 give 60. Any count above 25 falls through to 0.
        if (throwCount <= 20)
        {
            return throwCount;
        }

        switch (throwCount)
        {
            case 21:
                return 30;

            case 22:
                return 40;

            case 23:
                return 50;

            case 24:
                return 60;

            case 25:
                return 60;
        }
        return 0;
    }

    public static int GetConsecutiveBonus(int consecutiveCount)
    {
        // A count of 20 or less returns itself, and anything above 20 is a flat 50.
        if(consecutiveCount <= 20)
        {
            return consecutiveCount;
        }
        return 50;
    }

    public static bool IsNumberArea(string key)
    {
        // Single bull, double bull, Out and Miss return false; every other area name returns true.
        TeldaDor.GameJudge.DartsAreaNames areaNames = TeldaDor.GM.GJ.GetAreaName(key);
        if(areaNames == TeldaDor.GameJudge.DartsAreaNames.Single_Bull)
        {
            return false;
        }
        else if(areaNames == TeldaDor.GameJudge.DartsAreaNames.Double_Bull)
        {
            return false;
        }
        else if(areaNames == TeldaDor.GameJudge.DartsAreaNames.Out)
        {
            return false;
        }
        else if(areaNames == TeldaDor.GameJudge.DartsAreaNames.Miss)
        {
            return false;
        }
        return true;
    }
}
