/*
 * Guest selection panel with three family slots and ten other guest slots, all filled from the
 * current player's ready guest list. RefreshFamilies puts ready guests whose id matches a family
 * member into family slots. RefreshGuest places the other ready guests, leaving out the user's own
 * id, and unused slots in both groups are blanked. A delete-mode toggle switches every guest slot
 * into a shaking, deletable state.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class Panel_Guest : AirPanel 
	{
		/// <summary>
		/// Number of guest slots filled or blanked, so the panel needs at least this many
		/// ReadyGuestItem children.
		/// </summary>
		const int MAX_GUEST_COUNT = 10;

		FamilyPlayerItem[] mFamilies;

		ReadyGuestItem[] mReadyGuests;

		public GameObject _DeleteMask;

		public UILocalize _LabDeleteMode;

		bool mDeleteMode = false;

		void Awake()
		{
			// Slots are collected once, in hierarchy order, and that order sets their display
			// order.
			mFamilies = GetComponentsInChildren<FamilyPlayerItem>();

			mReadyGuests = GetComponentsInChildren<ReadyGuestItem>();

		}

		public override void Open ()
		{
			base.Open ();
			Umeng.Analytics.PageBegin("Guest");
			RefreshFamilies();
			RefreshGuest();
		}

		public override void Close ()
		{
			base.Close ();
			Umeng.Analytics.PageEnd("Guest");
		}

		public void SetGuestRefresh()
		{
			// Resets the shared player count, because Init leaves the refreshed family slots
			// unselected.
			GBB.player_num = 0;
			RefreshFamilies();
			RefreshGuest();
			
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

		void OnDeletGuestCallBack(LitJson.JsonData data)
		{
			RefreshGuest();
		}

		/// <summary>
		/// Refreshs the families
		/// </summary>
		void RefreshFamilies()
		{
			int familyCount = 0;

			//获得家人人名列表
			foreach (PlayerEntity p in GM.DBM.UserEntity.Families)
			{
				//遍历当前玩家，遇到名字是该玩家的家人的名字
				foreach(PlayerEntity.Guest g in GM.DBM.CurrentPlayer.ReadyGuests)
				{
					//找到对应的游客并赋值
					if(p.dranetecId.Equals(g.dranetecId))
					{
						mFamilies[familyCount].Init(g, false);
						++familyCount;
					}
				}
			}

			//剩下的置空
			for(int i = familyCount; i < 3; ++i)
			{
				mFamilies[i].Init(null, false);
			}
		}

		void RefreshGuest()
		{
			int guestCount = 0;

			//遍历当前玩家的准备游客列表
			bool skip = false;
			// Example: families A and B, own id U, and ready guests U, B and C put only C in slot
			// 0 and blank slots 1 to 9.
			foreach(PlayerEntity.Guest g in GM.DBM.CurrentPlayer.ReadyGuests)
			{
				skip = false;
				if(g.dranetecId.Equals(GM.DBM.DranetecId))
				{
					skip = true;
				}
				else
				{
					//遍历现有家庭列表，遇到与当前准备游客列表重复的玩家
					foreach(PlayerEntity p in GM.DBM.UserEntity.Families)
					{
						//如果现存玩家的名字与准备游客列表相同，则忽略该玩家
						if(p.dranetecId.Equals(g.dranetecId))
						{
							skip = true;
							break;
						}
					}
				}
				
				if(!skip)
				{
					mReadyGuests[guestCount].Init(g);
					++guestCount;
				}
			}

			for(int i = guestCount; i < MAX_GUEST_COUNT; ++i)
			{
				mReadyGuests[i].Init(null);
			}
		}
		
		public void OnDeleteButtonClicked()
		{
			// The label switches to the close text in delete mode and back to the delete text
			// outside it.
			mDeleteMode = !mDeleteMode;
			_DeleteMask.SetActive( mDeleteMode );
			if(mDeleteMode)
				_LabDeleteMode.Localize("MClose");
			else
				_LabDeleteMode.Localize("Guest_dalete");

			foreach (ReadyGuestItem rGuest in mReadyGuests)
			{
				rGuest.GoDeleteMode( mDeleteMode );
			}
		}

		public void Delet(GuestItem guest)
		{
			string id = guest.GuestEntity.dranetecId;

			if ( guest != null )
				Destroy( guest.gameObject );

			// Removes only the first ready guest with a matching id.
			foreach (PlayerEntity.Guest g in GM.DBM.CurrentPlayer.ReadyGuests)
			{
				if(g.dranetecId.Equals(id))
				{
					GM.DBM.CurrentPlayer.ReadyGuests.Remove(g);
					break;
				}
			}
		}
	}
}
