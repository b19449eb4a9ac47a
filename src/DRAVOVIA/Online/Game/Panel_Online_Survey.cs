/*
 * Post-game survey panel: three toggle groups each record the chosen option as a 1-based index,
 * and ConfirmSurvey sends them with the trimmed message through OnlineNet.Survey. Close is
 * overridden, so any close, submitted or not, dismisses the online room and loads the Online
 * scene.
 */
using TeldaDor;
using System;
using static GBEntities;

namespace DRAVOVIA.Online.Game
{
    public class Panel_Online_Survey : AirPanel
    {
        /// <summary>
        /// toggle controller obj
        /// </summary>
        public UIToggle[] _Tgl_Delay;
        public UIToggle[] _Tgl_CutOff;
        public UIToggle[] _Tgl_Quality;
        public UIInput _Ipt_Message;

        #region command
        /// <summary>
        /// 存储toggle点击的值
        /// </summary>
        private int mDelayIndex;
        private int mCutOffIndex;
        private int mQualityIndex;
        #endregion

        // Use this for initialization
        void Start()
        {

        }

        #region button onclick command
        /// <summary>
        /// 延迟改变的索引值
        /// </summary>
        /// <param name="toggle"></param>
        public void OnDelayToggleChange(UIToggle toggle)
        {
            for (int i = 0; i < _Tgl_Delay.Length; i++)
            {
                // Toggles are matched by reference, so the first one gives 1, and a toggle not in
                // the array leaves the previous value.
                if (_Tgl_Delay[i] == toggle)
                {
                    mDelayIndex = i + 1;
                    break;
                }
            }
        }

        /// <summary>
        /// 断线改变的索引值
        /// </summary>
        /// <param name="toggle"></param>
        public void OnCutOffToggleChange(UIToggle toggle)
        {
            for (int i = 0; i < _Tgl_CutOff.Length; i++)
            {
                if (_Tgl_CutOff[i] == toggle)
                {
                    mCutOffIndex = i + 1;
                    break;
                }
            }
        }

        /// <summary>
        /// 画质改变的索引值
        /// </summary>
        /// <param name="toggle"></param>
        public void OnQualityToggleChange(UIToggle toggle)
        {
            for (int i = 0; i < _Tgl_Quality.Length; i++)
            {
                if (_Tgl_Quality[i] == toggle)
                {
                    mQualityIndex = i + 1;
                    break;
                }
            }
        }


        /// <summary>
        /// 提交问卷
        /// </summary>
        public void ConfirmSurvey()
        {
            GM.NM.OnlineNet.Survey(mDelayIndex, mCutOffIndex, mQualityIndex, _Ipt_Message.value.ToString().Trim());
            // Because Close is overridden, submitting also dismisses the room and changes scene.
            Close();
        }

        public override void Close()
        {
            base.Close();
            Go2NextPage();
        }

        /// <summary>
        /// 提交测试问卷
        /// </summary>
        public void ConfirmSurveyForTest()
        {
            // Sends fixed answers and does not close the panel.
            GM.NM.OnlineNet.Survey(1, 1, 1, "hello");
        }
        #endregion

        public void Go2NextPage()
        {
            // The room is dismissed before the Online scene is loaded.
            GM.NM.OnlineNet.DismissRoom();
            GM.PM.LoadScene(Conster.SceneName.Online,false);
        }
    }
}
