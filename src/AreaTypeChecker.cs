using System.Linq;
using UnityEngine;

public static class AreaTypeChecker
{
    public static AreaType CheckAreaType(string areaKey)
    {
        // Throws KeyNotFoundException for a key that is not in the table. Out and the bulls are
        // named whole; then the letters are checked in the order S, D, T, and the first match wins.
        string name = GBB.ble_nm_dic[areaKey];
        if (name == "OUT")
        {
            return AreaType.Out;
        }
        else if (name == "S-BULL")
        {
            return AreaType.SingleBull;
        }
        else if (name == "D-BULL")
        {
            return AreaType.DoubleBull;
        }
        else if (name.Contains("S"))
        {
            return AreaType.Single;
        }
        else if (name.Contains("D"))
        {
            return AreaType.Double;
        }
        else if (name.Contains("T"))
        {
            return AreaType.Triple;
        }
        else
        {
            return AreaType.None;
        }
    }
}
