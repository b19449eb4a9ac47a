/*
 * Builds and drives the row of player panels shown during a Zero One game. Init picks a grid width
 * and a prefab layout from match mode or the player count, and fills mPlayerItems. Reset then
 * writes each player's starting score into those panels, so Init must run before Reset, Refresh or
 * ActivePlayer. All methods address players by a 1-based index that maps to position index - 1 in
 * mPlayerItems, which follows creation order.
 */
namespace DRAVOVIA.Game.UI.ZeroOne
{
    /// <summary>
    /// Play board for Zero One mode.
    /// </summary>
    public class Panel_ZeroOne_PlayersBboard : BaseGamePlayerboard
    {
        /// <summary>
        /// Zero one score.
        /// </summary>
        private int mZeroOneScore = 0;

        /// <summary>
        /// Reset this instance.
        /// </summary>
        public override void Reset()
        {
            // Without auto handicap every player starts from the single ZeroOneScore setting.
            mZeroOneScore = TeldaDor.GM.GJ.GetConfigur<int>("ZeroOneScore", null);
            bool autoHandicap = TeldaDor.GM.GJ.GetConfigur<bool>("AutoHandicap", null);

            for (int i = 1; i <= mPlayerItems.Count; i++)
            {
                // With auto handicap each player i reads its own numbered key, so player 3 starts
                // from ZeroOneScore3, overwriting the shared value fetched above.
                if (autoHandicap)
                {
                    mZeroOneScore = TeldaDor.GM.GJ.GetConfigur<int>("ZeroOneScore" + i, null);
                }

                Refresh(i, mZeroOneScore.ToString());
            }

            // After a reset the turn highlight returns to the first player.
            ActivePlayer(1);
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        public override void Init()
        {
            mPlayerItems = new System.Collections.Generic.List<GamePlayerItem>();

            // Match mode always uses the two-panel layout, whatever PlayerCount holds.
            if (TeldaDor.GM.GJ.IsMatchMod)
            {
                UpdateGrid(_Width_Double);
                CreateDoublePlayer();
            }
            else
            {
                // Three players and four or more use the same creation routine and differ only in
                // grid width; a count of zero creates no panels.
                switch (TeldaDor.GM.GJ.PlayerCount)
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

            // Asks the NGUI grid to lay out the newly added child panels.
            _Grid.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// Refresh this instance.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="info">Info.</param>
        public override void Refresh(int index, string info)
        {
            // Converts the 1-based player index to a list position, so index 1 updates the first
            // panel created.
            mPlayerItems[index - 1].SetInfo(info);
        }

        /// <summary>
        /// Actives the player.
        /// </summary>
        /// <param name="index">Index.</param>
        public override void ActivePlayer(int index)
        {
            // Every highlight is cleared first, so after the call only the requested panel is
            // active.
            foreach (GamePlayerItem item in mPlayerItems)
            {
                item.TurnPlayerState(false);
            }

            mPlayerItems[index - 1].TurnPlayerState(true);
        }

        #region Create Player Number
        /// <summary>
        /// Creates the single player UI.
        /// </summary>
        private void CreateSinglePlayer()
        {
            // Instantiates the prefab under the grid, initialises it with player number 1 and that
            // player's entity, and appends it so list order matches player numbering.
            GamePlayerItem item = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Single).GetComponent<GamePlayerItem>();
            item.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);

            mPlayerItems.Add(item);
        }

        /// <summary>
        /// Creates the double player UI.
        /// </summary>
        private void CreateMatchModePlayers()
        {
            GamePlayerItem leftItem = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
            leftItem.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);

            GamePlayerItem rightItem = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
            rightItem.Init(2, TeldaDor.GM.GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(leftItem);
            mPlayerItems.Add(rightItem);
        }

        /// <summary>
        /// Creates the double player.
        /// </summary>
        private void CreateDoublePlayer()
        {
            // The left panel is player 1 and gets true as its last Init argument; the right panel
            // is player 2 and gets false.
            GamePlayerItem leftItem = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
            leftItem.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);

            GamePlayerItem rightItem = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
            rightItem.Init(2, TeldaDor.GM.GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(leftItem);
            mPlayerItems.Add(rightItem);
        }

        /// <summary>
        /// Creates the more player.
        /// </summary>
        private void CreateMorePlayer()
        {
            // Creates one panel per player from the same prefab, numbered 1 to PlayerCount, each
            // initialised with false as its last argument.
            int count = TeldaDor.GM.GJ.PlayerCount;
            for (int i = 1; i <= count; i++)
            {
                GamePlayerItem item = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_3More).GetComponent<GamePlayerItem>();
                item.Init(i, TeldaDor.GM.GJ.GetPlayer(i).PlayerEntiy, false);

                mPlayerItems.Add(item);
            }
        }
        #endregion
    }

}
