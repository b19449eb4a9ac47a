/*
 * Player score strip for the cricket count-up screen. Init builds one GamePlayerItem per player
 * under the grid, choosing prefab and grid width by player count; the game screen then writes
 * scores through Refresh and highlights the thrower through ActivePlayer. Player indices are
 * 1-based throughout, so index i maps to mPlayerItems[i - 1].
 */
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.CricketCountUp
{
    /// <summary>
    /// Cricket countup playersboard.
    /// </summary>
    public class CricketCountUpPlayersBoard : BaseGamePlayerboard {
        public CricketCountUpPlayersBoard()
        {
        }

        /// <summary>
        /// Reset this instance.
        /// </summary>
        public override void Reset()
        {
            // Writes "0" into every player's item and highlights player 1; the items themselves
            // are kept.
            for (int i = 1; i <= mPlayerItems.Count; i++)
            {
                Refresh(i, 0.ToString());
            }
            ActivePlayer(1);
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        public override void Init()
        {
            mPlayerItems = new List<GamePlayerItem>();
            // Match mode creates the two-player items without calling UpdateGrid, whatever
            // PlayerCount is. Otherwise 1 and 2 players get their own layouts, 3 gets the
            // three-wide grid, and any other value, such as 4 or more, gets the four-wide grid. A
            // count of 0 creates no items.
            if (GM.GJ.IsMatchMod)
            {
                CreateDoublePlayer();
            }
            else
            {
                switch (GM.GJ.PlayerCount)
                {
                    case 0:
                        break;
                    case 1:
                        UpdateGrid(_Width_Single);
                        CreateSinglePlayer();
                        break;
                    case 2:
                        UpdateGrid(_Width_Double);
                        CreateDoublePlayer();
                        break;
                    case 3:
                        UpdateGrid(_Width_Three);
                        CreateMorePlayer();
                        break;
                    default:
                        UpdateGrid(_Width_Four);
                        CreateMorePlayer();
                        break;
                }
            }

            ActivePlayer(1);
            // Asks the NGUI grid to lay out the new children.
            _Grid.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// Refresh the specified index and info.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="info">Info.</param>
        public override void Refresh(int index, string info)
        {
            // info is shown as given; callers pass the score already turned into a string.
            mPlayerItems[index - 1].SetInfo(info);
        }

        /// <summary>
        /// Actives the player.
        /// 啟動選手
        /// </summary>
        /// <param name="index">Index.</param>
        public override void ActivePlayer(int index)
        {
            // Every item is switched off first, so only the chosen player stays highlighted.
            foreach (GamePlayerItem item in mPlayerItems)
            {
                item.TurnPlayerState(false);
            }
            mPlayerItems[index - 1].TurnPlayerState(true);
        }

        private void CreateSinglePlayer()
        {
            GamePlayerItem item = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Single).GetComponent<GamePlayerItem>();
            //方法Init: (int, PlayerEntity, bool)
            item.Init(1, GM.GJ.GetPlayer(1).PlayerEntiy, true);
            mPlayerItems.Add(item);
        }

        private void CreateMatchModePlayers()
        {
            GamePlayerItem item1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
            item1.Init(1, GM.GJ.GetPlayer(1).PlayerEntiy, true);

            GamePlayerItem item2 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
            item2.Init(2, GM.GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(item1);
            mPlayerItems.Add(item2);
        }

        private void CreateDoublePlayer()
        {
            // Left and right prefabs hold players 1 and 2; only player 1 gets true as Init's last
            // argument.
            GamePlayerItem item1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
            item1.Init(1, GM.GJ.GetPlayer(1).PlayerEntiy, true);

            GamePlayerItem item2 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
            item2.Init(2, GM.GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(item1);
            mPlayerItems.Add(item2);
        }

        private void CreateMorePlayer()
        {
            int playerCount = GM.GJ.PlayerCount;
            // One three-or-more prefab per player, numbered 1 to PlayerCount, each with false as
            // Init's last argument.
            for (int i = 1; i <= playerCount; i++)
            {
                GamePlayerItem item = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_3More).GetComponent<GamePlayerItem>();
                item.Init(i, GM.GJ.GetPlayer(i).PlayerEntiy, false);
                mPlayerItems.Add(item);
            }
        }
    }
}
