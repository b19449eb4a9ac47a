/*
 * Shows one player's Half It scores on a board of eight round slots, with a round counter above
 * them. Init labels the slots R1 to R8, clears the scores and caches the maximum round.
 * RefreshScore then rewrites the counter and the slots from the player's round scores and colours
 * each score through ColorCheck. Any round with a skull record is overwritten by a magenta HALF.
 * Up to round 8 each slot maps to one round; past round 8 the slots scroll so they show the latest
 * eight rounds.
 */
using DRAVOVIA.Online.Game.HalfIt;
using DRAVOVIA.Game.HalfIt;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.HalfIt
{
    public class Panel_HalfItOnline_ScoreBoard : BaseGameScoreboard
    {
        #region - Labels -
        /// <summary>
        /// Shows the current round over the maximum round, and is written by both Init and
        /// RefreshScore.
        /// </summary>
        public UILabel _Lab_RoundCount;
        /// <summary>
        /// 給出回合文字
        /// </summary>
        public UILabel[] _Lab_Rounds;
        /// <summary>
        /// 每回合的得分。
        /// </summary>
        public UILabel[] _Lab_Scores;
        #endregion
        /// <summary>
        /// Looked up in Start, and RefreshScore reads every skull record from it.
        /// </summary>
        private HalfItOnlineGameController mHalfItGameController;

        #region - Mono -
        void Start()
        {
            mHalfItGameController = GM.GJ.GameCtl.GetComponent<HalfItOnlineGameController>();
        } 
        #endregion

        #region - Instance methods -

        public override void Reset()
        {
            // Reset does the same as Init, so a reset also relabels the slots and clears every
            // score.
            Init();
        }

        public override void Init()
        {
            // RefreshScore reuses the cached mMaxRound, so Init must run before the first
            // RefreshScore.
            mMaxRound = GM.GJ.MaxRound;
            // Any MaxRound above 999 shows the counter as "1/f" and not as a number. For example,
            // MaxRound 8 gives "1/8".
            if (mMaxRound > 999) _Lab_RoundCount.text = "1/f";
            else _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
            for (int i = 0; i < _Lab_Rounds.Length; i++)
            {
                // Slot i starts with the label of round i+1, and the scrolling branch of
                // RefreshScore later overwrites these labels.
                _Lab_Rounds[i].text = "R" + (i + 1).ToString();
            }
            for (int i = 0; i < _Lab_Scores.Length; i++)
            {
                _Lab_Scores[i].text = string.Empty;
            }
        }

        public override void Refresh(int round, GBPlayer player)
        {

        }

        /// <summary>
        /// round is 1-based. key is compared with "MISS@" only to decide whether a zero score in
        /// the latest round shows "0" or stays blank.
        /// </summary>
        public void RefreshScore(int round, HalfItGBPlayer player, string key)
        {
            // This is a working copy, because the scrolling branch counts it down once per slot.
            int _Round = round;
            if (mMaxRound > 999) _Lab_RoundCount.text = _Round + "/f";
            else _Lab_RoundCount.text = _Round + "/" + mMaxRound.ToString();

            //無限ラウンドかどうかを判定する
            if (round <= 8)
            {
                //全部の得点を通って表示する
                for (int i = 0; i < 8; i++)
                {
                    //ラウンドの得点を取る
                    if (i <= _Round - 1)
                    {
                        // Only slots up to the current round are rewritten, and later slots keep
                        // their cleared text. For example, round 3 fills slots 0 to 2 with rounds
                        // 1 to 3.
                        int _RoundScore = player.GetRoundScore(i + 1);

                        //最新のラウンドの初投の時、当然ターン終了するまでは何も表示しない
                        if (_Round - 1 == i && _RoundScore == 0)
                        {
                            //見逃しにしたかどうかを判定する
                            if (key.Equals("MISS@"))
                            {
                                _Lab_Scores[i].text = "0";
                                _Lab_Scores[i].color = Color.white;
                            }
                            else
                            {
                                _Lab_Scores[i].text = string.Empty;
                            }
                        }
                        else
                        {
                            _Lab_Scores[i].text = _RoundScore.ToString();
                            _Lab_Scores[i].color = ColorCheck(_RoundScore);
                        }
                    }

                    // This is checked for every slot, including slots after the current round. It
                    // comes last so that HALF replaces any score text. Skull records use 0-based
                    // round indexes.
                    if (mHalfItGameController.GetSkullRecord(GM.GJ.CurrentPlayerIndex, i))
                    {
                        _Lab_Scores[i].text = "HALF";
                        _Lab_Scores[i].color = Color.magenta;
                    }
                }
            }
            else//無限ラウンド時の処理
            {
                // Fills the slots from the last one backwards. At round 12, slot 7 shows R12 and
                // slot 0 shows R5.
                for (int i = 7; i >= 0; i--)
                {
                    _Lab_Rounds[i].text = "R" + _Round;
                    // The score is read for _Round, which matches the slot label written on the
                    // line above.
                    int _RoundScore = player.GetRoundScore(_Round);

                    //最新のラウンドの初投の時、当然ターン終了するまでは何も表示しない
                    if (i == 7 && _RoundScore == 0)
                    {
                        //見逃しにしたかどうかを判定する
                        if (key.Equals("MISS@"))
                        {
                            _Lab_Scores[i].text = "0";
                            _Lab_Scores[i].color = Color.white;
                        }
                        else
                        {
                            _Lab_Scores[i].text = string.Empty;
                        }
                    }
                    else
                    {
                        _Lab_Scores[i].text = _RoundScore.ToString();
                        _Lab_Scores[i].color = ColorCheck(_RoundScore);
                    }

                    // _Round - 1 turns the 1-based round into the 0-based skull index.
                    if (mHalfItGameController.GetSkullRecord(GM.GJ.CurrentPlayerIndex, _Round - 1))
                    {
                        _Lab_Scores[i].text = "HALF";
                        _Lab_Scores[i].color = Color.magenta;
                    }
                    _Round--;
                }
            }
        }


        /// <summary>
        /// 統計分數顏色
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        private Color32 ColorCheck(int score)
        {
            // Scores of 151 and up are red, exactly 150 is blue, 101 to 149 is yellow, and 100 or
            // less, including 0, is white.
            if (score > 150)
            {
                return Color.red;
            }
            else if (score == 150)
            {
                return Color.blue;
            }
            else if (score > 100)
            {
                return Color.yellow;
            }
            else
            {
                return Color.white;
            }
        } 
        #endregion
    }
}
