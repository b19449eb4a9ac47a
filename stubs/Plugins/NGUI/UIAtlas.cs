// Stand-in for NGUI's UIAtlas: an atlas known by the names of the sprites it holds.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();

    // Sprite names that contain `match` (all of them for an empty match), sorted.
    public List<string> GetListOfSprites(string match)
    {
        List<string> list = spriteNames.FindAll(n => string.IsNullOrEmpty(match) || n.Contains(match));
        list.Sort(string.CompareOrdinal);
        return list;
    }
}
