using DRAVOVIA.Online.Game.ZeroOne;
using TeldaDor;
using System.Collections.Generic;

namespace DRAVOVIA.Game.UI.ZeroOne
{
    /// <summary>
    /// The boards for online 01 game.
    /// </summary>
    public class Panel_ZeroOneOnline_PlayersBoard : BaseGamePlayerboard
    {
        /// <summary>
        /// Sets each player's shown score back to their target score and makes player 1 active. The
        /// target array must hold at least one entry per player item.
        /// </summary>
        public override void Reset()
        {
            var scores = GM.GJ.GameCtl.GetComponentInChildren<ZeroOneOnline_GameControllor>().TargetScoreArray;

            for (int i = 1; i <= mPlayerItems.Count; i++)
                Refresh(i, scores[i - 1].ToString());

            ActivePlayer(1);
        }

        /// <summary>
        /// Board initialization.
        /// </summary>
        public override void Init()
        {
            mPlayerItems = new List<GamePlayerItem>();

            // 匹配、线上、单机、世锦赛 进来，不同参战人数

            if (GM.GJ.IsMatchMod)
            {
                CreateDoublePlayer();
            }
            else
            {
                switch (GM.GJ.PlayerCount)
                {
                    // A count of 0 builds no cards, yet ActivePlayer(1) below then indexes an
                    // empty list.
                    case 0:
                        break;
                    case 1:
                        // Single
                        UpdateGrid(_Width_Single);
                        CreateSinglePlayer();
                        break;
                    case 2:
                        // Double
                        UpdateGrid(_Width_Double);
                        CreateDoublePlayer();
                        break;
                    case 3:
                        // Three players
                        UpdateGrid(_Width_Three);
                        CreateMorePlayer();
                        break;
                    default:
                        // Four players, and more
                        UpdateGrid(_Width_Four);
                        CreateMorePlayer();
                        break;
                }
            }

            ActivePlayer(1);
            _Grid.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// Refresh the specific item by index and info
        /// 改用于Refresh某个player的积分
        /// </summary>
        /// <param name="index"> The index of player. </param>
        /// <param name="info"> The info to refresh. </param>
        public override void Refresh(int index, string info)
        {
            // Index is one-based, so 1 refers to the first card.
            mPlayerItems[index - 1].SetInfo(info);
        }

        /// <summary>
        /// Active a game player, and deactive others.
        /// </summary>
        /// <param name="index"> Player list index. </param>
        public override void ActivePlayer(int index)
        {
            // All cards are cleared first, so exactly one card stays active afterwards.
            foreach (var item in mPlayerItems)
                item.TurnPlayerState(false);

            mPlayerItems[index - 1].TurnPlayerState(true);
        }

        /// <summary>
        /// Creates the single player.
        /// </summary>
        private void CreateSinglePlayer()
        {
            var item = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Single).GetComponent<GamePlayerItem>();
            item.Init(1, GM.GJ.GetPlayer(1).PlayerEntiy, true);

            mPlayerItems.Add(item);
        }

        /// <summary>
        /// Creates the match mode player.
        /// </summary>
        private void CreateMatchModePlayers()
        {
            var left = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
            left.Init(1, GM.GJ.GetPlayer(1).PlayerEntiy, true);

            var right = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
            right.Init(2, GM.GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(left);
            mPlayerItems.Add(right);
        }

        /// <summary>
        /// Creates the double player.
        /// </summary>
        private void CreateDoublePlayer()
        {
            var left = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
            left.Init(1, GM.GJ.GetPlayer(1).PlayerEntiy, true);

            var right = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
            right.Init(2, GM.GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(left);
            mPlayerItems.Add(right);
        }

        /// <summary>
        /// Creates the more player.
        /// </summary>
        private void CreateMorePlayer()
        {
            // 3或者4个人进来的时候初始化

            var count = GM.GJ.PlayerCount;
            // Player indexes are one-based, matching GM.GJ.GetPlayer.
            for (int i = 1; i <= count; i++)
            {
                var info = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_3More).GetComponent<GamePlayerItem>();
                info.Init(i, GM.GJ.GetPlayer(i).PlayerEntiy, false);
                mPlayerItems.Add(info);
            }
        }
    }
}
