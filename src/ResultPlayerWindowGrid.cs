/*
 * Adds one player card per player in Awake, using the doubles prefab and a fixed grid position in
 * match mode; each card's own Start later reads its index in this grid.
 */
using UnityEngine;
using TeldaDor;

public class ResultPlayerWindowGrid : MonoBehaviour
{

    public GameObject resultPlayerWindowPrefab;
    public GameObject doublesPlayerWindowPrefub;
    void Awake()
    {

        if (GM.DBM.gameInfo.isMatchMode)
        {
            transform.localPosition = new Vector3(50, -234, 0);
            for (int i = 0; i < GBB.player_num; i++)
                NGUITools.AddChild(gameObject, doublesPlayerWindowPrefub);
        }
        else
        {
            for (int i = 0; i < GBB.player_num; i++)
                NGUITools.AddChild(gameObject, resultPlayerWindowPrefab);
        }
    }


}
