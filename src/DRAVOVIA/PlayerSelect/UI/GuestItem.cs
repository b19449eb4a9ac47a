/*
 * Base guest slot showing a guest's portrait, name and rank frame, or a blank "FREE PLAYER" slot
 * when given null. Clicking a filled slot sends a set-guest request with the user number and guest
 * id. Subclasses can override SetGuest and its callback.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class GuestItem : MonoBehaviour 
	{
		public PlayerEntity.Guest GuestEntity
		{
			get { return mGuestEntity; }
			set { mGuestEntity = value; }
		}

		protected bool mIsEmptyGuest = false;

		public TeldaDor.NGUI.URLTexture _Portrait;

		public UILabel _Lab_Name;

		public UISprite _Flame;

		protected PlayerEntity.Guest mGuestEntity = new PlayerEntity.Guest();

		string flameName = "PlayerRank";

		public virtual void Init(PlayerEntity.Guest guest)
		{
			if(guest == null)
			{
				// Only the flag and the visuals change. mGuestEntity still holds the previous
				// guest.
				mIsEmptyGuest = true;
				_Portrait.Photo.mainTexture = null;

				_Lab_Name.text = "FREE PLAYER";

				_Flame.spriteName = flameColorChange ("S");

				return;
			}

			mIsEmptyGuest = false;
			mGuestEntity = guest;
			_Portrait.LoadPic( guest.imagePass );

			_Flame.spriteName = flameColorChange (guest.rank);

			_Lab_Name.text = mGuestEntity.nickname;
		}

		string flameColorChange(string rank)
		{
			// Maps rank to frame as the other player items do: "SSS" gives Gold, "B" gives Green,
			// and anything unmatched gives Silver.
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
			//游客为空
			if(mIsEmptyGuest)
				return;

			SetGuest();
		}

		protected virtual void SetGuest()
		{
			GM.NM.GuestNet.SetGuest( GM.DBM.UserNo, mGuestEntity.id );
		}

		protected virtual void SetGuest_CallBack(LitJson.JsonData data)
		{

		}
	}
}
