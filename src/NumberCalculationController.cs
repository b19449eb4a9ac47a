/*
 * Runs a quiz in which three board targets are picked, their scores are summed into a hidden
 * answer, and the player types up to three digits on an on-screen keypad to match it. Awake builds
 * the board and the ten keypad buttons once. StartGame sets the mode, clears state and calls
 * SetTargets, which gets three target indices from OutPutArrangeTarget and adds their scores into
 * mAnswer. OnNextButtonClicked compares the typed digits with mAnswer and shows a circle or a
 * cross. NextQuestionCoroutine then, after two seconds, clears mAnswer and the input and draws the
 * next question.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NumberCalculationController : MonoBehaviour
{
    #region member

    /// <summary>
    /// Raised with no arguments by OnExitClicked; subscribers handle leaving the mode.
    /// </summary>
    public static event Action exitEvent;

    public UILabel gameOptionLabel;
    public GameObject keyboardButtonPrefab;
    public GameObject pushButtonAnimation;
    public GameObject numberCalculationBoardPrefab;
    public GameObject fenceObject;
    public UIGrid keyboardGrid;
    public UILabel resultNumberLabel;
    public UILabel answerNumberLabel;
    public UISprite circleSprite;
    public UISprite crossSprite;
    public UISprite resultNumberAreaSprite;

    /// <summary>
    /// Holds the digits typed so far; it is created only by ResetButton, so StartGame must have run
    /// before any keypad press reaches OnButtonClick.
    /// </summary>
    System.Text.StringBuilder mStringBuilder;
    NumberCalculationBoard mNumberCalculationBoard;
    /// <summary>
    /// Running sum of the three targets' scores; SetTargets adds onto it, so StartGame and
    /// NextQuestionCoroutine zero it before each new question.
    /// </summary>
    int mAnswer;

    bool mSoftMode;
    /// <summary>
    /// Last drawn question score, passed back into GetQuestionScore so that each draw is fed the
    /// previous one; StartGame resets it to 0.
    /// </summary>
    int mQuestionChase;

    #endregion

    // Awake, not Start: the mode waits hidden, and StartGame reads the board as it first shows it.
    private void Awake()
    {
        {
            GameObject board = NGUITools.AddChild(this.gameObject, numberCalculationBoardPrefab, numberCalculationBoardPrefab.transform.position);
            mNumberCalculationBoard = board.GetComponent<NumberCalculationBoard>();
        }

        // Creates ten buttons in grid order: i = 1..9 are labelled with their own number and the
        // tenth is labelled "0", so the keypad reads 1 to 9 then 0.
        for (int i = 1; i <= 10; i++)
        {
            GameObject button = NGUITools.AddChild(keyboardGrid.gameObject, keyboardButtonPrefab);
            button.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            UIButton btn = button.GetComponent<UIButton>();
            // Every button shares OnButtonClick, which tells them apart only through the label
            // text of UIButton.current.
            EventDelegate.Add(btn.onClick, OnButtonClick);
            UILabel label = button.GetComponentInChildren<UILabel>();
            if (i == 10)
            {
                label.text = "0";
            }
            else
            {
                label.text = i.ToString();
            }
        }

        keyboardGrid.Reposition();
    }

    private void OnButtonClick()
    {
        // Caps input at three digits; a further press is ignored with no animation or sound.
        if (mStringBuilder.Length >= 3)
        {
            return;
        }
        UIButton obj = UIButton.current;
        UILabel lab = obj.GetComponentInChildren<UILabel>();
        NGUITools.AddChild(obj.gameObject, pushButtonAnimation, lab.transform.localPosition);
        // Digits append in press order, e.g. pressing 1, 2, 0 gives "120".
        mStringBuilder.Append(lab.text);
        resultNumberLabel.text = mStringBuilder.ToString();
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.number);
    }

    public void StartGame()
    {
        // Only GameOptionSoftMode turns soft mode on; every other option is scored as hard mode.
        if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionSoftMode)
        {
            mSoftMode = true;
        }
        else
        {
            mSoftMode = false;
        }

        mQuestionChase = mAnswer = 0;
        gameObject.SetActive(true);
        circleSprite.gameObject.SetActive(false);
        crossSprite.gameObject.SetActive(false);
        fenceObject.SetActive(false);
        // UIのセット
        SetGameOptionLabel(ArrangePracticeTempDataHolder.GameOption);
        // The board is cleared before SetTargets so only the new question's targets are shown.
        mNumberCalculationBoard.HideAllChild();
        SetTargets();
        ResetButton();
        // The answer stays hidden; only a wrong answer in OnNextButtonClicked reveals it.
        answerNumberLabel.alpha = 0;
    }

    #region UI

    /// <summary>
    /// ゲームモードの表示
    /// </summary>
    /// <param name="gameOption"></param>
    public void SetGameOptionLabel(ArrangePractice.GameOption gameOption)
    {
        gameOptionLabel.text = ArrangePracticeUtil.ToStringGameOpiton(gameOption);
    }

    /// <summary>
    /// リセットボタン押下時.
    /// </summary>
    public void OnClickResetBtn()
    {
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Cancel);
        ResetButton();
    }

    public void ResetButton()
    {
        mStringBuilder = new System.Text.StringBuilder();
        resultNumberLabel.text = string.Empty;
    }

    #endregion

    #region Logic

    /// <summary>
    /// 対象決定
    /// </summary>
    void SetTargets()
    {
        answerNumberLabel.alpha = 0;
        //対象ID
        List<int> targetIndexList = new List<int>();
        for (int i = 0; i < 82; i++)
        {
            targetIndexList.Add(i);
        }
        // 出力ターゲット
        int[] outputTargetValue = new int[3];
        //出力ターゲット呼び出しメソッドに配列を連れて行く
        outputTargetValue = OutPutArrangeTarget();
        // The board shows the three chosen target indices before they are scored.
        mNumberCalculationBoard.ShowTargetArea(outputTargetValue);

        foreach (int outputValue in outputTargetValue)
        {
            int target = outputValue;
            // Index 85 is scored from table entry 81.
            if (target == 85)
            {
                target = 81;
            }
            int score = ArrangePracticeConstants.NUMBER_CALCULATION_SCORE_TABLE[target];
            // In hard mode entry 81 counts 25 whatever the table holds, e.g. targets {a, b, 85}
            // give mAnswer = table[a] + table[b] + 25.
            if (!mSoftMode && target == 81)
            {
                score = 25;
            }
            mAnswer += score;
        }
        // The label text is set now but stays at alpha 0 until a wrong answer.
        answerNumberLabel.text = mAnswer.ToString();
        Debug.Log("Answer:" + mAnswer);
    }

    /// <summary>
    /// 配列データの出力
    /// </summary>
    /// <returns>選ばれた3つの対象の番号</returns>
    int[] OutPutArrangeTarget()
    {
        int[] outputArrayNumber = new int[3];

        //配列を呼び出すコード
        int questionScore = 0;
        // Repeats draws until the drawn score appears in the current mode's question table; every
        // draw, accepted or not, is stored in mQuestionChase and fed into the next one.
        while (true)
        {
            bool canTargetSearch = false;
            questionScore = ArrangePracticeUtil.GetQuestionScore(mQuestionChase, 0);
            mQuestionChase = questionScore;
            int[] scoreTable = ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_DOUBLEOUT;
            if (mSoftMode)
            {
                scoreTable = ArrangePracticeConstants.QUESTION_TABLE_FATBULL_MASTEROUT;
            }
            foreach (int score in scoreTable)
            {
                if (score == questionScore)
                {
                    canTargetSearch = true;
                }
            }
            if (canTargetSearch)
            {
                break;
            }
        }

        TotalArrangeEntity entities;
        TotalEntity[] totalList = new TotalEntity[3];
        int hitIndex = 0;
        // Picks one random row for the accepted score from the soft or the hard list; the integer
        // Random.Range excludes its upper bound, so hitIndex is in 0..Length-1.
        if (mSoftMode)
        {
            entities = ArrangePracticeDataManager.instance.getArrangeData(questionScore);
            hitIndex = UnityEngine.Random.Range(0, entities.softModeList.Length);
            totalList = new TotalEntity[entities.softModeList.Length];
            totalList = entities.softModeList;
        }
        else
        {
            entities = ArrangePracticeDataManager.instance.getHardArrangeData(questionScore);
            hitIndex = UnityEngine.Random.Range(0, entities.hardModeList.Length);
            totalList = new TotalEntity[entities.hardModeList.Length];
            totalList = entities.hardModeList;
        }

        string item01 = totalList[hitIndex].target_1;
        string item02 = totalList[hitIndex].target_2;
        string item03 = totalList[hitIndex].target_3;
        outputArrayNumber = new int[3];
        // The row's three target names become board indices in target_1, target_2, target_3 order.
        int arrangeItem01 = ArrangePracticeDataManager.instance.GetTargetIndex(item01);
        int arrangeItem02 = ArrangePracticeDataManager.instance.GetTargetIndex(item02);
        int arrangeItem03 = ArrangePracticeDataManager.instance.GetTargetIndex(item03);

        outputArrayNumber[0] = arrangeItem01;
        outputArrayNumber[1] = arrangeItem02;
        outputArrayNumber[2] = arrangeItem03;


        for (int i = 0; i < totalList.Length; i++)
        {
            string target_1 = totalList[i].target_1;
            string target_2 = totalList[i].target_2;
            string target_3 = totalList[i].target_3;

        }
        return outputArrayNumber;
    }

    #endregion

    #region EventListener


    /// <summary>
    /// 戻るボタン押下時.
    /// </summary>
    public void OnExitClicked()
    {
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Exit);
        exitEvent();
    }

    public void OnNextButtonClicked()
    {
        // An empty input is ignored, so Next does nothing until at least one digit is typed.
        if (string.IsNullOrEmpty(resultNumberLabel.text))
        {
            return;
        }
        //プレイヤーが入力した数字が答えと合っているか
        fenceObject.SetActive(true);
        // The text holds at most three digits, so it fits an int; a typed "007" parses to 7.
        int playerAnswer = int.Parse(resultNumberLabel.text);
        bool judgment = true;
        if (playerAnswer == mAnswer)
        {
            circleSprite.gameObject.SetActive(true);
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Cercle);
        }
        else
        {
            judgment = false;
            crossSprite.gameObject.SetActive(true);
            // A wrong answer reveals mAnswer; the next SetTargets call hides it again.
            answerNumberLabel.alpha = 1.0f;
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.IncorrectAnswer);
        }

        StartCoroutine(NextQuestionCoroutine(judgment));
    }

    IEnumerator NextQuestionCoroutine(bool result)
    {
        // Keeps the circle or cross on screen for two seconds before the next question.
        yield return new WaitForSeconds(2);

        circleSprite.gameObject.SetActive(false);
        crossSprite.gameObject.SetActive(false);
        fenceObject.SetActive(false);

        // Must be zeroed here because SetTargets adds the new scores onto mAnswer.
        mAnswer = 0;
        mNumberCalculationBoard.HideAllChild();

        SetTargets();
        ResetButton();
    }
    #endregion
}
