/*
 * Editable portrait. A click opens the album for its snap Type, hands OnSnapFinish to the
 * Panel_PortraitSnap page and closes that page. When a snapped texture arrives, it replaces the
 * photo, the callback is cleared and CustomPotrait records the change. GetData returns the current
 * photo as JPEG bytes, or null when none is set.
 */
using System;
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

namespace TeldaDor.NGUI
{
    /// <summary>
    /// 用户头像。可改
    /// </summary>
    public class PortraitObject : URLTexture
    {
        public MoMoUtils.SnapType Type;

        private Panel_PortraitSnap mPanel_PortraitSnap;

		public bool CustomPotrait = false;

        Panel_PortraitSnap Snap
        {
            get
            {
                if (mPanel_PortraitSnap == null)
                {
                    mPanel_PortraitSnap = GM.PM.GetPage<Panel_PortraitSnap>();
                }
                return mPanel_PortraitSnap;
            }
        }

        public byte[] GetData()
        {
            if (Photo.mainTexture == null)
                return null;
            // The texture must be a Texture2D; otherwise the cast throws.
            return ((Texture2D)Photo.mainTexture).EncodeToJPG();
        }

		/// <summary>
		/// 選択画像
		/// </summary>
        void OnClick()
        {
			MoMoUtils.OpenAbum(Type);
			GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish = OnSnapFinish;
			GM.PM.GetPage<Panel_PortraitSnap>().Close();
        }

        void OnSnapFinish(Texture2D t)
        {
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish = null;
            Photo.mainTexture = t;
			CustomPotrait = true;
        }
    }
}
