/*
 * Builds and drives the row of player panels for the HalfIt game screen. Init empties
 * mPlayerItems, picks a grid width and a creation routine from match mode or the player count,
 * instantiates panel prefabs under _Grid, then highlights player 1 and asks the grid to lay itself
 * out. The other methods address panels by 1-based player number, which maps to list position
 * number minus one. Init must run before Reset, Refresh or ActivePlayer, because those index into
 * the list it fills.
 */
using UnityEngine;
using System.Collections.Generic;
using static TeldaDor.GM;

namespace DRAVOVIA.Game.UI.HalfIt
{
    public class HalfItPlayersBboard:BaseGamePlayerboard
    {
        public HalfItPlayersBboard()
        {

        }

        public override void Reset()
        {
            // Counts from 1 to Count inclusive because Refresh takes a 1-based number; every panel
            // gets the text "40".
            for (int i = 1; i <= mPlayerItems.Count; ++i)
            {
                Refresh(i, "40");
            }
            ActivePlayer(1);
        }

        public override void Init()
        {
            mPlayerItems = new List<GamePlayerItem>();
            // Match mode always builds the two-panel layout whatever PlayerCount says, and this
            // branch does not call UpdateGrid, so the grid width is left as it was.
            if (GJ.IsMatchMod)
            {
                CreateDoublePlayer();
            }
            else {
                switch (GJ.PlayerCount)
                {
                    // Zero players creates no panels and sets no width.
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
                    // Four or more players share the four-wide width, but CreateMorePlayer still
                    // creates one panel for every player.
                    default:
                        UpdateGrid(_Width_Four);
                        CreateMorePlayer();
                        break;
                }
            }

            ActivePlayer(1);
            // repositionNow makes NGUI's UIGrid arrange the newly added children on its next
            // update.
            _Grid.GetComponent<UIGrid>().repositionNow = true;
        }

        public override void Refresh(int index, string info)
        {
            // Converts the 1-based number to a list index, so Refresh(2, "40") updates
            // mPlayerItems[1].
            mPlayerItems[index - 1].SetInfo(info);
        }

        /// <summary>
        /// 选中玩家框
        /// </summary>
        /// <param name="index">Index.</param>
        public override void ActivePlayer(int index)
        {
            // Turns every panel off first, so after the call only the requested panel is
            // highlighted.
            foreach (var col in mPlayerItems)
            {
                col.TurnPlayerState(false);
            }

            mPlayerItems[index - 1].TurnPlayerState(true);
        }

        void CreateSinglePlayer()
        {
            GameObject obj = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Single);
            GamePlayerItem item = obj.GetComponent<GamePlayerItem>();
            // The single layout holds one panel for player 1, and its final Init flag is true.
            item.Init(1, GJ.GetPlayer(1).PlayerEntiy, true);
            mPlayerItems.Add(item);
        }


        void CreateMatchModePlayers()
        {
            GameObject obj_1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left);
            GamePlayerItem item = obj_1.GetComponent<GamePlayerItem>();
            item.Init(1, GJ.GetPlayer(1).PlayerEntiy, true);

            GameObject obj_2 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right);
            GamePlayerItem item_2 = obj_2.GetComponent<GamePlayerItem>();
            item_2.Init(2, GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(item);
            mPlayerItems.Add(item_2);
        }

        /// <summary>
        /// Player 1 uses the left prefab with the flag true, and player 2 uses the right prefab
        /// with the flag false. They are added in that order so list index plus one equals the
        /// player number.
        /// </summary>
        void CreateDoublePlayer()
        {
            GameObject obj_1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left);
            GamePlayerItem item = obj_1.GetComponent<GamePlayerItem>();
            item.Init(1, GJ.GetPlayer(1).PlayerEntiy, true);

            GameObject obj_2 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right);
            GamePlayerItem item_2 = obj_2.GetComponent<GamePlayerItem>();
            item_2.Init(2, GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(item);
            mPlayerItems.Add(item_2);
        }

        void CreateMorePlayer()
        {
            int players = GJ.PlayerCount;
            // Every player from 1 to PlayerCount gets the same shared prefab with the flag false,
            // added in player order.
            for (int i = 1; i <= players; i++)
            {
                GameObject obj = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_3More);
                GamePlayerItem item = obj.GetComponent<GamePlayerItem>();
                item.Init(i, GJ.GetPlayer(i).PlayerEntiy, false);
                mPlayerItems.Add(item);
            }

        }
    }
         
}
