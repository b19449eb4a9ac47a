/*
 * Runs a timed round of questions, each giving a target score that the player brings down with up
 * to three keyboard hits. StartGame resets state and runs a countdown coroutine; Update then ticks
 * the keyboard clock and calls TimeUp when GetMinutes reaches mTimeLimit. Keyboard events feed
 * AppliedScoreEvent, and GameOverEvent, raised by the keyboard or the decide button, judges the
 * question. ResetGameCoroutine then either adds the next question or counts a miss and reopens the
 * same one. The flags mIsPlaying, mTimeOver, mGameOver and mUseReset decide which of these paths
 * may act at any moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeAttackController : MonoBehaviour
{
    public ArrangePracticeKeyBoard keyBoard;
    public TimeAttackResult timeArrackResult;
    public GameObject countDownAnimation;
    public GameObject _FinishAnimation;
    public GameObject fenceObject;

    public UILabel _AnswerCountLabel;

    /// <summary>
    /// One entry per question reached; mCurrentIndex selects the current one through
    /// GetCurrentScore.
    /// </summary>
    List<TimeAttackScore> mTimeAttackScoreList;
    int mCurrentIndex;

    int mGameClearCount = 10;
    float mTime;
    /// <summary>
    /// Compared with the keyboard's GetMinutes, so the round ends once that reading reaches 1.
    /// </summary>
    float mTimeLimit = 1.0f;
    bool mIsPlaying;
    bool mTimeOver;
    int mPlayerScore;
    List<string> mScoreNameList;
    int mQuestionScore;
    /// <summary>
    /// Starting score of the current question, kept while mQuestionScore is reduced; it becomes the
    /// before-score that builds the next question.
    /// </summary>
    int mQuestionScoreChase;
    bool mGameOver;
    bool mUseReset;
    int mMissCount;

    public UISprite[] _GameResults;
    public bool _FakeTest;

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable means keyboard events only arrive
    /// while this object is active.
    /// </summary>
    void OnEnable()
    {
        keyBoard.AppliedScoreEvent += AppliedScoreEvent;
        keyBoard.GameOverEvent += GameOverEvent;
    }

    void OnDisable()
    {
        keyBoard.AppliedScoreEvent -= AppliedScoreEvent;
        keyBoard.GameOverEvent -= GameOverEvent;
    }

    public void StartGame()
    {
        mTimeLimit = 1.0f;

        gameObject.SetActive(true);
        fenceObject.SetActive(true);
        keyBoard.gameObject.SetActive(true);
        timeArrackResult.Hide();
        mScoreNameList = new List<string>();
        mCurrentIndex = 0;
        mMissCount = 0;
        mPlayerScore = 0;
        // mIsPlaying stays false until the countdown coroutine ends, so Update does not tick the
        // clock during the countdown.
        mGameOver = mTimeOver = mIsPlaying = false;
        keyBoard._IsGame = mUseReset = true;

        mTimeAttackScoreList = new List<TimeAttackScore>();
        // Seeds the first question from a before-score of 0.
        AddScore(0);
        mQuestionScoreChase = mQuestionScore = GetCurrentScore().QuestionScore;
        keyBoard.SetScoreArea(GetCurrentScore().QuestionScore);
        keyBoard.SetGameOptionLabel(ArrangePracticeTempDataHolder.GameOption);
        keyBoard._KeyDartsBoard.SetBullLabel(ArrangePracticeTempDataHolder.GameOption);
        keyBoard.ShowTimeLabel();
        keyBoard.ShowQuestionNumberLabel();

        keyBoard.Reset();
        keyBoard.SetQuestionNumberLabel(string.Empty);
        keyBoard.SetTimeLabel("0:00:00");
        ShowAnswerCount(mCurrentIndex);
        timeArrackResult.CreateEntry();
        StartCoroutine(StartGameCoroutine());

        foreach(var r in _GameResults)
        {
            r.alpha = 0;
        }
    }

    IEnumerator StartGameCoroutine()
    {
        // Waits 0.4 s, then plays the countdown for 5 s with the fence up; play begins only
        // afterwards.
        yield return new WaitForSeconds(0.4f);
        GameObject countDownObject = NGUITools.AddChild(this.gameObject, countDownAnimation, countDownAnimation.transform.position);
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.start);
        yield return new WaitForSeconds(5.0f);
        ArrangePracticeDataManager.instance.PlayBGM(BGM.CoinGameChannel.ArrangeTimer);
        fenceObject.SetActive(false);
        Destroy(countDownObject);
        mIsPlaying = true;
        mTimeOver = false;

        keyBoard.SetStartTime();
    }

    void AddScore(int beforeScore)
    {
        TimeAttackScore timeAttackScore = new TimeAttackScore(beforeScore);
        mTimeAttackScoreList.Add(timeAttackScore);
    }

    void AppliedScoreEvent(int score, string scoreName)
    {
        // A fourth hit is ignored; each accepted hit is subtracted, e.g. a question of 100 with
        // hits of 60 and 40 leaves mQuestionScore at 0.
        if (mScoreNameList.Count >= 3)
        {
            return;
        }
        mPlayerScore += score;
        mScoreNameList.Add(scoreName);
        mQuestionScore -= score;
        // Once no blank circle remains, keyboard input stops until the question is judged.
        if (keyBoard.GetBlankCircleCount() == 0)
        {
            keyBoard._IsGame = false;
        }
        Debug.Log("CurrentScore" + mQuestionScore);
    }

    public void ClickDecideButton()
    {
        Log.i("mGameOver:" + mGameOver);
        // Ignored while a judgment is pending or before any hit, which also keeps the last-name
        // read in GameOverEvent within range.
        if (mGameOver || mScoreNameList.Count == 0) return;
        GameOverEvent();


    }

    public void onBackButtonClicked()
    {
        if (!keyBoard._IsGame)
        {
            return;
        }
        mTimeOver = mIsPlaying = false;
        keyBoard.SetTimeLabel("0:00:00");
        ArrangePracticeDataManager.instance.StopBGM();
        timeArrackResult.ExitButtonClicked();
    }

    public void GameReset()
    {
        // mUseReset is false while judging and at the end, so a reset only works inside an open
        // question; it restores that question's starting score and clears its hits.
        if (mUseReset)
        {
            keyBoard._IsGame = true;
            keyBoard.Reset();
            mQuestionScore = GetCurrentScore().QuestionScore;
            keyBoard.SetScoreArea(mQuestionScore);
            mScoreNameList = new List<string>();
            mPlayerScore = 0;
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Cancel);
        }
    }

    /// <summary>
    /// ゲーム結果.
    /// </summary>
    void GameOverEvent()
    {
        mGameOver = true;
        keyBoard._IsGame = false;
        bool gameJudge = CheckGameClear(mQuestionScore, mScoreNameList[mScoreNameList.Count - 1]);
        if (gameJudge)
        {
            // The index advances now, but the matching list entry is appended a second later in
            // ResetGameCoroutine; mUseReset is already false then, so GameReset cannot read the
            // list in that gap.
            mCurrentIndex++;
            mIsPlaying = false;
            keyBoard.ChangeState();
            _GameResults[0].alpha = 1.0f;
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Cercle);
        }
        else
        {
            _GameResults[1].alpha = 1.0f;
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.IncorrectAnswer);
        }
        ShowAnswerCount(mCurrentIndex);

        StartCoroutine(ResetGameCoroutine(gameJudge));
    }

    void ShowAnswerCount(int score)
    {
        if (_AnswerCountLabel != null)
            _AnswerCountLabel.text = score.ToString();
    }

    public IEnumerator ShowResult()
    {
        keyBoard._IsGame = mUseReset = false;
        mGameOver = true;
        // After the time label is set, the finish animation plays for 4 s, and the result screen
        // then receives the clear count, the miss count and the soft-mode flag.
        keyBoard.SetTimeLabel("1:00:00");
        yield return new WaitForSeconds(1.0f);
        GameObject finishObject = NGUITools.AddChild(this.gameObject, _FinishAnimation, _FinishAnimation.transform.position);

        TeldaDor.GM.Sound.PlaySE(SE.Channel.GameEnd, true);

        yield return new WaitForSeconds(4.0f);
        mUseReset = true;
        Destroy(finishObject);
        keyBoard.gameObject.SetActive(false);

        foreach (var r in _GameResults)
        {
            r.alpha = 0;
        }

        timeArrackResult.ShowResult(mCurrentIndex, mMissCount, CheckSoftMode());
        keyBoard.SetTimeLabel("0:00:00");
    }

    IEnumerator ResetGameCoroutine(bool gamejudge)
    {
        ArrangePracticeDataManager.instance.PauseBGM();
        // This blocks GameReset during the one-second wait.
        mUseReset = false;
        yield return new WaitForSeconds(1.0f);
        if (gamejudge)
        {
            // Builds the next question from the cleared question's starting score.
            AddScore(mQuestionScoreChase);
            keyBoard.ChangeState();
        }
        else
        {
            mMissCount++;
        }

        // If time ran out during the wait, the question is not reopened and ShowResult ends the
        // round.
        if (mTimeOver)
        {
            mIsPlaying = false;
            yield break;
        }

        // Otherwise input reopens: the same question after a miss, since the index is unchanged,
        // or the new one after a clear.
        mIsPlaying = true;
        mGameOver = false;
        keyBoard._IsGame = true;
        mUseReset = true;
        keyBoard.Reset();
        mQuestionScoreChase = mQuestionScore = GetCurrentScore().QuestionScore;
        keyBoard.SetScoreArea(mQuestionScore);
        keyBoard.SetQuestionNumberLabel(string.Empty);
        foreach (var r in _GameResults)
        {
            r.alpha = 0;
        }
        mScoreNameList = new List<string>();
        ArrangePracticeDataManager.instance.UnPauseBGM();

    }

    TimeAttackScore GetCurrentScore()
    {
        return mTimeAttackScoreList[mCurrentIndex];
    }

    /// <summary>
    /// ゲームをクリアしたかどうか
    /// </summary>
    /// <returns></returns>
    bool CheckGameClear(int score, string lastArea)
    {
        // Any remaining score fails. Hard mode needs a last hit name containing "D"; every other
        // mode also accepts "T" or "BULL". For example, remaining 0 with last hit "T20" clears in
        // soft mode but fails in hard mode.
        if (score != 0)
        {
            return false;
        }

        if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionHardMode)
        {
            if (lastArea.Contains("D"))
            {
                return true;
            }
        }
        else
        {
            if (lastArea.Contains("D") || lastArea.Contains("T") || lastArea.Contains("BULL"))
            {
                return true;
            }
        }
        return false;
    }

    bool CheckSoftMode()
    {
        if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionSoftMode)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        if (!mIsPlaying)
        {
            return;
        }

        if (mTimeOver)
        {
            return;
        }
        keyBoard.SetTimeLabel();
        // TimeUp sets mTimeOver, so this check fires at most once per round.
        if (mTimeLimit <= keyBoard.GetMinutes())
        {
            TimeUp();
        }
    }

    private void TimeUp()
    {
        mIsPlaying = false;
        mTimeOver = true;
        StartCoroutine(ShowResult());
    }
}
