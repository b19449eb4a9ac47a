/*
 * Drives an endless practice game in which up to three reported areas must bring a question score
 * to exactly zero. StartGame picks each question from the previous one. The keyboard reports each
 * area through AppliedScoreEvent and the end of a round through GameOverEvent. GameOverEvent
 * judges the last area, marks beat or no beat, and then either shows the result screen or starts
 * the next round after one second. The result's next button leads back into StartGame, so rounds
 * chain until the back button resets the chain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldaDor;
using TeldaDor.NGUI;

public class EndlessAdvancedController : MonoBehaviour
{
    /// <summary>
    /// the keyboard object
    /// it handles the calculate events
    /// when gameOverEvent and appliedScoreEvent happen
    /// this class will execute the proper event functions
    /// handle the result class
    /// </summary>
    public ArrangePracticeKeyBoard keyBoard;
    public EndlessAdvancedResult result;


    public Action<int> ShowArrangeDescriptionEvent;
    int mQuestionScore;
    /// <summary>
    /// Holds the previous question score, which GetQuestionScore uses to pick the next one.
    /// onBackButtonClicked sets it to 0.
    /// </summary>
    int mQuestionChase;
    int mPlayerScore;
    List<string> mScoreNameList;
    public UISprite[] _GameResults;//0:beat 1:nobeat

    public SwitchButton _Btn_Result;
    public UISprite _Result_On;
    public UISprite _Result_Off;
    public ArrangeMissTip _Misstips;
    bool mGameOver = false;
    /// <summary>
    /// Handlers are added on enable and removed on disable, so enabling the object again does not
    /// add a second copy of each handler.
    /// </summary>
    void OnEnable()
    {
        keyBoard.AppliedScoreEvent += AppliedScoreEvent;
        keyBoard.GameOverEvent += GameOverEvent;
        result.NextButtonClickedEvent += NextButtonClickedEvent;
    }
    void OnDisable()
    {
        keyBoard.AppliedScoreEvent -= AppliedScoreEvent;
        keyBoard.GameOverEvent -= GameOverEvent;
        result.NextButtonClickedEvent -= NextButtonClickedEvent;
    }
    public void StartGame()
    {
        gameObject.SetActive(true);
        result.Hide();
        keyBoard._IsGame = true;
        mScoreNameList = new List<string>();
        mPlayerScore = 0;
        // The new question comes from the previous one. It is then stored both here and in the
        // shared holder, which GameReset and the result screen read.
        mQuestionScore = ArrangePracticeUtil.GetQuestionScore(mQuestionChase,0);
        mGameOver = false;
        _Misstips.Init();
        mQuestionChase = ArrangePracticeTempDataHolder.QuestionScore = mQuestionScore;
        keyBoard.gameObject.SetActive(true);

        keyBoard.SetScoreArea(mQuestionScore);
        keyBoard.SetGameOptionLabel(ArrangePracticeTempDataHolder.GameOption);
        keyBoard._KeyDartsBoard.SetBullLabel(ArrangePracticeTempDataHolder.GameOption);
        keyBoard.HideTimeLabel();
        keyBoard.HideQuestionNumberLabel();
        keyBoard.Reset();
        foreach (var gr in _GameResults)
        {
            gr.alpha = 0;
        }
    }
    public void ModeStart()
    {
        _Btn_Result.SetStatu(true);
    }
    public void GameReset()
    {
        mQuestionScore = ArrangePracticeTempDataHolder.QuestionScore;
        mScoreNameList = new List<string>();
        mPlayerScore = 0;
        keyBoard._IsGame = true;
        keyBoard.Reset();
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Cancel);
    }
    void AppliedScoreEvent(int score, string scoreName)
    {
        // Only three areas count per round, and later reports are ignored. The running total
        // counts down: a question of 60 after scores of 20 and 30 leaves 10.
        if (mScoreNameList.Count >= 3)
        {
            return;
        }
        mPlayerScore += score;
        mScoreNameList.Add(scoreName);
        mQuestionScore -= score;
        Log.i("CurrentScore:" + mQuestionScore);
        if (keyBoard.GetBlankCircleCount() == 0)
        {
            keyBoard._IsGame = false;
        }
    }
    void GameOverEvent()
    {
        keyBoard._IsGame = false;
        ArrangePracticeTempDataHolder.PlayerScore = mPlayerScore;
        mGameOver = true;
        // At least one reported area is needed, because the last one is read. ClickDecideButton
        // checks this before calling.
        int remainingScore = ArrangePracticeTempDataHolder.QuestionScore - ArrangePracticeTempDataHolder.PlayerScore;
        // 0 means beat, 1 means a score is left over, and 2 means zero was reached with a last
        // area the mode does not accept.
        int grj = CheckGameClear(remainingScore, mScoreNameList[mScoreNameList.Count - 1]);
        if (grj == 0)
        {
            _GameResults[0].alpha = 1;
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Cercle);
        }
        else {
            _GameResults[1].alpha = 1;
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.IncorrectAnswer);
        }
        if (_Btn_Result._Statu)
        {
            // The result coroutine runs on GM.PM, not on this object. For judge 2 the keyboard
            // stays up until CloseMisstip hides it and opens the result.
            TeldaDor.GM.PM.StartCoroutine(result.Show(mScoreNameList,grj));
            if (grj != 2)
                Invoke("DisActive_Keyboard", 1);
        }
        else
        {
            // With the result screen switched off, the next round starts after one second.
            Invoke("SkipNextGame", 1);
        }
    }
    public void ClickDecideButton()
    {
        if (mGameOver || mScoreNameList.Count == 0)
        {
            return;
        }
        GameOverEvent();
    }
    public void CloseMisstip()
    {
        _Misstips.Close();
        DisActive_Keyboard();
        result.OpenResult();
    }
    /// <summary>
    /// Hard mode accepts only a D area as the last one, while the other modes accept D, T or BULL.
    /// Example: reaching 0 with "S20" last in soft mode shows tip 3 and returns 2. In hard mode, a
    /// name containing none of D, T or S returns 2 without any tip.
    /// </summary>
    int CheckGameClear(int score,string lastArea)
    {
        if (score != 0)
        {
            return 1;
        }
        else
        {
            if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionHardMode)
            {
                if (lastArea.Contains("D"))
                {
                    return 0;
                }
                else if (lastArea.Contains("T"))
                {
                    _Misstips.ShowMissTips(1, _Btn_Result._Statu);
                }
                else if (lastArea.Contains("S"))
                {
                    _Misstips.ShowMissTips(2, _Btn_Result._Statu);
                }
            }
            else
            {
                if (lastArea.Contains("D") || lastArea.Contains("T") || lastArea.Contains("BULL"))
                {
                    return 0;
                }
                else if (lastArea.Contains("S"))
                {
                    _Misstips.ShowMissTips(3, _Btn_Result._Statu);
                }
            }

            return 2;
        }
    }
    void DisActive_Keyboard() {
       keyBoard.gameObject.SetActive(false);
    }
    public void SkipNextGame()
    {
        NextButtonClickedEvent(0);
    }
    void NextButtonClickedEvent(int score)
    {
        StartGame();
    }

    public void SwitchResultScreen(bool statu)
    {
        // The switch's current state is passed in and inverted. Both sprites are hidden, then only
        // the one matching the new state is shown.
        bool newStatu = !statu;
        _Result_On.gameObject.SetActive(false);
        _Result_Off.gameObject.SetActive(false);
        _Btn_Result.SetStatu(newStatu);
        if (newStatu)
        {
            _Result_On.gameObject.SetActive(true);
            _Result_Off.gameObject.SetActive(false);
        }
        else
        {
            _Result_On.gameObject.SetActive(false);
            _Result_Off.gameObject.SetActive(true);
        }
    }

    public void onBackButtonClicked()
    {
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Exit);
        result.onBackButtonClicked();
        // Zeroing the chain makes the next StartGame derive its question from 0 again.
        mQuestionChase = 0;
    }
}
