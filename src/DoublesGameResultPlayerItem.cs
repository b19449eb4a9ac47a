/*
 * Fills a doubles result row. The first item shows player[0] with the win sprite for rank 1 and
 * the second sprite otherwise. The second item is filled only when exactly two players are passed,
 * and it gets no rank sprite.
 */
using UnityEngine;
using DRAVOVIA.Game.UI;
using System.Collections.Generic;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI.Nomal;

public class DoublesGameResultPlayerItem : MonoBehaviour
{
    public GameResultPlayerItem[] item;

    public void Init(List<DRAVOVIA.Game.GBPlayer> player,int rank)
    {
        item[0].Init(player[0]);

        if (rank == 1)
            item[0]._Rank.spriteName = "win";
        else
            item[0]._Rank.spriteName = "second";

        if (player.Count == 2)
        {
            item[1].Init(player[1]);
        }
    }
}
