/*
 * Family player slot on the player-select screen. Init shows either an empty placeholder or a
 * player's portrait, name and rank-coloured frame, and tags the player with its grid index.
 * Clicking an empty slot asks whether to go back to family selection. Clicking a filled slot
 * toggles its filter overlay, changes the shared player count and adds the player to the entry
 * list or removes it. After that, the game-mode buttons are refreshed.
 */
using UnityEngine;
using TeldaDor;

/// <summary>
/// Family player item.
/// </summary>
namespace DRAVOVIA.PlayerSelect.UI
{
    public class FamilyPlayerItem : MonoBehaviour
    {
        
        public TeldaDor.NGUI.URLTexture _Portrait;
        public UILabel _Lab_Name;
        public UISprite _Flame;
        public Texture2D _DefaultGuestSprite;
        public GameObject _Filter;

		string flameName = "PlayerRank";
        
        private PlayerEntity mGuestEntity;
		private UIGrid mGrid;
		private int mIndex = 0;
        
        public void Init(PlayerEntity guest, bool filter)
        {
			// The slot's index in its parent grid becomes the player's entry id, so Init must run
			// while the item is under a UIGrid.
			mGrid = GetComponentInParent<UIGrid>();
			mIndex = mGrid.GetIndex(transform);

            mGuestEntity = guest;
			if (guest != null)
			{
				mGuestEntity.entryPlayerId = mIndex; 
				mGuestEntity.isFamily = true;
			}

            if (guest == null)
            {
                _Portrait.LoadPic(_DefaultGuestSprite);
				_Lab_Name.text = "FAMILY PLAYER";

				_Flame.spriteName = flameColorChange ("S");
                
                return;
            }
            
            _Portrait.LoadPic(guest.imagePass);
			_Flame.spriteName = flameColorChange (guest.rank);
            _Lab_Name.text = guest.nickname;

            _Filter.SetActive(filter);
        }

		private string flameColorChange(string rank)
		{
			// Order matters because "SSS" is checked before the single letters. A rank without
			// SSS, A, B or C, such as the placeholder's "S", falls back to Silver. For example,
			// "AA" gives "PlayerRankRed".
			if(rank.Contains("SSS"))
				return flameName+"Gold";
			else if(rank.Contains("A"))
				return flameName+"Red";
			else if(rank.Contains("B"))
				return flameName+"Green";
			else if(rank.Contains("C"))
				return flameName+"Blue";

			return flameName+"Silver";
		}
        
        void OnClick()
        {
            if (mGuestEntity == null)
            {
				GM.PM.ShowTipDialog("BacktoFamilyDialog","Yes","MCancel",Go2Family,null);
                return;
            }

			// The filter overlay also serves as the selected flag: an active overlay means the
			// player is entered.
			if(_Filter.activeSelf)
			{
				_Filter.SetActive(false);
				GBB.player_num--;
				GM.PM.GetPage<PlayerListContainer>().RemovePlayer(mGuestEntity);
			}
			else
			{
				// Once entry is over, new players can't be added, but entered players can still be
				// removed.
				if(GM.PM.GetPage<PlayerListContainer>()._EntryOver)
					return;

				_Filter.SetActive(true); 
				GBB.player_num++;
				GM.PM.GetPage<PlayerListContainer>().AddPlayer(mGuestEntity);
			}


			GM.Sound.PlaySE(SE.Channel.PLAYER_SELECT, true);
			
			//更新游戏模式按钮
			if(GM.DBM.gameInfo.hasMatchMode)
			{
				MatchModeButton.instance.UpdateState();
				SingleModeButton.instance.UpdateState();
			}
			
			if ( GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.ChoiceChallenge )
			{
				TargetSelectButton.instance.UpdateState();
			}
        }

		private void Go2Family()
		{
			GetComponentInParent<PlayerSelectUIManager>().Back2Family();
		}
        
    }
}
