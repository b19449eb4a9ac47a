/*
 * Panel shown while the rival is disconnected: it counts down and leaves the room if the rival has
 * not come back. OpenWith takes the remaining seconds; a value from 1 to 74 goes straight to the
 * 75-second phase, otherwise a 15-second wait runs first. ShowTipForContinue closes the panel if
 * the rival is live again; otherwise it hides the mask and schedules LeaveRoomByRivalLost, which
 * checks the rival once more before leaving.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Online.Game
{
	public class Panel_OnlineTip_RvialLost : TeldaDor.AirPanel
	{
		public GameObject _Mask;
		public Online_TimeCounter _Lab_TimeCount;

		/// <summary>
		/// 在指定秒时间显示提示内容
		/// </summary>
		private int mRemainTime = 0;

		/// <summary>
		/// 不点击，再隔多少最后关闭面板
		/// </summary>
		private int mWaitWithoutRefuse_Time = 15;
		private int mWaitWithRefuse_Time = 75;

		/// <summary>
		/// 隔段时间，再隔多少最后关闭面板
		/// </summary>
		public override void OpenWith(object info)
		{
			base.OpenWith(info);
			// info must be a boxed int; any other type makes this cast throw.
			mRemainTime = (int)info;
			// Example: 40 goes straight to the continue phase, while 0 or 90 first waits 15
			// seconds.
			if (mRemainTime < mWaitWithRefuse_Time && mRemainTime != 0)
			{
				ShowTipForContinue();
			}
			else
			{
				mRemainTime = mWaitWithoutRefuse_Time;
				// The guard keeps a reopen from scheduling a second continue timer.
				if (!IsInvoking("ShowTipForContinue"))
				{
					Invoke("ShowTipForContinue", mRemainTime);
				}
			}

			_Lab_TimeCount.StarCounting(mRemainTime);

		}

		/// <summary>
		/// 离开按钮直接离开
		/// </summary>
		public void Leave()
		{
			LeaveRoomByRivalLost();
		}

		/// <summary>
		/// 继续进行游戏
		/// </summary>
		void ShowTipForContinue()
		{
			if (!GM.NM.OnlineNet.IsRivalLiving)
			{
				_Mask.SetActive(false);
				// Only one leave timer is ever pending, even if this runs again.
				if (!IsInvoking("LeaveRoomByRivalLost"))
				{
					mRemainTime = mWaitWithRefuse_Time;
					_Lab_TimeCount.StarCounting(mRemainTime);
					Invoke("LeaveRoomByRivalLost", mRemainTime);
				}
			}
			else
			{
				Close();
			}
		}


        /// <summary>
        /// 当面板显示75秒，server会自动驳回，显示驳回后的结果	
        /// </summary>
		void LeaveRoomByRivalLost()
		{
            Log.i("leve cause rival lost");

			// The rival may have reconnected during the wait, in which case the room is kept.
			if (GM.NM.OnlineNet.IsRivalLiving)
			{
                Log.i("leve cause rival lost, but living now! return");

				return;
			}
			GM.GJ.GameCtl.GetComponent<Online_GameControllor>().LeaveRoom(false);
		}
	}
}
