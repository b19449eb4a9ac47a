/*
 * Fills one statistics card for the game code in _GameCode from PlayDataNetManager score data.
 * Init picks the first or second score by tag and labels it PPR or PPD for code 101, MPR
 * otherwise. It also shows the change from the previous value with a sign.
 */
using UnityEngine;
using UnityEngine.UI;

using TeldaDor;

namespace DRAVOVIA.Main.UI.PlayerData
{
    /// <summary>
    /// 统计板面数据面板
    /// </summary>
    public class StatsBoard : MonoBehaviour
    {
        public Text _Txt_Percent;

        public Text _Txt_PP;
        
        public Text _Txt_Score;

        public Text _Txt_Comparison;

        /// <summary>
        /// Defaults to 101, the only code that gets the PPR and PPD labels.
        /// </summary>
        public string _GameCode = "101";

        /// <summary>
        /// Inits the specified tag.
        /// </summary>
        /// <param name="tag">Tag.</param>
        public void Init(ScoreTag tag)
        {
            ScoreData scoreData = PlayDataNetManager.Instance.getScoreData(_GameCode);

            // With no data for the code, or a tag other than SCORE1 or SCORE2, the texts keep
            // their previous content.
            if (scoreData != null)
            {
                if (tag == ScoreTag.SCORE1)
                {
                    _Txt_Percent.text = GM.DBM.CheckLanguageData("EightyStats");
                    if (_GameCode.Equals("101"))
                    {
                        _Txt_PP.text = "PPR";
                    }
                    else
                    {
                        _Txt_PP.text = "MPR";
                    }
                    _Txt_Score.text = string.Format("{0:0.00}", scoreData.score1);
                    string flag = string.Empty;
                    // Non-negative changes get an explicit "+", while negative ones carry the
                    // minus from formatting: 25.5 against 24.0 shows "+1.50", and no change shows
                    // "+0.00".
                    if (scoreData.score1 - scoreData.prevScore1 >= 0)
                    {
                        flag = "+";
                    }
                    // Argument 1 is the sign and argument 0 the difference, so the sign prints
                    // first.
                    _Txt_Comparison.text = string.Format("{1}{0:0.00}", scoreData.score1 - scoreData.prevScore1, flag);
                }
                else if (tag == ScoreTag.SCORE2)
                {
                    _Txt_Percent.text = GM.DBM.CheckLanguageData("HandredStats");
                    if (_GameCode.Equals("101"))
                    {
                        _Txt_PP.text = "PPD";
                    }
                    else
                    {
                        _Txt_PP.text = "MPR";
                    }
                    _Txt_Score.text = string.Format("{0:0.00}", scoreData.score2);
                    string flag = string.Empty;
                    if (scoreData.score2 - scoreData.prevScore2 >= 0)
                    {
                        flag = "+";
                    }
                    _Txt_Comparison.text = string.Format("{1}{0:0.00}", scoreData.score2 - scoreData.prevScore2, flag);
                }
            }
        }

        public void Create()
        {

        }
    }
}
