/*
 * Fills one result row for a doubles round with the round as "R" plus Round and the clear and miss
 * counts of two team members. It shows a crown only when that team ranked first in a game with
 * more than one player.
 */
using System.Collections.Generic;
using DRAVOVIA;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game;
using UnityEngine;

public class FunMissionDoublesResultScoreItem : BaseGameResultScoreItem
{
    public UILabel _RoundCountLabel;
    public UILabel[] _ClearLabel;
    public UILabel[] _MissLabel;

    public GameObject crownObject;
    public override void Init(GBPlayer player)
    {

    }
    private void Start()
    {
    }

    public void Refresh(FunMissionGBplayer GBplayer)
    {
        var thisgrid = GetComponentInParent<UIGrid>();
        var index = thisgrid.GetIndex(transform);

        _RoundCountLabel.text = "R" + GBplayer.Round;

        CreatePlayerRecord(GBplayer.TeamList);

        if (TeldaDor.GM.GJ.PlayerCount == 1)
        {
            crownObject.SetActive(false);
            return;
        }

        ShowCrown(GBplayer.TeamRank);
    }

    private void ShowCrown(int result)
    {
        if (result == 1)//贏家
        {
            crownObject.SetActive(true);
        }
        else
        {
            crownObject.SetActive(false);
        }
    }

    private void CreatePlayerRecord(List<FunMissionGBplayer> GBplayer)
    {
        // Only entries 0 and 1 are read, so the team list and both label arrays need at least two
        // items each.
        for (int i = 0; i < 2; i++)
        {
            _ClearLabel[i].text = GBplayer[i].Clear.ToString();
            _MissLabel[i].text = GBplayer[i].Miss.ToString();
        }

    }

}
