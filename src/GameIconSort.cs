/*
 * Shows the icons of the games flagged in a code string, packed to the front in flag order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏板块或As之前的游戏进度图标排序 挂载于-->GameIconGroup
/// </summary>
public class GameIconSort : MonoBehaviour {
    public UISprite[] _Icons;

    string[] nameArray = new string[4] {"CU","CC","HI","SF"};

    /// <summary>
    /// For example, "1&amp;0&amp;1&amp;0" hides icons 0 to 3, then gives icon 0 the sprite CU and
    /// icon 1 the sprite HI. Each part must parse as an int.
    /// </summary>
    public void Sort(string code)
    {
        string[] list = code.Split('&');
        List<int> patern = new List<int>();
        for(int i = 0; i < list.Length; i++)
        {
            _Icons[i].gameObject.SetActive(false);
            if (int.Parse(list[i]) == 1) patern.Add(i);
        }

        for(int i = 0;i<patern.Count;i++)
        {
            _Icons[i].gameObject.SetActive(true);
            int index = patern[i];
            _Icons[i].spriteName = nameArray[index];
        }
    }
}
