/*
 * One slot on the player-select grid. Its grid index picks a GBB.user_info entry, which Refresh
 * turns into a PlayerEntity and shows either as a guest or as a registered player. A click toggles
 * filterObject as the selection mark and moves GBB.player_num and the PlayerListContainer list
 * together. It then refreshes the mode buttons. Whether filterObject is active decides if a click
 * adds or removes, so the filter, the counter and the list must always change together.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

namespace DRAVOVIA.PlayerSelect.UI{
	public class PlayerSelectButton : MonoBehaviour {
    public GameObject filterObject;
    private UIGrid mGrid;
    public Texture2D[] guestSpriteArray;
    public UISprite _FlameBase;
    private int mIndex;
    public URLTexture _Portrait;
    public UILabel _Lab_Name;
    public UISprite _Flame;
    private string flameName = "PlayerRank";
    private PlayerEntity mGuestPlayer;
    int mEntryPlayerIndex;
    public UITexture _Guestplayericon;
		// Use this for initialization
		void Start () {
      
      // mIndex comes from the slot's position in the parent UIGrid and must be set before Refresh,
      // because Refresh reads it.
      mGrid = GetComponentInParent<UIGrid> ();
			mIndex = mGrid.GetIndex (transform);
    	Refresh ();
      mEntryPlayerIndex = 0;
  	}

    public void Refresh(){
      
      //☆ゲストプレイヤーの初期化

      User_Info user = GBB.user_info[mIndex];
      mGuestPlayer = new PlayerEntity(user.user_id,user.name,user.img);
      mGuestPlayer.entryPlayerId = mIndex;

      // Defaults are a visible rank frame and a hidden guest icon; the guest branch reverses both.
      _Flame.alpha = 1;
      _Guestplayericon.gameObject.SetActive(false);
      // An empty dranetecId means a guest: the name is set to the localized guest label plus the slot
      // number, starting at 1.
      if(mGuestPlayer.dranetecId.Equals(string.Empty)){
        _FlameBase.gameObject.SetActive(true);
        _Flame.alpha = 0;
        _Portrait.GetComponent<UITexture>().width = 97;
        if(mIndex == 0){
          _Portrait.gameObject.transform.localPosition = new Vector3(-0.3f,1,0);
        }else{
          _Portrait.gameObject.transform.localPosition = new Vector3(0,1,0);
        }
        _Guestplayericon.gameObject.SetActive(true);
				_Lab_Name.text = GM.DBM.CheckLanguageData("GUESTPLAYER") + (mIndex+1);

        mGuestPlayer.nickname = _Lab_Name.text;
      }
      else{
				_Lab_Name.text = mGuestPlayer.nickname;
        _FlameBase.gameObject.SetActive(false);
        _Portrait.LoadPic(mGuestPlayer.imagePass,false,-1);
        _Portrait.GetComponent<UITexture>().width = 97;
        _Portrait.gameObject.transform.localPosition = new Vector3(0,1,0);
        // When logged in, mGuestPlayer is rebuilt from CurrentPlayer.PlayGuests at the same index,
        // and the frame colour follows that guest's rank.
        if(GM.DBM.Logined){
          PlayerEntity.Guest p = GM.DBM.CurrentPlayer.PlayGuests[mIndex];
          mGuestPlayer = new PlayerEntity(p.imagePass,p.nickname,p.dranetecId,p.rating,p.rank);
          _Flame.spriteName = flameColorChange(p.rank);
        }
      }
    }

    /// <summary>
    /// The tests run in order, so SSS wins over the later A test. For example, "AA" gives
    /// PlayerRankRed, while "S" or "SS" match nothing and give PlayerRankSilver.
    /// </summary>
    string flameColorChange(string rank){
      if(rank.Contains("SSS")){
        return flameName + "Gold";
      }else if(rank.Contains("A")){
        return flameName + "Red";
      }else if(rank.Contains("B")){
        return flameName + "Green";
      }else if(rank.Contains("C")){
        return flameName + "Blue";
      }else{
        return flameName + "Silver";
      }
    }

    /// <summary>
    /// Acts only on a selected slot. It records the player's position in the container list before
    /// removing it, then deselects the slot and decrements the count. Unlike SetPlayerEntry, it
    /// plays no sound and updates no mode buttons.
    /// </summary>
    public void SelectReset(){
      if(filterObject.activeSelf){
        mEntryPlayerIndex = GM.PM.GetPage<PlayerListContainer>().CheckPlayerIndex(mGuestPlayer);
        filterObject.SetActive(false);
        GBB.player_num--;
        GM.PM.GetPage<PlayerListContainer>().RemovePlayer(mGuestPlayer);
      }
    }
    public void AutoSetEntry(){
      SetPlayerEntry();
    }

		private void SetPlayerEntry(){
			if (filterObject.activeSelf) {
				filterObject.SetActive (false);
				GBB.player_num--;
				GM.PM.GetPage<PlayerListContainer> ().RemovePlayer (mGuestPlayer);
			}
			else {
				// While the container reports _EntryOver, a new selection is refused before any
				// sound or button update.
				if(GM.PM.GetPage<PlayerListContainer>()._EntryOver)return;
				filterObject.SetActive (true);
				GBB.player_num++;
				GM.PM.GetPage<PlayerListContainer> ().AddPlayer (mGuestPlayer);
			}
      GM.Sound.PlaySE(SE.Channel.PLAYER_SELECT,true);
      
      // Match and single buttons refresh only for games with a match mode; the target button
      // refreshes only in ChoiceChallenge.
      if(GM.DBM.gameInfo.hasMatchMode){
        MonoSingleton<MatchModeButton>.instance.UpdateState ();
        MonoSingleton<SingleModeButton>.instance.UpdateState ();
      }
      if(GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.ChoiceChallenge){
        MonoSingleton<TargetSelectButton>.instance.UpdateState();
      }
		}
		void OnClick () {
  	  SetPlayerEntry ();
  	}
 	}
}
