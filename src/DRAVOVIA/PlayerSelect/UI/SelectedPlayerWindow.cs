/*
 * Shows one numbered player slot in the selected-player row. Refresh takes the slot's position in
 * the parent UIGrid as its index and shows the number index+1 with no portrait. EntryPlayer fills
 * in a player's name and portrait and writes their id into GBB.player_info at that index, and
 * CancelPlayer hides them again. Clicking a filled slot removes the player through
 * PlayerListContainer.
 */
using UnityEngine;
using TeldaDor.NGUI;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
    #region class

    public class SelectedPlayerWindow : MonoBehaviour
	{
		public Texture2D[] guestSpriteArray;
		public UILabel playerNameLabel;

        public URLTexture _Portrait;

		// データ
		private int mIndex;
		/// <summary>
		/// Starts as the slot index and becomes the entered player's entryPlayerId; it indexes the
		/// guest sprites and the select button arrays.
		/// </summary>
		private int mUserId;
		private PlayerEntity mUser;

		/// <summary>
		/// Last loaded image path, kept so the same portrait is not loaded again.
		/// </summary>
		private string mImg;

		GameObject filterObject;


        public UISprite _PlayerBase;
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			this.Refresh();
		}

		/// <summary>
		/// Refresh this instance.
		/// </summary>
		public void Refresh()
		{
			UIGrid grid = GetComponentInParent<UIGrid>();
			mUserId = mIndex = grid.GetIndex(transform);

			_Portrait.gameObject.SetActive(false);
			this.SetNumberSprite();
			BGColorChange(false);
		}

		public void BGColorChange(bool handicap){
			if(handicap){
				_PlayerBase.spriteName = "PlayerOrderBase2";
			}else{
				_PlayerBase.spriteName = "PlayerOrderBase";
			}
		}

		/// <summary>
		/// Entrys the player.
		/// </summary>
		/// <param name="user">User.</param>
		public void EntryPlayer(PlayerEntity user)
		{
			GBB.player_info[mIndex].user_id = user.entryPlayerId;
			mUser = user;
			mUserId = user.entryPlayerId;

			// A non-empty path reloads only when it differs from mImg; paths containing
			// "default.png" use the shared default portrait.
			if ( !string.IsNullOrEmpty(user.imagePass) )
			{
				if ( !user.imagePass.Equals(mImg) )
				{
                    _Portrait.Photo.mainTexture = null;
					if(user.imagePass.Contains("default.png"))
					{
                        _Portrait.LoadPic(GM.DBM.DefaultPortrait);
					}
					else
					{
                        _Portrait.LoadPic(user.imagePass, false, -1);
					}
					mImg = user.imagePass;
				}
			}
			else
			{
                // Players without an image path show a guest sprite chosen by their entryPlayerId,
                // so that id must lie within guestSpriteArray.
                _Portrait.LoadPic(guestSpriteArray[mUserId]);
				mImg = string.Empty;
			}
			playerNameLabel.text = user.nickname;
			_Portrait.gameObject.SetActive(true);
		}

		/// <summary>
		/// Cancels the player.
		/// </summary>
		public void CancelPlayer()
		{
			// Only the view is cleared; mUser and GBB.player_info keep their values.
			_Portrait.gameObject.SetActive(false);
			playerNameLabel.text = string.Empty;
		}

		void SetNumberSprite(){
			int count = mIndex + 1;
			GetComponentInChildren<PlayerNumberSprite>().spriteName = count.ToString();
			GetComponentInChildren<UILabel>().text = string.Empty;
		}

		/// <summary>
		/// Clicking a filled slot clears that player's selection filter, lowers the count and
		/// removes them; a slot with no player entered does nothing.
		/// </summary>
		void OnClick(){
			if (mUser == null) return;
			if (mUser.isFamily)
			{
				// Family players and other players are tracked in separate button arrays, both
				// indexed by mUserId.
				filterObject = GM.PM.GetPage<PlayerListContainer>().SelectFamilyButtonArray[mUserId]._Filter;
			}
			else
			{
				filterObject = GM.PM.GetPage<PlayerListContainer>().SelectButtonArray[mUserId].filterObject;
			}

			if (filterObject.activeSelf)
			{
				// システム音
				GM.Sound.PlaySE(SE.Channel.PLAYER_SELECT);

				filterObject.SetActive(false);
				GBB.player_num--;

				GM.PM.GetPage<PlayerListContainer>().RemovePlayer(mUser);
			}


			// Button states are refreshed after every click on a filled slot, whether or not a
			// player was removed.
			if ( GM.DBM.gameInfo.hasMatchMode )
			{
				MatchModeButton.instance.UpdateState();
				SingleModeButton.instance.UpdateState();
			}

			if (GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.ChoiceChallenge)
			{
				TargetSelectButton.instance.UpdateState();
			}
		}

	}
    #endregion

}
