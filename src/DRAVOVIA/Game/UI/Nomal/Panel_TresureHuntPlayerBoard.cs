/*
 * Builds the treasure-hunt player board. Init starts a new item list and sets the grid cell
 * height. It then adds four player items to the grid, activates player 1 and asks the grid to
 * reposition. Seats above the game's player count get a filler entity, so the board holds four
 * items whatever the count. The effect and count methods reach an item through mPlayerItems by
 * zero-based list position, while the items themselves are numbered from 1.
 */
using TeldaDor;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVOVIA.Game.UI.Nomal
{
	/// <summary>
	/// プレイヤー画面
	/// </summary>
	public class Panel_TresureHuntPlayerBoard : Panel_Game_Playersboard
    {
		/// <summary>
		/// ActivePlayer
		/// </summary>
		/// <param name="index"></param>
		public override void ActivePlayer(int index)
        {
            base.ActivePlayer(index);
        }

        public override void Init()
        {
			
			// CreateMorePlayer fills this list in seat order, so list position 0 holds player 1.
			mPlayerItems = new List<GamePlayerItem>();
			UpdateGridHeight (_Width_Four);
            CreateMorePlayer();
         
            // Player numbering starts at 1 here, matching the index each item is given in
            // CreateMorePlayer.
            ActivePlayer(1);

			_Grid.GetComponent<UIGrid> ().repositionNow = true;
        }

		/// <summary>
		/// スコアの更新
		/// </summary>
		/// <param name="index">プレイヤーのインデックス</param>
		/// <param name="info">投げた場所のポイントを表すインフォ</param>
		public override void Refresh(int index, string info)
		{
			base.Refresh (index, info);
		}

		public override void Reset()
		{
			base.Reset();
		}

        /// <summary>
        /// Create more player
        /// </summary>
        private void CreateMorePlayer()
        {
			int _MaxPlayerCount = 4;
            // With a PlayerCount of 2, indices 1 and 2 get real players and indices 3 and 4 take
            // the filler branch.
            for (int index = 1; index <= _MaxPlayerCount; index++)
            {
                TresureHuntPlayerItem item = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_3More).GetComponent<TresureHuntPlayerItem>();
				if(index>TeldaDor.GM.GJ.PlayerCount)
                {
                    // Filler entity for an empty seat, so GetPlayer is never called with an index
                    // above the player count.
                    PlayerEntity entity = new PlayerEntity("-10", string.Empty, string.Empty);
                    item.Init(index,entity, false);
                }
                else
                {
					item.Init(index, TeldaDor.GM.GJ.GetPlayer(index).PlayerEntiy,false);
                }
                mPlayerItems.Add(item);
            }
        }

        private void UpdateGridHeight(int height)
        {
            _Grid.GetComponent<UIGrid>().cellHeight = height;
        }

        /// <summary>
        /// index is the list position, one less than the player number passed to ActivePlayer.
        /// </summary>
        public void SwordEffect(int index)
        {
            mPlayerItems[index].GetComponent<TresureHuntPlayerItem>().PlaySwordEffect();
        }

        public void DrainScore(int index, int score ,bool switchround)
        {
            mPlayerItems[index].GetComponent<TresureHuntPlayerItem>().ShowDrainScore(score, switchround);
        }

        /// <summary>
        /// This overload shows the same drain-score display as DrainScore, while the one-argument
        /// overload plays the shield effect.
        /// </summary>
        public void ShildEffect(int index, int score, bool switchround)
        {
            mPlayerItems[index].GetComponent<TresureHuntPlayerItem>().ShowDrainScore(score, switchround);
        }

        public void ShildEffect(int index)
        {
            mPlayerItems[index].GetComponent<TresureHuntPlayerItem>().PlayShildEffect();
        }

        public void RefreshShild(int index , int count)
        {
            mPlayerItems[index].GetComponent<TresureHuntPlayerItem>().RefreshShildCount(count);
        }

        public void RefreshBullSkull(int index, int count)
        {
            mPlayerItems[index].GetComponent<TresureHuntPlayerItem>().RefreshBullSkull(count);
        }
    }
}
