using UnityEngine;
using System.Collections;
using BlurEffectForNGUI;
using TeldaDor;

namespace DRAVOVIA.Online.Game
{
    public class Panel_Online_Video : AirPanel
    {
        /// <summary>
        /// rival oppo
        /// </summary>
        public UITexture _Tex_Rival;

        /// <summary>
        /// self oppo
        /// </summary>
        public UITexture _Tex_Self;

        /// <summary>
        /// self oppo obj
        /// </summary>
        public GameObject _SelfObject;

        /// <summary>
        /// 模糊效果代码
        /// </summary>
        public BlurBehind _BlurBehindEffect;

        /// <summary>
        /// 模糊效果代码
        /// </summary>
        public UnityEngine.UI.Image _BlurImage;

        /// <summary>
        /// 眼镜模糊
        /// </summary>
        public UnityEngine.Sprite _Part_BlurTexture;

        /// <summary>
        /// 摄像头关闭
        /// </summary>
        public UISprite _CameraIcon;

        /// <summary>
        /// 眼镜关闭
        /// </summary>
        public UISprite _AllGlassIcon;

        /// <summary>
        /// 部分模糊
        /// </summary>
        public UISprite _PartsGlassIcon;

        #region object properity
        /// <summary>
        /// 开始的时候时间计算
        /// </summary>
        private float mStartTime;

        /// <summary>
        /// 接收到的原始压缩数据
        /// </summary>
        private byte[] mDataFromRival;

        /// <summary>
        /// 接收到的渲染数据
        /// </summary>
        private Texture2D mReceiveTexture;
        #endregion

        /// <summary>
        /// 长时间没有传送指令数据刷新
        /// </summary>
        private bool mNoVideoData;

        private WebCameraUtil mWebCamera;

        private bool mIsRivalCameraOpened = true;


        /// <summary>
        /// 当前界面使用的texture
        /// </summary>
        public Texture SelfPortrait
        {
            get
            {
                return mWebCamera.CameraTexture;
            }
        }

        /// <summary>
        /// 接收到的render数据
        /// </summary>
        public Texture2D RivalPortrait
        {
            get
            {
                return mReceiveTexture;
            }

        }

        // Use this for initialization
        void Start()
        {
            mStartTime = Time.realtimeSinceStartup;

            mWebCamera = GetComponent<WebCameraUtil>();

            GM.NM.OnlineVideoNet.CameraQuality = 30;
            GM.NM.OnlineVideoNet.SendStep = 0.2f;

            mIsRivalCameraOpened = GM.NM.OnlineNet.Rival.IsCameraOpened;

            if (mIsRivalCameraOpened)
            {
                if (GM.NM.OnlineNet.Rival.IsBlurOpened)
                {
                    _BlurBehindEffect.enabled = true;
                    _BlurImage.enabled = true;
                    if (GM.NM.OnlineNet.Rival.IsAllBlur)
                    {
                        _BlurImage.sprite = null;
                    }
                    else
                    {
                        _BlurImage.sprite = _Part_BlurTexture;
                    }
                }
                else
                {
                    _BlurImage.enabled = false;
                    _BlurBehindEffect.enabled = false;
                }

                _Tex_Rival.gameObject.SetActive(true);

                mReceiveTexture = new Texture2D(WebCameraUtil.CameraPreviewWidth, WebCameraUtil.CameraPreviewHight, TextureFormat.RGB24, false);
                mReceiveTexture.filterMode = FilterMode.Bilinear;
                mReceiveTexture.wrapMode = TextureWrapMode.Clamp;

                _Tex_Rival.mainTexture = mReceiveTexture;
                _Tex_Rival.aspectRatio = WebCameraUtil.CameraPreviewWidth * 1f / (WebCameraUtil.CameraPreviewHight * 1f);
                _Tex_Rival.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _Tex_Rival.height = 1008;

#if UNITY_IPHONE
                if (GM.NM.OnlineNet.Rival.IsIOS)
                {
                    if (GM.NM.OnlineNet.Rival.IsFrontCamera)
                    {
                        _Tex_Rival.flip = UIBasicSprite.Flip.Both;
                    }
                    else
                    {
                        _Tex_Rival.flip = UIBasicSprite.Flip.Horizontally;
                    }
                }
                else if (GM.NM.OnlineNet.Rival.IsAndroid)
                {
                    if (GM.NM.OnlineNet.Rival.IsFrontCamera)
                    {
                        _Tex_Rival.flip = UIBasicSprite.Flip.Nothing;
                    }
                    else
                    {
                        _Tex_Rival.flip = UIBasicSprite.Flip.Horizontally;
                    }
                }
#endif

                StartCoroutine(ReceiveBytesThread());
            }
            else
            {
                _Tex_Rival.gameObject.SetActive(false);
            }


            mWebCamera.Init();

            StartCoroutine(BuiltSelfPortrait());

            if (GM.NM.OnlineNet.IsCameraOpened)
            {
                StartCoroutine(SendBytesThread());
            }
            ShowMyCameraSetting();
        }

        /// <summary>
        /// 比赛过程中刷新摄像头状态，只有摄像头开启了才刷新
        /// </summary>
        public void ShowMyCameraSetting()
        {
            _CameraIcon.gameObject.SetActive(!GM.NM.OnlineNet.IsCameraOpened);
            _AllGlassIcon.gameObject.SetActive(false);
            _PartsGlassIcon.gameObject.SetActive(false);
            if (GM.NM.OnlineNet.IsCameraOpened)
            {
                if (PrefsUtil.IsBlurOpened)
                {
                    if (PrefsUtil.IsAllBlur)
                    {
                        _AllGlassIcon.gameObject.SetActive(true);
                    }
                    else
                    {
                        _PartsGlassIcon.gameObject.SetActive(true);
                    }
                }
            }
        }

        #region  object properity operate
        /// <summary>
        /// 重新定位自己画面的位置
        /// </summary>
        public void RePositionSelfPortrait()
        {
            iTween.MoveTo(_SelfObject, iTween.Hash(
                "x", 511.2f,
                "y", -86.6f,
                "time", 1f,
                "islocal", true)
            );
        }
        #endregion

        private void OnDisable()
        {
            Stop();
        }

        /// <summary>
        /// 构建自己的摄像画面
        /// </summary>
        /// <returns></returns>
        IEnumerator BuiltSelfPortrait()
        {
            yield return new WaitForSeconds(1.5f);

            _Tex_Self.mainTexture = mWebCamera.CameraTexture;
#if UNITY_IOS
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (GM.DBM.CameraIndex == 0)
                {
                    _Tex_Self.flip = UIBasicSprite.Flip.Vertically;
                }
                else
                {
                    _Tex_Self.flip = UIBasicSprite.Flip.Horizontally;
                }
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                _Tex_Self.flip = UIBasicSprite.Flip.Nothing;
            }
#endif
            _Tex_Self.aspectRatio = WebCameraUtil.CameraPreviewWidth * 1f / (WebCameraUtil.CameraPreviewHight * 1f);
            _Tex_Self.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            _Tex_Self.height = 192;
        }

        #region method

        public void Stop()
        {
            StopAllCoroutines();
            mWebCamera.CloseCamera();
        }

        protected override void Update()
        {
            //如果长时间接收不到数据，重新链接
            if (mNoVideoData && GM.NM.OnlineVideoNet.P2PConnected && Time.realtimeSinceStartup - mStartTime > 30f)
            {
                mNoVideoData = false;
                mStartTime = Time.realtimeSinceStartup;

                GM.NM.OnlineVideoNet.ConnectToP2P(false);

                GM.NM.OnlineNet.SendMessageToRival("video.switch", "1");

            }
        }


        /// <summary>
        /// 接收视频指令协程处理
        /// </summary>
        /// <returns></returns>
        IEnumerator ReceiveBytesThread()
        {
            while (true)
            {
                yield return new WaitForSeconds(GM.NM.OnlineVideoNet.RecieveStep);

                ReceiveBytes();
            }
        }

        /// <summary>
        /// 接收端网络指令
        /// </summary>
        void ReceiveBytes()
        {
            if (GM.NM.OnlineVideoNet.Logined)
            {
                mDataFromRival = GM.NM.OnlineVideoNet.getBytes();

                if (mDataFromRival != null && mDataFromRival.Length >256)
                {
                    mNoVideoData = false;
                    mStartTime = Time.realtimeSinceStartup;

                    mReceiveTexture.LoadImage(mDataFromRival);
                }
                else
                {
                    mNoVideoData = true;
                }
            }
        }


        /// <summary>
        /// 发送视频指令协程处理
        /// </summary>
        /// <returns></returns>
        IEnumerator SendBytesThread()
        {
            while (true)
            {
                yield return new WaitForSeconds(GM.NM.OnlineVideoNet.SendStep);

                SendBytes();
            }
        }


        /// <summary>
        /// 发送端网络指令
        /// </summary>
        void SendBytes()
        {
            if (GM.NM.OnlineVideoNet.Logined && GM.NM.IsNetReachable())
            {
                GM.NM.OnlineVideoNet.SendDataAuto(mWebCamera.Data);
            }
        }

        #endregion
    }
}
