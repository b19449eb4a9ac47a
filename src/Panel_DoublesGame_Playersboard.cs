/*
 * Doubles players board. In VS mode it replaces the base layout with one left and one right team
 * item built from teams A and B, and maps each player number onto a team item and a mask type;
 * other modes use the base board unchanged.
 */
using UnityEngine;
using DRAVOVIA.Game;
using System.Collections.Generic;
using DRAVOVIA.Game.UI;
using static TeldaDor.GM;
using TeldaDor;

public class Panel_DoublesGame_Playersboard : DRAVOVIA.Game.UI.Nomal.Panel_Game_Playersboard
{
    public GameObject _Pre_Player_Doubles_Left;
    public GameObject _Pre_Player_Doubles_Right;
    /// <summary>
    /// True in a three-player VS game when team A has only one player; it sends every player number
    /// of 3 or more to the second team item.
    /// </summary>
    private bool mOneTeamFirst;
    private List<PlayerEntity> mPlayerTeamA = new List<PlayerEntity>();
    private List<PlayerEntity> mPlayerTeamB = new List<PlayerEntity>(); 

    public override void Init()
    {
        if (GJ.IsVSMod)
        {
            // Cleared before the create methods run, since they may set it again.
            mOneTeamFirst = false;
            if (GJ.PlayerCount == 3)
            {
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
        }else
        {
            base.Init();
        }
    }

    /// <summary>
    /// Player numbers 3 and above are halved onto the team items, so 3 maps to 1 and 4 maps to 2;
    /// with mOneTeamFirst every such number maps to 2.
    /// </summary>
    public override void Refresh(int index, string info)
    {
        if(GJ.IsVSMod && index >= 3)
        {
            index = index / 2;
            if(mOneTeamFirst) index = 2;
        }
        base.Refresh(index, info);
    }

    /// <summary>
    /// Maps the player number the same way Refresh does. Mask type is 0 for numbers 1 and 2 and 1
    /// for higher ones, so player 4 highlights the second member slot of team item 2. All masks are
    /// reset first so only the active item shows the turn, and the base then receives the mapped
    /// number.
    /// </summary>
    public override void ActivePlayer(int index)
    {
        if (GJ.IsVSMod)
        {
            var type = 0;
            if (index >= 3)
            {
                index = index / 2;
                type = 1;
                if(mOneTeamFirst)
                {
                    index = 2;
                    type = 1;
                }
            }
            ResetMask();
            mPlayerItems[index - 1].GetComponentInParent<DoublesPlayerItem>().TurnPlayerMaskState(type);
        }
        base.ActivePlayer(index);
    }

    void ResetMask()
    {
        foreach (var item in mPlayerItems)
        {
            item.GetComponentInParent<DoublesPlayerItem>().ResetMask();
        }
    }

    /// <summary>
    /// Adds the left item for team A before the right item for team B, so mPlayerItems index 0 is
    /// team A. Only this three-player version sets mOneTeamFirst.
    /// </summary>
    void Create3DoublesPlayer()
    {
        var left = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Doubles_Left).GetComponent<DoublesPlayerItem>();
        var right = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Doubles_Right).GetComponent<DoublesPlayerItem>();

        var teamA = GJ.GetTeam(GBPlayer.TeamTagEnum.A);
        var teamB = GJ.GetTeam(GBPlayer.TeamTagEnum.B);

        mPlayerTeamA = new List<PlayerEntity>();
        foreach (var item in teamA)
        {
            mPlayerTeamA.Add(item.PlayerEntiy);
        }
        mPlayerTeamB = new List<PlayerEntity>();
        foreach (var item in teamB)
        {
            mPlayerTeamB.Add(item.PlayerEntiy);
        }

        left.InitTeam(1, mPlayerTeamA, false);
        mPlayerItems.Add(left);
        right.InitTeam(2, mPlayerTeamB, false);
        mPlayerItems.Add(right);
        if (mPlayerTeamA.Count == 1)
        {
            mOneTeamFirst = true;
        }
    }

    void Create4DoublesPlayer()
    {
        var left = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Doubles_Left).GetComponent<DoublesPlayerItem>();
        var right = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Doubles_Right).GetComponent<DoublesPlayerItem>();

        var teamA = GJ.GetTeam(GBPlayer.TeamTagEnum.A);
        var teamB = GJ.GetTeam(GBPlayer.TeamTagEnum.B);

        mPlayerTeamA = new List<PlayerEntity>();
        foreach (var item in teamA)
        {
            mPlayerTeamA.Add(item.PlayerEntiy);
        }
        mPlayerTeamB = new List<PlayerEntity>();
        foreach (var item in teamB)
        {
            mPlayerTeamB.Add(item.PlayerEntiy);
        }

        left.InitTeam(1, mPlayerTeamA, false);
        mPlayerItems.Add(left);
        right.InitTeam(2, mPlayerTeamB, false);
        mPlayerItems.Add(right);
    }
}
