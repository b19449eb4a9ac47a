/*
 * Ready guest slot used by the guest panel. Init shows a guest or a default "Guest Name"
 * placeholder and keeps delete mode in step. GoDeleteMode disables taps on the slot, shows the
 * delete button and shakes filled slots. Delet registers a reply handler that removes the guest
 * from the ready list and refreshes the guest panel, then sends the delete request. Tapping an
 * empty slot outside delete mode opens the guest login form.
 */
using System;
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class ReadyGuestItem : UnityEngine.MonoBehaviour
	{

		public TeldaDor.NGUI.URLTexture _Portrait;

		public Texture2D _DefaultGuestSprite;

		public UILabel _Lab_Name;

		public UISprite _Flame;

		public GameObject _BtnDelete;

		private PlayerEntity.Guest mGuestEntity;

		private bool mIsEmptyGuest;

		private bool mIsDeleteMode = false;

		string flameName = "PlayerRank";

		public virtual void Init(PlayerEntity.Guest guest)
		{
			if(guest == null)
			{
				mIsEmptyGuest = true;
				_Portrait.LoadPic(_DefaultGuestSprite);
				_Lab_Name.text = "Guest Name";
				_Flame.spriteName = flameColorChange ("C");

				// A slot that becomes empty during delete mode loses its button, collider and
				// shake, and its rotation is reset.
				if(mIsDeleteMode)
				{
					_BtnDelete.SetActive(false);
					GetComponent<BoxCollider2D>().enabled = false;
					iTween.Stop(this.gameObject);
					this.transform.eulerAngles = UnityEngine.Vector3.zero;
				}

				return;
			}

			mIsEmptyGuest = false;
			mGuestEntity = guest;
			_Portrait.LoadPic( guest.imagePass ); 

			_Flame.spriteName = flameColorChange (guest.rank);
			_Lab_Name.text = mGuestEntity.nickname;

			// Delete mode is applied again so a newly filled slot gets the button and the shake.
			if(mIsDeleteMode)
				GoDeleteMode(true);
		}

		string flameColorChange(string rank)
		{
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
			//删除模式
			if( mIsDeleteMode )
				return;

			//游客为空
			if( mIsEmptyGuest )
			{
				GM.PM.GetPage<Panel_Guest_Login>().Open();

				return;
			}
			GM.Sound.PlaySE(SE.Channel.PLAYER_SELECT, true);

		}

		public void Delet()
		{
			// The handler is registered before the request so the reply is caught.
			GM.NM.GuestNet.Reg_DeletGuest( data =>{

				if(GM.DBM.CurrentPlayer.ReadyGuests.Contains(mGuestEntity))
				{
					GM.DBM.CurrentPlayer.ReadyGuests.Remove(mGuestEntity);
				}

				GM.PM.GetPage<Panel_Guest>().SetGuestRefresh();

				}, false);
			
			GM.NM.GuestNet.DeletGuest( GM.DBM.UserNo, mGuestEntity.id );
		}

		public void GoDeleteMode(bool go)
		{
			mIsDeleteMode = go;
			// The collider is off in delete mode, so the slot itself ignores taps while the delete
			// button is shown.
			GetComponent<BoxCollider2D>().enabled = !go;
			_BtnDelete.SetActive(go);

			//摇摆
			if(go)
			{
				if(mIsEmptyGuest)
				{
					// Empty slots stay still and show no delete button, even in delete mode.
					_BtnDelete.SetActive(false);
					return;
				}
				// Shakes the slot around the z axis by up to 2 degrees over 100 seconds.
				iTween.ShakeRotation(this.gameObject,new Vector3(0,0,2),100);
			}
			else
			{
				iTween.Stop(this.gameObject);
				// Stopping can leave the slot at an angle, so its rotation is reset to zero.
				this.transform.eulerAngles = UnityEngine.Vector3.zero;
			}
		}
	}
}
