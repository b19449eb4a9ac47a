/*
 * Shows the result of one practice round and compares the player's areas against sample ways to
 * reach the question score. Show loads the soft or hard sample text and fills three circles with
 * the thrown areas. It then picks colours and an animation from the round's judge and from whether
 * the throw matches a sample, and lists the other samples. ReadArrange collects the samples for
 * the current score, so it must run after the text loads and before CheckArrangeList and
 * ShowOtherArrange read them. The next and back buttons hand off through events.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TeldaDor;

public class EndlessAdvancedResult : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel questionscoreLabel;
    public UIGrid scoreResultGrid;
    public UIGrid otherArrangeGrid;
    public GameObject otherArrangeItemPrefab;
    public GameObject circleResultPrefab;
    public GameObject niceArrangeAnimation;
    public GameObject usuallyAnimation;
    public GameObject badArrangeAnimation;
    public GameObject resultAnimationParent;
    public GameObject nextDartsAnimation;
    public GameObject nextDartsAnimationPosition;

    public Color _MisstakeColor;
    public Color _SuccessColor;
    public Color _NiceArrangeColor;

    public Color _MisstakeCicleColor;
    public Color _SuccessCicleColor;
    public Color _NiceArrangeCicleColor;

    public Color _MisstakeNullCicleColor;
    public Color _SuccessNullCicleColor;

    public Color _MisstakeTopCicleColor;
    public Color _SuccessTopCicleColor;
    public Color _NiceArrangeTopCicleColor;

    public Color _MisstakeTopNullLCicleColor;
    public Color _SuccessTopNullCicleColor;


    public UITexture _Bg;

    /// <summary>
    /// Holds the lines of the current sample text, set at the start of Show.
    /// </summary>
    string[] mArrangeInfo;

    public TextAsset ArrangeList;
    public TextAsset ArrangeList_Hard;

    /// <summary>
    /// Samples for the current question score, each a list of three area names in which "0" marks
    /// an unused dart.
    /// </summary>
    List<List<string>> mSampleArrangeList = new List<List<string>>();

    /// <summary>
    /// The controller's handler ignores the score and starts a new round.
    /// </summary>
    public event Action<int> NextButtonClickedEvent;
    public static event Action exitEvent;

    void Start()
    {

    }
    public void OpenResult()
    {
        gameObject.GetComponent<UIPanel>().alpha = 1;
    }
    public IEnumerator Show(List<string> scoreNameList,int gameJudge)
    {
        char[] border = new char[] { '\r', '\n' };
        // Splitting on CR and LF separately turns each CRLF into an empty entry, which ReadArrange
        // skips.
        if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionSoftMode)
        {
            mArrangeInfo = ArrangeList.text.Split(border);
        }
        else
        {
            mArrangeInfo = ArrangeList_Hard.text.Split(border);
        }
        // This wait delays everything shown, including the labels, by one second after the round
        // ends.
        yield return new WaitForSeconds(1f);
        questionscoreLabel.text = ArrangePracticeTempDataHolder.QuestionScore.ToString();
        gameObject.SetActive(true);
        // Judge 2 leaves the panel at alpha 0. The controller's CloseMisstip makes it visible
        // after the miss tip closes.
        if (gameJudge != 2)
        {
            OpenResult();
        }
        // The three circles are created on first use and reused in later rounds.
        if (scoreResultGrid.GetChildList().Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                NGUITools.AddChild(scoreResultGrid.gameObject, circleResultPrefab);
            }
        }
        scoreResultGrid.Reposition();
        List<Transform> scoreResultList = scoreResultGrid.GetChildList();
        for (int j = 0; j < 3; j++)
        {
            Transform child = scoreResultList[j];
            UILabel label = child.GetComponentInChildren<UILabel>();
            label.text = String.Empty;
        }
        for (int k = 0; k < scoreNameList.Count; k++)
        {
            Transform child = scoreResultList[k];
            UILabel label = child.GetComponentInChildren<UILabel>();
            string areaName = scoreNameList[k];
            label.text = areaName;
        }
        // Appends a single "0" to the caller's list. ["S20","D10"] becomes ["S20","D10","0"],
        // while ["D20"] becomes ["D20","0"].
        if (scoreNameList.Count <= 2)
        {
            scoreNameList.Add("0");
        }
        foreach (Transform t in resultAnimationParent.transform)
        {
            Destroy(t.gameObject);
        }
        _Bg.color = _SuccessColor;
        foreach (Transform child in scoreResultList)
        {
            // The circles start in a fixed blue, and the judged colours below replace it.
            child.GetComponent<UISprite>().color = new Color(0f / 255f, 180f / 255f, 221f / 255f);
        }
        if (nextDartsAnimationPosition.transform.childCount == 0)
        {
            NGUITools.AddChild(nextDartsAnimationPosition, nextDartsAnimation);
        }
        ReadArrange(ArrangePracticeTempDataHolder.QuestionScore.ToString());
        bool arrangeJudge = CheckArrangeList(scoreNameList);
        Color selectColor = new Color(0, 0, 0);
        Color selectNullColor = new Color(0, 0, 0);
        Color selectTopColor = new Color(0, 0, 0);
        Color selectTopNullColor = new Color(0, 0, 0);
        // Judge 0 with a sample match takes the nice colours, judge 0 without a match takes the
        // success colours, and judges 1 and 2 take the mistake colours.
        if (gameJudge == 0)
        {

            if (arrangeJudge)
            {
                rankLabel.text = ArrangePracticeConstants.NICE_ARRANGE;
                _Bg.color = _NiceArrangeColor;
                GameObject animationObj = NGUITools.AddChild(resultAnimationParent, niceArrangeAnimation);
                animationObj.transform.localScale = new Vector3(1.3f, 1.3f);
                selectColor = _NiceArrangeCicleColor;
                selectNullColor = _SuccessNullCicleColor;
                selectTopColor = _NiceArrangeTopCicleColor;
                selectTopNullColor = _SuccessTopNullCicleColor;
            }
            else
            {
                rankLabel.text = ArrangePracticeConstants.SUCCESS;
                _Bg.color = _SuccessColor;
                GameObject animationObj = NGUITools.AddChild(resultAnimationParent, niceArrangeAnimation);
                animationObj.transform.localScale = new Vector3(1.3f, 1.3f);
                selectColor = _SuccessCicleColor;
                selectNullColor = _SuccessNullCicleColor;
                selectTopColor = _SuccessTopCicleColor;
                selectTopNullColor = _SuccessTopNullCicleColor;
            }
        }
        else
        {
            rankLabel.text = ArrangePracticeConstants.BAD_ARRANGE;
            NGUITools.AddChild(resultAnimationParent, badArrangeAnimation);
            _Bg.color = _MisstakeColor;
            selectColor = _MisstakeCicleColor;
            selectNullColor = _MisstakeNullCicleColor;
            selectTopColor = _MisstakeTopCicleColor;
            selectTopNullColor = _MisstakeTopNullLCicleColor;
        }

        // An empty label marks a dart that was not thrown, and that circle takes the top-null
        // colour.
        foreach (Transform child in scoreResultList)
        {
            if (child.GetComponentInChildren<UILabel>().text.Equals(String.Empty))
            {
                child.GetComponent<UISprite>().color = selectTopNullColor;
            }
            else
            {
                child.GetComponent<UISprite>().color = selectTopColor;
            }
        }
        ShowOtherArrange(selectColor, selectNullColor,scoreNameList);
        // The short wait lets the Destroy calls in ShowOtherArrange take effect before the grid
        // lays out, so removed items are not placed.
        yield return new WaitForSeconds(0.1f);
        otherArrangeGrid.Reposition();

    }
    public void ReadArrange(string score)
    {
        mSampleArrangeList = new List<List<string>>();
        for (int i = 0; i < mArrangeInfo.Length; i++)
        {
            List<string> arrangeList = new List<string>();
            // Lines starting with "#", lines starting with a tab and empty entries are skipped.
            if (mArrangeInfo[i].StartsWith("#") || mArrangeInfo[i].StartsWith("\t") || mArrangeInfo[i] == String.Empty)
            {
                continue;
            }
            // Rows are tab-separated: the score text, then three area names. For score "40", a
            // line "40\tD20\t0\t0" adds ["D20","0","0"]. A matching line with fewer than four
            // fields throws.
            string[] arr = mArrangeInfo[i].Split("\t"[0]);
            if (arr[0] == score)
            {
                for (int j = 1; j < 4; j++)
                {
                    arrangeList.Add(arr[j]);
                }
                mSampleArrangeList.Add(arrangeList);
            }
        }

        for (int i = 0; i < mSampleArrangeList.Count; i++)
        {
            List<string> arrangeList = mSampleArrangeList[i];
            foreach (string A in arrangeList)
            {
                Log.i("arrange:" + A);
            }
        }
    }
    /// <summary>
    /// Compares each sample position by position and stops a sample at its first "0". Player
    /// ["D20","0"] matches sample ["D20","0","0"]: position 0 agrees, and position 1 is "0", which
    /// ends the check. The first full match ends the search. Otherwise the last sample's result is
    /// returned, and with no samples the loop never runs and true comes back.
    /// </summary>
    bool CheckArrangeList(List<string> scoreNameList)
    {
        bool isSameArrange = true;
        for (int i = 0; i < mSampleArrangeList.Count; i++)
        {
            List<string> targetList = mSampleArrangeList[i];
            isSameArrange = true;
            if (isSameArrange)
            {
                for (int j = 0; j < targetList.Count; j++)
                {
                    if (targetList[j].Equals("0"))
                    {
                        break;
                    }
                    if (!targetList[j].Equals(scoreNameList[j]))
                    {
                        isSameArrange = false;
                        Log.i("out: " + targetList[j] + " ," + scoreNameList[j]);
                        break;
                    }
                    else
                    {
                        Log.i("target:" + targetList[j]);
                    }
                }
            }
            if (isSameArrange)
            {
                Log.i("Nice Arrange");
                foreach (string A in targetList)
                {
                    Log.i("target:" + A);
                }
                break;
            }
        }
        return isSameArrange;
    }
    /// <summary>
    /// Skips any sample that equals the player's areas at every sample position. Each sample shown
    /// adds three circles. "0" entries get the empty colour and no label, and the rest are labelled
    /// with their area.
    /// </summary>
    void ShowOtherArrange(Color selectColor,Color selectNullColor,List<string> scoreNameList)
    {
        foreach (Transform child in otherArrangeGrid.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < mSampleArrangeList.Count; i++)
        {
            List<string> targetList = mSampleArrangeList[i];
            List<GameObject> arrangeJudgeObjectList = new List<GameObject>();
            bool isDisplay = false;
            for(int k = 0;k<targetList.Count;k++)
            {
                // A thrown list shorter than the sample counts as a difference.
                if (k >= scoreNameList.Count || !targetList[k].Equals(scoreNameList[k]))
                {
                    isDisplay = true;
                }
            }
            if (isDisplay)
            {
                int j = 0;
                foreach (string A in targetList)
                {
                    GameObject arrangeResultItemInstance = NGUITools.AddChild(otherArrangeGrid.gameObject, circleResultPrefab);
                    arrangeJudgeObjectList.Add(arrangeResultItemInstance);
                    if (A.Equals("0"))
                    {
                        arrangeJudgeObjectList[j].GetComponent<UISprite>().color = selectNullColor;
                    }
                    else
                    {
                        arrangeJudgeObjectList[j].GetComponentInChildren<UILabel>().text = A;
                        arrangeJudgeObjectList[j].GetComponent<UISprite>().color = selectColor;
                    }
                    j++;

                }
            }
        }
    }


    public void Hide()
    {
        gameObject.SetActive(false);
        // Alpha is reset so the next Show decides again whether the panel appears; the search
        // includes hidden objects, as the object was just hidden.
        gameObject.GetComponentInChildren<UIPanel>(true).alpha = 0f;
    }
    /// <summary>
    /// Sends the question score to NextButtonClickedEvent.
    /// </summary>
    public void NextButtonClicked()
    {
        NextButtonClickedEvent(ArrangePracticeTempDataHolder.QuestionScore);
    }

    public void onBackButtonClicked()
    {
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Exit);
        exitEvent();
    }
}
