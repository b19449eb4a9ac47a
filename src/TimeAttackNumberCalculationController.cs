/*
 * Runs a timed mental-arithmetic drill: the board shows three targets, the player types their
 * total on a ten-key pad and submits it, and a stopwatch runs up to one minute. Awake builds the
 * board and keypad once. StartGame resets counters and shows a countdown before play.
 * OnNextButtonClicked checks the total, and NextQuestionCoroutine loads the next question. Update
 * drives the clock, and TimeUp leads to GameOver, which hands the counts to TimeAttackResult. The
 * mIsPlaying and mTimeOver flags gate input and the clock.
 */
using TeldaDor;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TimeAttackNumberCalculationController : MonoBehaviour
{
    public static event System.Action exitEvent;
    
    /// <summary>
    /// Zero before timing starts or after time-up, Play while time accrues, and Pause while a
    /// correct answer is being shown.
    /// </summary>
    private enum StopwatchState { Zero, Play, Pause }

    public UILabel gameOptionLabel;

    [SerializeField]
    public GameObject keyboardButtonPrefab;

    [SerializeField]
    public GameObject pushButtonAnimation;

    [SerializeField]
    public GameObject numberCalculationBoardPrefab;

    [SerializeField]
    public GameObject fenceObject;

    [SerializeField]
    public GameObject startfenceObject;

    public UIGrid keyboardGrid;

    public UILabel resultNumberLabel;

    public UISprite circleSprite;
    public UISprite crossSprite;
    public UISprite resultNumberAreaSprite;

    /// <summary>
    /// Digits typed so far. ResetButton replaces it, and OnButtonClick caps it at three characters.
    /// </summary>
    StringBuilder mStringBuilder;
    NumberCalculationBoard mNumberCalculationBoard;
    int mGameClearCount = 10;
    /// <summary>
    /// Expected total for the current question. SetTargets adds to it, so it must be zero before
    /// each SetTargets call.
    /// </summary>
    int mAnswer;

    public UILabel questionNumberLabel;

    [SerializeField]
    public GameObject countDownAnimation;

    [SerializeField]
    public GameObject _FinishAnimation;

    public TimeAttackResult timeArrackResult;

    List<TimeAttackScore> mTimeAttackScoreList;

    int mAnswerCount;
    int mMissCount;

    bool mSoftMode;
    /// <summary>
    /// Score level of the last question, fed back into GetQuestionScore to pick the next level.
    /// </summary>
    int mQuestionChase;

    public bool _FakeTest;

    public int _FakeCount;

    bool mIsPlaying;
    bool mTimeOver;

    public UILabel secondsLabel;

    /// <summary>
    /// Time banked before the latest pause, added to the running span measured from startTime.
    /// </summary>
    System.TimeSpan lastStopTimeSpan;
    System.DateTime startTime;
    float mTime;
    /// <summary>
    /// Whole-minute part of the last clock reading; Update compares it with mTimeLimit.
    /// </summary>
    float mMinutes;

    // Awake, not Start: the mode waits hidden, and StartGame reads the board as it first shows it.
    void Awake()
    {
        var ob = NGUITools.AddChild(gameObject, numberCalculationBoardPrefab, numberCalculationBoardPrefab.transform.position);
        mNumberCalculationBoard = ob.GetComponent<NumberCalculationBoard>();
        // Keys are created as 1 to 9 and then 0, so 0 comes last on the pad. Every key shares
        // OnButtonClick, which reads the digit from the key's label.
        for (int i = 1; i <= 10; i++)
        {
            var button = NGUITools.AddChild(keyboardGrid.gameObject, keyboardButtonPrefab);
            button.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            var btnComponent = button.GetComponent<UIButton>();
            EventDelegate.Add(btnComponent.onClick, OnButtonClick);
            var labelComponent = button.GetComponentInChildren<UILabel>();
            if (i == 10)
            {
                labelComponent.text = "0";
            }
            else
            {
                labelComponent.text = i.ToString();
            }
        }
        keyboardGrid.Reposition();
    }

    public void StartGame()
    {
        // Soft mode changes which question table and data list OutPutArrangeTarget uses and how
        // SetTargets scores target 81; every other option counts as hard.
        if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionSoftMode)
        {
            mSoftMode = true;
        }
        else
        {
            mSoftMode = false;
        }
        mGameClearCount = 10;
        if (_FakeTest)
        {
            mGameClearCount = _FakeCount;
        }
        SetTimeLabel("0:00:00");
        mMinutes = 0;
        // mAnswer must be zero here because SetTargets adds each target's score to it.
        mMissCount = mQuestionChase = mAnswerCount = mAnswer = 0;
        gameObject.SetActive(true);
        circleSprite.gameObject.SetActive(false);
        crossSprite.gameObject.SetActive(false);
        fenceObject.SetActive(false);
        startfenceObject.SetActive(true);
        timeArrackResult.Hide();
        mNumberCalculationBoard.HideAllChild();
        SetTargets();
        // ResetButton creates mStringBuilder, which OnButtonClick needs, so StartGame must run
        // before any key press.
        ResetButton();
        SetQuestionNumberLabel(mAnswerCount.ToString());
        SetGameOptionLabel(ArrangePracticeTempDataHolder.GameOption);
        mTimeAttackScoreList = new List<TimeAttackScore>();
        mTimeOver = mIsPlaying = false;
        // CreateEntry builds a player only when the game has none, so repeated starts reuse the
        // same entry.
        timeArrackResult.CreateEntry();

        // Input stays locked, with mIsPlaying false, until the coroutine finishes the countdown.
        StartCoroutine(StartGameCoroutine());
    }

    IEnumerator StartGameCoroutine()
    {
        state = StopwatchState.Zero;//ストップ(time="1:00.00")
        // Waits 0.4 s, then runs the countdown for 5 s, so play begins 5.4 s after StartGame.
        // startfenceObject stays active until then.
        yield return new WaitForSeconds(0.4f);
        GameObject countDownObject = NGUITools.AddChild(gameObject, countDownAnimation, countDownAnimation.transform.position);
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.start);
        yield return new WaitForSeconds(5.0f);
        ArrangePracticeDataManager.instance.PlayBGM(BGM.CoinGameChannel.ArrangeTimer);
        startfenceObject.SetActive(false);
        Destroy(countDownObject);
        mIsPlaying = true;
        mTimeOver = false;
        // The only place the stopwatch starts from zero: SetStartTime clears the banked time and
        // switches to Play.
        SetStartTime();
    }

    public void SetGameOptionLabel(ArrangePractice.GameOption gameOption)
    {
        gameOptionLabel.text = ArrangePracticeUtil.ToStringGameOpiton(gameOption);
    }

    void OnButtonClick()
    {
        // At most three digits are accepted and extra presses are ignored, so the largest
        // enterable answer is 999.
        if (3 <= mStringBuilder.Length)
        {
            return;
        }

        if (!mIsPlaying)
        {
            return;
        }

        // UIButton.current is the button whose onClick is firing, which is how all ten keys share
        // this handler.
        UIButton pushedButton = UIButton.current;
        UILabel labelComponent = pushedButton.GetComponentInChildren<UILabel>();
        NGUITools.AddChild(pushedButton.gameObject, pushButtonAnimation, labelComponent.transform.localPosition);

        mStringBuilder.Append(labelComponent.text);
        resultNumberLabel.text = mStringBuilder.ToString();

        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.number);
    }

    public void OnClickResetBtn()
    {
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Cancel);
        ResetButton();
    }

    public void ResetButton()
    {
        mStringBuilder = new StringBuilder();
        resultNumberLabel.text = string.Empty;
    }

    public void OnExitClicked()
    {
        mIsPlaying = false;
        mTimeOver = false;
        SetTimeLabel("0:00:00");
        ArrangePracticeDataManager.instance.StopBGM();
        timeArrackResult.ExitButtonClicked();
    }

    public void OnNextButtonClicked()
    {
        // An empty entry does nothing. Otherwise the entry is parsed as an int, which stays in
        // range at three digits or fewer.
        if (string.IsNullOrEmpty(resultNumberLabel.text))
        {
            return;
        }
        // fenceObject stays active through the 2 s feedback delay in NextQuestionCoroutine.
        fenceObject.SetActive(true);
        var text = int.Parse(resultNumberLabel.text);
        bool result = true;
        if (text == mAnswer)
        {
            // A right answer stops input, counts the answer and pauses the stopwatch, so feedback
            // and loading the next board are not timed. A wrong answer leaves input and the clock
            // running.
            mIsPlaying = false;
            mAnswerCount++;
            ChangeState();
            circleSprite.gameObject.SetActive(true);
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Cercle);
        }
        else
        {
            result = false;
            crossSprite.gameObject.SetActive(true);
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.IncorrectAnswer);
        }
        StartCoroutine(NextQuestionCoroutine(result));
    }

    StopwatchState state;

    void Update()
    {
        // The label also freezes during correct-answer feedback, because mIsPlaying is false then.
        if (!mIsPlaying)
        {
            return;
        }
        if (mTimeOver)
        {
            return;
        }
        SetTimeLabel();
        // mMinutes holds whole minutes, so this first passes when the running time reaches 1:00.
        if (mTimeLimit <= mMinutes)
        {
            TimeUp();
        }
    }

    /// <summary>
    /// Time limit in whole minutes.
    /// </summary>
    float mTimeLimit = 1f;

    void TimeUp()
    {
        mIsPlaying = false;
        mTimeOver = true;

        state = StopwatchState.Zero;
        // Forces the label to the limit, so the display shows one minute exactly rather than the
        // frame's overshoot.
        SetTimeLabel("1:00:00");

        StartCoroutine(GameOver());
    }

    public void SetStartTime()
    {
        startTime = System.DateTime.UtcNow;
        lastStopTimeSpan = new System.TimeSpan(0);
        state = StopwatchState.Play;
    }

    void ChangeState()
    {
        // Toggles the stopwatch. From Pause it restarts the live span at now; from Play it banks
        // the elapsed span into lastStopTimeSpan; in Zero it does nothing. For example, a right
        // answer after 12 s banks 12 s, and 5 s of play after resuming shows 17 s.
        if (state == StopwatchState.Pause)
        {
            startTime = System.DateTime.UtcNow;
            state = StopwatchState.Play;
        }
        else if (state == StopwatchState.Play)
        {
            var tempTimeSpan = System.DateTime.UtcNow - startTime;
            lastStopTimeSpan = tempTimeSpan + lastStopTimeSpan;
            state = StopwatchState.Pause;
        }
    }

    public void SetTimeLabel()
    {
        try
        {

            // In Pause only the banked total is shown; otherwise it is the live span since
            // startTime plus the banked time.
            var tempTimeSpan = System.DateTime.UtcNow - startTime;
            var ts = tempTimeSpan + lastStopTimeSpan;
            if (state == StopwatchState.Pause)
            {
                ts = lastStopTimeSpan;
            }
 
            // Milliseconds are cut to their first two digits, so 456 ms gives 45. The result is
            // formatted as minutes:seconds:digits, and a 0 is appended while the text is shorter
            // than seven characters.
            string msSource = ts.Milliseconds.ToString();
            if (msSource.Length >= 3)
            {
                msSource = msSource.Substring(0, 2);
            }
            string outPutFormat = "{0}:{1:D2}:{2}";
            string milliformat = string.Format(outPutFormat, ts.Minutes, ts.Seconds, msSource);

            if (milliformat.Length < 7)
            {
                milliformat += "0";
            }

            secondsLabel.text = milliformat;
            mMinutes = ts.Minutes;
        }
        catch (System.Exception e)
        {
            // Any error while updating the label is logged, and that frame keeps the old text.
            Log.e("" + e);
        }
    }
    
    public string GetTimetext()
    {
        return secondsLabel.text;
    }

    public void SetTimeLabel(string seconds)
    {
        secondsLabel.text = seconds;
    }

    void SetTargets()
    {
        int[] outPut_Targets = new int[3];
        outPut_Targets = new int[3];

        outPut_Targets = OutPutArrangeTarget();
        mNumberCalculationBoard.ShowTargetArea(outPut_Targets);
        foreach (int num in outPut_Targets)
        {
            // Target index 85 is looked up as 81. In hard mode, 81, and so also 85, then scores a
            // fixed 25 instead of the table value.
            int tempNum = num;
            if (tempNum == 85)
            {
                tempNum = 81;
            }

            var score = ArrangePracticeConstants.NUMBER_CALCULATION_SCORE_TABLE[tempNum];
            
            if (mSoftMode == false)
            {
                if (tempNum == 81)
                {
                    score = 25;
                }
            }
            Log.i("score:" + score);
            // Scores add up into mAnswer; targets scoring 20, 19 and 25 give an answer of 64.
            mAnswer += score;
        }
     
        Debug.Log("Answer:" + mAnswer);
    }

    /// <summary>
    /// アレンジで出題する問題を組み立てます
    /// ソフトマスターかハートマスターでの条件を比較しています。
    /// </summary>
    /// <returns>リストに対する配列番号</returns>
    int[] OutPutArrangeTarget()
    {
        int[] nums = new int[3];
        //スコアを絞るための段階があります
        int ScoreNum = 0;
        //今回のスコアを保存します
        while (true)
        {
            bool flug = false;
            // Draws a score level from the previous one until the level appears in the mode's
            // question table; the loop exits only on such a draw.
            ScoreNum = ArrangePracticeUtil.GetQuestionScore(mQuestionChase, 0);
            mQuestionChase = ScoreNum;
            var tempQuestionTable = ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_DOUBLEOUT;
            if (mSoftMode)
            {
                tempQuestionTable = ArrangePracticeConstants.QUESTION_TABLE_FATBULL_MASTEROUT;
            }
            foreach (int questionArray in tempQuestionTable)
            {
                if (questionArray == ScoreNum)
                {
                    flug = true;
                }
            }
            if (flug == true)
            {
                break;
            }
        }

        //モードによって処理を切り替えています
        TotalArrangeEntity arrangeData;
        TotalEntity[] totalEntity = new TotalEntity[3];
        int index = 0;
        if (mSoftMode)
        {
            // Picks one entry at random from the level's soft or hard list (integer Range excludes
            // the length) and turns its three target names into board indices.
            arrangeData = ArrangePracticeDataManager.instance.getArrangeData(ScoreNum);
            index = Random.Range(0, arrangeData.softModeList.Length);
            totalEntity = new TotalEntity[arrangeData.softModeList.Length];
            totalEntity = arrangeData.softModeList;

        }

        else
        {
            arrangeData = ArrangePracticeDataManager.instance.getHardArrangeData(ScoreNum);
            index = Random.Range(0, arrangeData.hardModeList.Length);
            totalEntity = new TotalEntity[arrangeData.hardModeList.Length];
            totalEntity = arrangeData.hardModeList;

        }
        string test = totalEntity[index].target_1;
        string test2 = totalEntity[index].target_2;
        string test3 = totalEntity[index].target_3;
        nums = new int[3];
        var target1 = ArrangePracticeDataManager.instance.GetTargetIndex(test);
        var target2 = ArrangePracticeDataManager.instance.GetTargetIndex(test2);
        var target3 = ArrangePracticeDataManager.instance.GetTargetIndex(test3);
        nums[0] = target1;
        nums[1] = target2;
        nums[2] = target3;

        return nums;

    }

    public void ShowQuestionNumberLabel()
    {
        questionNumberLabel.gameObject.SetActive(true);
    }

    public void HideQuestionNumberLabel()
    {
        questionNumberLabel.gameObject.SetActive(false);
    }

    public void SetQuestionNumberLabel(string text)
    {
        questionNumberLabel.text = string.Empty;
    }

    IEnumerator NextQuestionCoroutine(bool result)
    {
        // Music pauses for the 2 s feedback on both outcomes. If time ran out meanwhile, the
        // coroutine stops without resuming music or input and leaves the ending to GameOver.
        ArrangePracticeDataManager.instance.PauseBGM();
        SetQuestionNumberLabel(mAnswerCount.ToString());
        yield return new WaitForSeconds(2.0f);
        circleSprite.gameObject.SetActive(false);
        crossSprite.gameObject.SetActive(false);
        fenceObject.SetActive(false);
        if (mTimeOver)
        {
            mIsPlaying = false;
            yield break;
        }

        ResetButton();
        if (result)
        {
            // A right answer zeroes mAnswer, builds a new board, waits 2.4 s and resumes the
            // stopwatch. A wrong answer keeps the same question, counts a miss and lets the player
            // retry with a cleared entry.
            mAnswer = 0;
            mNumberCalculationBoard.HideAllChild();
            SetTargets();
            yield return new WaitForSeconds(2.4f);
            ChangeState();
        }
        else
        {
            mMissCount++;
        }
        mIsPlaying = true;
        ArrangePracticeDataManager.instance.UnPauseBGM();
    }

    IEnumerator GameOver()
    {
        // Waits 1 s, then plays the finish animation for 4 s before clearing the feedback and
        // entry and handing the counts to the result screen.
        yield return new WaitForSeconds(1.0f);
        GameObject finishObject = NGUITools.AddChild(gameObject, _FinishAnimation, _FinishAnimation.transform.position);
        GM.Sound.PlaySE(SE.Channel.GameEnd, true);
        yield return new WaitForSeconds(4.0f);
        Destroy(finishObject);
        circleSprite.gameObject.SetActive(false);
        crossSprite.gameObject.SetActive(false);
        fenceObject.SetActive(false);
        ResetButton();
        timeArrackResult.ShowResult(mAnswerCount, mMissCount, mSoftMode);
        SetTimeLabel("0:00:00");
    }


}
