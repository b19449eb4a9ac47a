/*
 * Shows the players board for team play. In VS mode it builds one left and one right team item
 * instead of one item per player. It maps a player index from 1 to 4 onto a team item plus a mask
 * slot inside that item. Outside VS mode everything falls through to the base board. mOneTeamFirst
 * changes the mapping for player 3; it is set when a three-player game's team A has one member.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using TeldaDor;
using System.Collections.Generic;
using UnityEngine;

public class Panel_DoublesZeroOne_Bboard : DRAVOVIA.Game.UI.ZeroOne.Panel_ZeroOne_PlayersBboard
{
    public GameObject _Pre_Player_Doubles_Left;
    public GameObject _Pre_Player_Doubles_Right;

    /// <summary>
    /// True only when team A has a single member in a three-player VS game; reset at each VS Init.
    /// </summary>
    private bool mOneTeamFirst = false;
    private List<PlayerEntity> mPlayerTeamA = new List<PlayerEntity>();
    private List<PlayerEntity> mPlayerTeamB = new List<PlayerEntity>();

    public override void Init()
    {

        if (GM.GJ.IsVSMod)
        {
            mOneTeamFirst = false;

            if (GM.GJ.PlayerCount == 3)
            {
                // Three and four players use the same width; only the item setup differs.
                UpdateGrid(_Width_Four);
                Create3DoublesPlayer();
            }
            else
            {
                UpdateGrid(_Width_Four);
                Create4DoublesPlayer();
            }

            ActivePlayer(1);
            _Grid.GetComponent<UIGrid>().repositionNow = true;
        }
        else
        {
                base.Init();
        }
    }

    public override void Refresh(int index, string info)
    {
        // Players 3 and 4 map to items 1 and 2, since 3/2 = 1 and 4/2 = 2. With mOneTeamFirst,
        // player 3 maps to item 2 because team A then has no second member.
        if (GM.GJ.IsVSMod && index >= 3)
        {
            index /= 2;
            if (mOneTeamFirst)
            {
                index = 2;
            }
        }

        base.Refresh(index, info);
    }

    public override void ActivePlayer(int index)
    {
        // The mask picks the slot inside the team item: 0 for players 1 and 2, and 1 for players 3
        // and 4. For example, player 4 gives item 2 with mask 1, and player 3 with mOneTeamFirst
        // also gives item 2 with mask 1. All masks are reset before the chosen one is set.
        int mask = 0;
        if (GM.GJ.IsVSMod)
        {
            if (index >= 3)
            {
                index /= 2;
                mask = 1;
                if (mOneTeamFirst)
                {
                    index = 2;
                    mask = 1;
                }
            }
            ResetMask();
            mPlayerItems[index - 1].GetComponentInParent<DoublesPlayerItem>().TurnPlayerMaskState(mask);
        }

        // In VS mode the base board receives the team item index, not the player index.
        base.ActivePlayer(index);
    }

    private void ResetMask()
    {
        foreach (GamePlayerItem item in mPlayerItems)
        {
            item.GetComponentInParent<DoublesPlayerItem>().ResetMask();
        }
    }

    /// <summary>
    /// 3人组队时创建team(一队1人，一队2人)
    /// </summary>
    private void Create3DoublesPlayer()
    {
        DoublesPlayerItem _PlayerItem1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Doubles_Left)
                                            .GetComponent<DoublesPlayerItem>();
        DoublesPlayerItem _PlayerItem2 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Doubles_Right)
                                            .GetComponent<DoublesPlayerItem>();

        List<GBPlayer> tTeam1 = GM.GJ.GetTeam(GBPlayer.TeamTagEnum.A);
        List<GBPlayer> tTeam2 = GM.GJ.GetTeam(GBPlayer.TeamTagEnum.B);
        mPlayerTeamA = new List<PlayerEntity>();
        foreach (var team1Player in tTeam1)
        {
            mPlayerTeamA.Add(team1Player.PlayerEntiy);
        }
        mPlayerTeamB = new List<PlayerEntity>();
        foreach (var team2Player in tTeam2)
        {
            mPlayerTeamB.Add(team2Player.PlayerEntiy);
        }

        // Item 1 holds team A and item 2 holds team B, matching how ActivePlayer and Refresh index
        // mPlayerItems.
        _PlayerItem1.InitTeam(1, mPlayerTeamA, false);
        mPlayerItems.Add(_PlayerItem1);
        _PlayerItem2.InitTeam(2, mPlayerTeamB, false);
        mPlayerItems.Add(_PlayerItem2);

        //Due to Singles left 1 people single stand on first row
        if (mPlayerTeamA.Count == 1)
        {
            mOneTeamFirst = true;
        }
    }

    /// <summary>
    /// 4人组队时创建team(一队2人，一队2人)
    /// </summary>
    private void Create4DoublesPlayer()
    {
        DoublesPlayerItem _PlayerItem1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Doubles_Left)
                                            .GetComponent<DoublesPlayerItem>();
        DoublesPlayerItem _PlayerItem2 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Doubles_Right)
                                            .GetComponent<DoublesPlayerItem>();
        List<GBPlayer> teamAList = GM.GJ.GetTeam(GBPlayer.TeamTagEnum.A);
        List<GBPlayer> teamBList = GM.GJ.GetTeam(GBPlayer.TeamTagEnum.B);
        mPlayerTeamA = new List<PlayerEntity>();
        foreach (var team1Player in teamAList)
        {
            mPlayerTeamA.Add(team1Player.PlayerEntiy);
        }
        mPlayerTeamB = new List<PlayerEntity>();
        foreach (var team2Player in teamBList)
        {
            mPlayerTeamB.Add(team2Player.PlayerEntiy);
        }
        _PlayerItem1.InitTeam(1, mPlayerTeamA, false);
        mPlayerItems.Add(_PlayerItem1);
        _PlayerItem2.InitTeam(2, mPlayerTeamB, false);
        mPlayerItems.Add(_PlayerItem2);
    }
}
