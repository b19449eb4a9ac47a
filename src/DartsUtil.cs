/*
 * Maps a hit area key to an area type, a board number and points by looking the key up in the GBB
 * tables. The judge uses these results to choose between the bull path and the numbered-target
 * path.
 */
using System;
using TeldaDor;
using UnityEngine;

public static class DartsUtil {
    private const string SingleBull = "S-BULL";
    private const string DoubleBull = "D-BULL";
    private const string Out = "OUT";

    public static AreaType ToAreaType(string areaKey) {
        var section = GBB.ble_nm_dic[areaKey];
        if (section == SingleBull) return AreaType.SingleBull;
        if (section == DoubleBull) return AreaType.DoubleBull;
        if (section == Out) return AreaType.Out;
        // These checks run in the order S, D, T, after the exact bull and OUT matches, so the
        // first letter found sets the type. A section with none of these letters falls through to
        // Out.
        if (section.Contains("S")) return AreaType.Single;
        if (section.Contains("D")) return AreaType.Double;
        if (section.Contains("T")) return AreaType.Triple;
        return AreaType.Out;
    }

    public static int ToScore(string areaKey) {
        int score = GBB.ble_pnt_dic[areaKey];
        return score;
    }

    public static int ToNumber(string areaKey) {
        var section = GBB.ble_nm_dic[areaKey];
        if (section == SingleBull) return -1;
        if (section == DoubleBull) return -1;
        // A miss ("-") hits no number either.
        if (section == Out || section == "-") return -1;
        // Each matching Contains overwrites targetNumber, so the last letter that matches decides
        // what is stripped. int.Parse throws if anything but digits remains.
        var targetNumber = string.Empty;
        if (section.Contains("S")) targetNumber = section.Replace("S", string.Empty);
        if (section.Contains("D")) targetNumber = section.Replace("D", string.Empty);
        if (section.Contains("T")) targetNumber = section.Replace("T", string.Empty);
        return int.Parse(targetNumber);
    }

    public static bool IsTriple(string key) {
        var val = GM.GJ.GetDart(key);
        var valTResult = val.Substring(0, 1);
        if (valTResult == "T") return true;
        return false;
    }
}
