/*
 * Builds the doubles result screen. Refresh sets the LED, background and title, then adds one
 * player item per team with the ranks from TeamRank. It then adds two score rows initialised with
 * players 1 and 2, and asks both grids to reposition.
 */
using TeldaDor;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game;
using System.Collections.Generic;

public class Panel_DoublesGameResult : Panel_Game_Result
{
    /// <summary>
    /// Read when the team items are created, so both team ranks must be set before Refresh; unset
    /// entries stay 0.
    /// </summary>
    public int[] TeamRank = new int[2];
    void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Refresh()
    {
        GM.LEDController.RainbowColorChange();
        int pPlayerCount = GM.GJ.PlayerCount;
        _Bg.mainTexture = _Bgs[1];
        _Title.text = GM.DBM.gameInfo.gameName;

        DoublesPlayerSetting(pPlayerCount);

        for (int i = 1; i <= 2; i++)
        {
            BaseGameResultScoreItem _ScoreItem = NGUITools.AddChild(_Score_Grid.gameObject, _Pre_ScoreContainer).GetComponent<BaseGameResultScoreItem>();
            _ScoreItem.Init(GM.GJ.GetPlayer(i));
        }

        _Score_Grid.repositionNow = true;
        _Playr_Grid.repositionNow = true;
    }

    private void DoublesPlayerSetting(int tPlayerCount)
    {
        // Three players and any other count get the same layout and items.
        switch (tPlayerCount)
        {
            case 3:
                UpdateScoreGrid(_Width_Double_Score);
                UpdatePlayerGrid(_Width_Double_Player);
                CreateDoublesPlayer();
                break;

            default:
                UpdateScoreGrid(_Width_Double_Score);
                UpdatePlayerGrid(_Width_Double_Player);
                CreateDoublesPlayer();
                break;
        }
    }

    private void CreateDoublesPlayer()
    {
        // Team members are copied into new lists, so the items never hold the lists that GetTeam
        // returned.
        List<GBPlayer> team1List = new List<GBPlayer>();
        List<GBPlayer> team2List = new List<GBPlayer>();

        List<GBPlayer> list1 = GM.GJ.GetTeam(GBPlayer.TeamTagEnum.A);
        List<GBPlayer> list2 = GM.GJ.GetTeam(GBPlayer.TeamTagEnum.B);

        foreach (var gbPlayer in list1)
        {
            team1List.Add(gbPlayer);
        }

        foreach (var gbPlayer in list2)
        {
            team2List.Add(gbPlayer);
        }

        DoublesGameResultPlayerItem _PlayerItem1 = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Left).
                                        GetComponent<DoublesGameResultPlayerItem>();
        // The left item is team A with TeamRank[0], and the right item is team B with TeamRank[1].
        _PlayerItem1.Init(team1List, TeamRank[0]);
        DoublesGameResultPlayerItem _PlayerItem2 = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Right).
                                        GetComponent<DoublesGameResultPlayerItem>();
        _PlayerItem2.Init(team2List, TeamRank[1]);
    }
}
