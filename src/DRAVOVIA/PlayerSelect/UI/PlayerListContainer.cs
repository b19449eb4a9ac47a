/*
 * Keeps the ordered list of entered players for player select. On every add or remove it hands
 * that same list to the SelectedPlayerWindowGrid singleton and updates the team window. It then
 * redraws either the per-player windows or the team windows, depending on IsDoubles. Each change
 * also plays a short light flash on two header textures and two footer textures. _EntryOver turns
 * on at four entries and off at three or fewer.
 */
using System.Collections.Generic;
using TeldaDor;
using DRAVOVIA;

namespace DRAVOVIA.PlayerSelect.UI {
	public class PlayerListContainer : AirPanel {
		List<PlayerEntity> mEntryUserList;

		public PlayerSelectButton[] SelectButtonArray = new PlayerSelectButton[4];
		public FamilyPlayerItem[] SelectFamilyButtonArray = new FamilyPlayerItem[4];
		public UITexture[] _HeadLightTexture;
		public UITexture[] _FooterLightTexture;

		float _AnimationTime = 0.3f;
		public DoublesTeam TeamWindow;

		public bool _EntryOver;

		public bool IsDoubles{ get; set;}

		void Awake() {
			mEntryUserList = new List<PlayerEntity> ();
			IsDoubles = false;
			_EntryOver = false;

			this.ResetFlash();
		}

		// Memory解放
		void OnDestroy() {
			TeldaDor.GM.NM.GuestNet.UnReg_GetGuestList(null);
		}

		// プレイヤーリストを再設定する時は、ここが呼ばれる
		public void RefreshPlayerForGame( int AddPlayerindex ) {

			// 一度リセットする.
			this.SelectButtonArray [AddPlayerindex].SelectReset ();

			// 全部見て整える・
			foreach (var Select in SelectButtonArray) {
				// After the button at AddPlayerindex is reset, every button refreshes from the
				// current state, and only then does that index take the automatic entry.
				Select.Refresh ();
			}

			// １個目をエントリーに回す
			this.SelectButtonArray [AddPlayerindex].AutoSetEntry ();
		}

		public void CopyEntryList() {
			if (this.IsDoubles == false) {
				// Assigning a List shares the reference, so after this call both this container
				// and DoublesTeam see the same list object.
				this.mEntryUserList = GetComponentInChildren<DoublesTeam>().EntryTeamList;

			} else {
				GetComponentInChildren<DoublesTeam>().EntryTeamList = mEntryUserList;
			}
		}

		public int CheckPlayerIndex( PlayerEntity player )
		{
			// Returns -1 when the player is not in the list.
			return mEntryUserList.IndexOf( player );
		}

		public void AddPlayer( PlayerEntity player ) {
			mEntryUserList.Add( player );

			// The list is not capped here: a fifth add still appends and leaves _EntryOver true.
			if ( mEntryUserList.Count >= 4 )
			{
				_EntryOver = true;
			}
			// The grid receives the list reference itself, so later adds and removes are visible
			// there without reassigning.
			MonoSingleton<SelectedPlayerWindowGrid>.instance.EntryUserList = this.mEntryUserList;

			TeamWindow.AddTeamPlayer ( player );
			UpdateUI ();
			this.FlashAnimation();	
		}

		public void RemovePlayer( PlayerEntity player ) {
			mEntryUserList.Remove( player );

			// A second pass after Remove finds the last remaining entry with the same nickname,
			// and 5 means none matched. Example: [A, B, B2] where B2 shares B's nickname;
			// Remove(B) leaves [A, B2], the loop finds index 1, and RemoveAt(1) leaves [A].
			int count = 0;
			int removeCount = 5;

			foreach( var data in mEntryUserList ) {
				if (data.nickname == player.nickname) {
					removeCount = count;
				}

				count++;
			}

			if (removeCount != 5) {
				mEntryUserList.RemoveAt ( removeCount );
			}

			if ( mEntryUserList.Count <= 3 )
			{
				_EntryOver = false;
			}
			MonoSingleton<SelectedPlayerWindowGrid>.instance.EntryUserList = this.mEntryUserList;

			TeamWindow.RemoveTeamPlayer ( player );
			UpdateUI ();
			this.FlashAnimation();				
		}

		/// <summary>
		/// エントリーのデータに合わせて各ユーザーのUI更新を行う.
		/// </summary>
		public void UpdateUI() {
			if (this.IsDoubles == false) {
				MonoSingleton<SelectedPlayerWindowGrid>.instance.UpdateAllWindow(this.mEntryUserList);

			} else {

				TeamWindow.UpdateAllTeamWindow ();
			}
		}

		public void FlashAnimation() {
			this.ResetFlash();
			// Both tweens last _AnimationTime (0.3 s) and call SetAlpha by name through iTween's
			// onupdate message.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", _AnimationTime, "onupdate", "SetAlpha"));
			iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", _AnimationTime, "onupdate", "SetAlpha"));
		}

		/// <summary>
		/// Only indexes 0 and 1 are written, so each light array must hold at least two textures.
		/// </summary>
		private void SetAlpha(float alpha) {
			_HeadLightTexture[0].alpha = alpha;
			_FooterLightTexture[0].alpha = alpha;

			_HeadLightTexture[1].alpha = alpha;
			_FooterLightTexture[1].alpha = alpha;
		}

		public void ResetFlash() {
			// Called from Awake, so the lights start invisible until the first flash.
			_HeadLightTexture[0].alpha = 0;
			_FooterLightTexture[0].alpha = 0;

			_HeadLightTexture[1].alpha = 0;
			_FooterLightTexture[1].alpha = 0;
		}
	}
}
