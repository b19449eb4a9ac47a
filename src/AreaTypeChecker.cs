using System.Linq;
using UnityEngine;

public static class AreaTypeChecker
{
    public static AreaType CheckAreaType(string areaKey)
    {
        // Throws KeyNotFoundException for a key that is not in the table. The letters are checked
        // in the order S, D, T, and the first match wins.
        string name = GBB.ble_nm_dic[areaKey];
        if (name.Contains("S"))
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
