/*
 * Fills one team's half of a doubles match-up. The panel's index in the parent UIGrid picks the
 * team, 1 meaning team B and anything else team A, and for each player of that team a single
 * match-up window is added to the panel's own child UIGrid and given that player's index from
 * GM.GJ.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;
using TeldaDor.NGUI;
using DRAVOVIA.Game;

/// <summary>
/// MedleyマッチアップのDoublesウィンドウを管理するクラス。
/// </summary>
public class MedleyDoublesMatchUpWindow : MonoBehaviour
{
    public GameObject singleMatchModeWindowPrefab = null;
    // Start TeamUIGrid
    private UIGrid mGrid = null;

    private void Start()
    {
        // Team Check
        UIGrid parentGrid = this.GetComponentInParent<UIGrid>();
        int teamId = parentGrid.GetIndex(this.transform);

        // Start Team UIGird
        this.mGrid = this.GetComponentInChildren<UIGrid>();

        // Team A's list is fetched first and replaced only when the index is 1, so any other index
        // shows team A.
        List<GBPlayer> tempPlayerList = GM.GJ.PlaysListByTeam(GBPlayer.TeamTagEnum.A);
        // B
        if (teamId == 1)
        {
            tempPlayerList = GM.GJ.PlaysListByTeam(GBPlayer.TeamTagEnum.B);
        }

        foreach (GBPlayer player in tempPlayerList)
        {
            GameObject tempPlayer = NGUITools.AddChild(mGrid.gameObject, this.singleMatchModeWindowPrefab);
            // Each window is scaled to 0.7 of its prefab size on every axis.
            tempPlayer.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            MedleySingleMatchUpWindow tempWindow = tempPlayer.GetComponent<MedleySingleMatchUpWindow>();
            tempWindow.CreateWindow(GM.GJ.GetPlayerIndex(player));
        }
    }
}
