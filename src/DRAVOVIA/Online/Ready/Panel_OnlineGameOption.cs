/*
 * Drives the online options panel. Open reads saved preferences and the online camera state into
 * the switch buttons, toggles and blur overlays, fills the player card, the social inputs and the
 * server label, and starts a delayed webcam preview if the camera is already on. The switch
 * handlers (TurnCamera, TurnGlass, TurnBoard, TurnOpening) act on the negation of the flag they
 * receive, store it in PrefsUtil or on the online camera, and then mirror it on their button.
 * Every path in this class leaves at most one blur overlay active, and none while blur is off.
 * Disabling the component stops the preview coroutine and closes the webcam. The motto editor
 * sends a change request and then refreshes the motto from the server's reply.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;
using TeldaDor.NGUI;
using LitJson;

namespace DRAVOVIA.Online.Ready
{
    public class Panel_OnlineGameOption : AirPanel
    {

        public OnlinePlayerItem _PlayerItem;

        public UIToggle _Tgl_AllBlur, _Tgl_PartBlur;

        public UIToggle _Tgl_FrontCamera_Blur, _Tgl_BackCamera_Blur;

        public SwitchButton _Btn_Camera, _Btn_Glass, _Btn_Board, _Btn_Opening;

        public UITexture _Tex_Preview;

        public UITexture _All_Blur, _Part_Blur;

        /// <summary>
        /// Input i maps to SNS slot i + 1 in GM.DBM.GetMySNSMessage and SaveMySNSMessage, so the
        /// array order must follow that numbering.
        /// </summary>
        public UIInput[] _Ipt_Socials; //0=>bb; 1=>l; 2=>f; 3=>w; 4=>i; 5=>yt; 6=>y; 7=>t;

        public UIInput _Ipt_Maxim;

		public UILabel _CurrentServer;

        /// <summary>
        /// Fetched from this same GameObject on the first Open and reused after that; Stop and
        /// OnDisable also use it.
        /// </summary>
        WebCameraUtil mWebCamera;


        void Start()
        {


		}


		public override void Open()
		{
			base.Open();

			if (mWebCamera == null)
                mWebCamera = this.GetComponent<WebCameraUtil>();

			// Init runs on every Open, before any preview coroutine reads CameraTexture.
			mWebCamera.Init();
			// The preview is rebuilt only if the camera was left open; otherwise the texture keeps
			// whatever state TurnCamera last gave it.
			if (GM.NM.OnlineNet.IsCameraOpened)
			{
				StartCoroutine(BuiltSelfPortrait());

			}
			_Btn_Camera.SetStatu(GM.NM.OnlineNet.IsCameraOpened);
			_Btn_Glass.SetStatu(PrefsUtil.IsBlurOpened);
			_Btn_Board.SetStatu(PrefsUtil.IsBoardOpened);
			_Btn_Opening.SetStatu(PrefsUtil.IsOpeningOpened);

			// The toggles always show the saved blur mode, and the matching overlay is activated
			// here.
			if (PrefsUtil.IsAllBlur)
			{
				_Tgl_AllBlur.value = true;
				_Tgl_PartBlur.value = false;
				_All_Blur.gameObject.SetActive(true);
				_Part_Blur.gameObject.SetActive(false);
			}
			else
			{
				_Tgl_PartBlur.value = true;
				_Tgl_AllBlur.value = false;
				_All_Blur.gameObject.SetActive(false);
				_Part_Blur.gameObject.SetActive(true);
			}
			// When blur is off it overrides the mode chosen above: both overlays are hidden, while
			// the toggles still show the saved mode.
			if (!PrefsUtil.IsBlurOpened)
			{
				_All_Blur.gameObject.SetActive(false);
				_Part_Blur.gameObject.SetActive(false);
			}

			// CameraIndex 0 checks the back toggle and any other value checks the front one,
			// matching BackCamera's SwitchCamera(0) and FrontCamera's SwitchCamera(1).
			if (GM.DBM.CameraIndex == 0)
			{
				_Tgl_FrontCamera_Blur.value = false;
				_Tgl_BackCamera_Blur.value = true;
			}
			else
			{
				_Tgl_FrontCamera_Blur.value = true;
				_Tgl_BackCamera_Blur.value = false;
			}
            _PlayerItem.Init(GM.DBM.CurrentPlayer, false);

            // Input 0 shows slot 1, input 1 shows slot 2, and so on.
            for(int i = 0 ; i < _Ipt_Socials.Length ; ++i)
            {
                _Ipt_Socials[i].value = GM.DBM.GetMySNSMessage(i + 1);

            }
			_PlayerItem._Favorit_Count.text = GM.DBM.CurrentPlayer.goodCount.ToString();
			_CurrentServer.text = PrefsUtil.OnlineGameServerName;

		}

		/// <summary>
		/// Waits 1.5 s of scaled time so the camera can deliver a texture, then assigns it, applies
		/// the platform flip and sizes and anchors the preview. Open, TurnCamera, FrontCamera and
		/// BackCamera start it, and Stop cancels it.
		/// </summary>
		IEnumerator BuiltSelfPortrait()
		{
			yield return new WaitForSeconds(1.5f);
			_Tex_Preview.mainTexture = mWebCamera.CameraTexture;
			///两个平台的特性偏移
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// On iPhone, index 0 flips vertically and any other index flips horizontally. In
				// the macOS editor, index 0 flips vertically and others get no flip. On any other
				// platform the flip is left as it was.
				if (GM.DBM.CameraIndex == 0)
				{
					_Tex_Preview.flip = UIBasicSprite.Flip.Vertically;
				}
				else
				{
					_Tex_Preview.flip = UIBasicSprite.Flip.Horizontally;
				}
			} else if (Application.platform == RuntimePlatform.OSXEditor)
			{
				if (GM.DBM.CameraIndex == 0)
				{
					_Tex_Preview.flip = UIBasicSprite.Flip.Vertically;
				}
				else
				{
					_Tex_Preview.flip = UIBasicSprite.Flip.Nothing;
				}
			}
			// Free lets MakePixelPerfect set both width and height from the texture. BasedOnWidth
			// then locks that ratio, so the anchoring below keeps the proportions.
			_Tex_Preview.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			_Tex_Preview.MakePixelPerfect();
			_Tex_Preview.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            // Zero offsets on all sides anchor the preview to its parent's edges.
            _Tex_Preview.SetAnchor(_Tex_Preview.transform.parent.gameObject, 0, 0, 0, 0);
        }


        public void Stop()
        {
            StopAllCoroutines();
            mWebCamera.CloseCamera();
        }

		void OnDisable()
		{
			Stop();
		}

        /// <summary>
        /// Finds the input that raised the event by reference. An empty value only shows the
        /// WrongParams toast. Any other value is saved under slot i + 1 after the success toast. An
        /// input that is not in the array does nothing.
        /// </summary>
        public void SaveSocialMessage(UIInput ipt)
        {
            for(int i = 0; i < _Ipt_Socials.Length; i++)
            {
                if (ipt == _Ipt_Socials[i])
                {
                    // Only an exactly empty string is rejected, so whitespace-only text is saved.
                    if (_Ipt_Socials[i].value == string.Empty)
                    {
                        GM.PM.Toast("WrongParams");
                        break;
                    }
                    GM.PM.Toast("RegisterSucceed");
                    GM.DBM.SaveMySNSMessage(i + 1, ipt.value);

                    break;
                }
            }
        }

        /// <summary>
        /// 开启全身模糊
        /// </summary>
        public void OpenAllBlur()
        {
            // The mode is saved even while blur is off. The full overlay appears only when
            // IsBlurOpened is true, and the partial one is always hidden.
            PrefsUtil.IsAllBlur = true;
            _All_Blur.gameObject.SetActive(false);
            _Part_Blur.gameObject.SetActive(false);
            if (PrefsUtil.IsBlurOpened)
            {
                _All_Blur.gameObject.SetActive(true);
            }
            
        }
        /// <summary>
        /// 开启部分模糊
        /// </summary>
        public void CloseAllBlur()
        {
            // Same as OpenAllBlur but for the partial overlay: the mode is stored, and _Part_Blur
            // shows only when blur is on.
            PrefsUtil.IsAllBlur = false;
            _All_Blur.gameObject.SetActive(false);
            _Part_Blur.gameObject.SetActive(false);
            if (PrefsUtil.IsBlurOpened)
            {
                _Part_Blur.gameObject.SetActive(true);
            }
        }
        



        /// <summary>
        /// 是否打开相机
        /// </summary>
        /// <param name="statu"></param>
        public void TurnCamera(bool statu)
        {			
			// statu false opens the camera and statu true closes it; the button is set to !statu
			// at the end.
			bool temp = !statu;
			if (temp)
			{//打开相机

				// Returns before the button update, so the camera switch stays as it was when the
				// device has no camera.
				if(!MoMoUtils.CheckHasCamera())
				{
					GM.PM.Toast("Sorry, It seams that you have no camera on your device!");
					return;
				}

                GM.NM.OnlineNet.OpenCamera();

				// Alpha 1 makes the preview visible again after a close set it to 0.
				_Tex_Preview.color = new Color(1, 1, 1, 1);
                StartCoroutine(BuiltSelfPortrait());
                    ///处理模糊素材的启动
                    if (PrefsUtil.IsBlurOpened)
                    {
						// Overlays come back from the saved preferences only when blur is on.
						_All_Blur.gameObject.SetActive(false);
						_Part_Blur.gameObject.SetActive(false);
                        if (PrefsUtil.IsAllBlur)
                        {
							_All_Blur.gameObject.SetActive(true);
                        }
                        else
                        {
							_Part_Blur.gameObject.SetActive(true);
                        }
                    }
			}
			else
			{
                GM.NM.OnlineNet.CloseCamera();
				_Tex_Preview.color = new Color(1, 1, 1, 0);
				_Tex_Preview.mainTexture = null;
				_All_Blur.gameObject.SetActive(false);
				_Part_Blur.gameObject.SetActive(false);
				// Closing the camera also saves blur as off, so the next Open shows the glass
				// switch off and no overlay.
				PrefsUtil.IsBlurOpened = false;
			}
			_Btn_Camera.SetStatu(!statu);
        }

        /// <summary>
        /// 变更相机视角
        /// </summary>
        public void FrontCamera()
        {
            // Switching needs an open camera; otherwise only the Open_camera toast is shown.
            if (GM.NM.OnlineNet.IsCameraOpened)
            {
                mWebCamera.SwitchCamera(1);
                StartCoroutine(BuiltSelfPortrait());
            }
            else
            {
                GM.PM.Toast("Open_camera");
            }

        }
        /// <summary>
        /// 变更相机视角
        /// </summary>
        public void BackCamera()
        {
            if (GM.NM.OnlineNet.IsCameraOpened)
            {
                mWebCamera.SwitchCamera(0);
                StartCoroutine(BuiltSelfPortrait());
            }
            else
            {
                GM.PM.Toast("Open_camera");
            }

        }


        /// <summary>
        /// 打开眼镜外的背景模糊
        /// </summary>
        /// <param name="statu"></param>
        public void TurnGlass(bool statu)
        {
			// The preference is stored as !statu before the overlays are chosen, so the branch
			// below reads the new value.
			bool temp = !statu;
			PrefsUtil.IsBlurOpened = temp;

			if (PrefsUtil.IsBlurOpened)
			{
				_All_Blur.gameObject.SetActive(false);
				_Part_Blur.gameObject.SetActive(false);
				if (PrefsUtil.IsAllBlur)
				{
					_All_Blur.gameObject.SetActive(true);
				}
				else
				{
					_Part_Blur.gameObject.SetActive(true);
				}
			}
			else
			{
				_All_Blur.gameObject.SetActive(false);
				_Part_Blur.gameObject.SetActive(false);
			}
			_Btn_Glass.SetStatu(!statu);
        }

        public void TurnBoard(bool statu)
        {
            bool temp = !statu;
            // Only the preference and the button change; nothing on this panel depends on it.
            PrefsUtil.IsBoardOpened = temp;
            _Btn_Board.SetStatu(!statu);
        }
        public void TurnOpening(bool statu)
        {
            bool temp = !statu;
            PrefsUtil.IsOpeningOpened = temp;
            _Btn_Opening.SetStatu(!statu);
        }


        /// <summary>
        /// 设置个性签名
        /// </summary>
        public void ChangeUserCommont()
        {
            // Whitespace-only text is ignored. The reply handler is registered before the request
            // is sent, and the trimmed text is what gets sent.
            if (!_Ipt_Maxim.value.Trim().Equals(string.Empty))
            {
                GM.NM.UserNet.Reg_ChangeUserMotto(OnChangeUserCommontCallback, true);
                GM.NM.UserNet.ChangeUserCommont(GM.DBM.DranetecId, _Ipt_Maxim.value.Trim(), 0);
            }
        }
        /// <summary>
        /// 获取个性签名
        /// </summary>
        public void GetUserCommont()
        {
            GM.NM.UserNet.GetUserCommont(GM.DBM.DranetecId, GM.DBM.UserNo, OnGetUserCommontCallback);
        }

        private void OnChangeUserCommontCallback(JsonData data)
        {
            // Unregisters after the first reply, then reads the motto back rather than trusting
            // the local text.
            GM.NM.UserNet.UnReg_ChangeUserMotto(null);
            GetUserCommont();
        }
        private void OnGetUserCommontCallback(JsonData data)
        {
            // Expects the reply key "commont". The value is stored on CurrentPlayer, the card is
            // redrawn with it, and it is written back into the input.
            GM.DBM.CurrentPlayer.comment = data["commont"].ToString();
            _PlayerItem.Init(GM.DBM.CurrentPlayer, false);

            _Ipt_Maxim.value = GM.DBM.CurrentPlayer.comment;
        }


		public void OpenServerChangeUI()
		{
			// The saved server name and IP are cleared before logging out, so no server stays
			// selected afterwards.
			PrefsUtil.ShowOnlineSplash = false;
			PrefsUtil.OnlineGameServerName = PrefsUtil.OnlineGameServerIp = string.Empty;

			GM.NM.OnlineNet.LogoutOnline (true);

		}
    }
}
