/*
 * Shows one entered doubles player in a slot: portrait, nickname and a number sprite taken from
 * the slot's position in its parent UIGrid. EntryPlayer caches the player so that a tap on the
 * slot can take them back out through the player list page. Refresh returns the slot to an empty,
 * unhandicapped look.
 */
using UnityEngine;
using DRAVOVIA.PlayerSelect.UI;
using TeldaDor;
using LitJson;
using TeldaDor.NGUI;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class SelectedDoublesPlayerWindow : MonoBehaviour {
		
		public Texture2D[] guestSpriteArray;
		
		/// <summary>
		/// Must be set in the inspector
		/// </summary>
		public UILabel playerNameLabel;
		
		public URLTexture _Portrait;
		
		public UISprite _PlayerBase;
		
		
		int _Number;
		
		int mUserId;
		
		PlayerEntity mUser;
		
		string mImg;

		GameObject filterObject;
		
		// Use this for initialization
		void Start () {
			Refresh();
		}
		
		public void Refresh(){			
			UIGrid mGrid = GetComponentInParent<UIGrid>();
			// mUserId starts as the grid index, but EntryPlayer replaces it with the player's
			// entryPlayerId. That id then indexes the guest textures and the select buttons.
			mUserId = _Number = mGrid.GetIndex(transform);

			_Portrait.gameObject.SetActive(false);
			
			SetNumberSprite();	
		
			BGColorChange(false);
		}
		
		public void BGColorChange(bool handicap){
			if(handicap){
				_PlayerBase.spriteName = "PlayerOrderBase2";
			}else{
				_PlayerBase.spriteName = "PlayerOrderBase";
			}
		}
		
		public void EntryPlayer(PlayerEntity user, int i){

			GBB.player_info[i].user_id = user.entryPlayerId;
			
			//ゲーム終了後も正常にEntryPlayer表示させるためのキャッシュ
			mUser = user;
			mUserId = user.entryPlayerId;
			
			
			if(!string.IsNullOrEmpty(user.imagePass))
			{
				
				// The portrait reloads only when the path differs from mImg, the last path loaded.
				if (!user.imagePass.Equals(mImg)) {
					
					_Portrait.Photo.mainTexture = null;
					
					if (user.imagePass.Contains("default.png")) {
						_Portrait.LoadPic (GM.DBM.DefaultPortrait);
					} else {
						_Portrait.LoadPic (user.imagePass);
					}
					
					mImg = user.imagePass;
				}
				
				
			}
			else
			{
				// With no image path, the guest texture at entryPlayerId is used. Clearing mImg
				// makes the next real path reload.
				_Portrait.LoadPic(guestSpriteArray[mUserId]);
				mImg = string.Empty;
			}
			
			
			playerNameLabel.text = user.nickname;
			
			_Portrait.gameObject.SetActive(true);
			
		}
		
		public void CancelPlayer()
		{
			_Portrait.gameObject.SetActive(false);

			playerNameLabel.text = string.Empty;
		}
		
		void SetNumberSprite()
		{	
			int _sprite = _Number+1;
			GetComponentInChildren<PlayerNumberSprite>().spriteName = _sprite.ToString();
			GetComponentInChildren<UILabel>().text = string.Empty;
		}
		

		
		void OnClick()
		{
			// A slot with no player entered does nothing.
			if (mUser == null) return;
			if (mUser.isFamily) {				
				filterObject = GM.PM.GetPage<PlayerListContainer>().SelectFamilyButtonArray[mUserId]._Filter;
			} else {				
				filterObject = GM.PM.GetPage<PlayerListContainer>().SelectButtonArray[mUserId].filterObject;
			}

			// Only a player whose button filter is active is removed, and the player count drops
			// by one. The mode buttons below refresh either way.
			if(filterObject.activeSelf)
			{
				GM.Sound.PlaySE(SE.Channel.PLAYER_SELECT,true);
				
				filterObject.SetActive(false);
				GBB.player_num -=1;
				GM.PM.GetPage<PlayerListContainer>().RemovePlayer(mUser);
			}

			if (GM.DBM.gameInfo.hasMatchMode) {
				MonoSingleton<MatchModeButton>.instance.UpdateState();
				MonoSingleton<SingleModeButton>.instance.UpdateState();
			}

			if (GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.ChoiceChallenge) {
				MonoSingleton<TargetSelectButton>.instance.UpdateState ();
			}
		}
	}
}
