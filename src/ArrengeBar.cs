/*
 * Shows a three-slot checkout hint bar for the remaining score. Init slides the bar to its out
 * position and picks one tab-separated table from six text assets according to the game's bull and
 * out rules. ReadArrange looks up the score's row for the number of darts already thrown, and
 * ArrengeBarSet fills the grid, slides the bar in or out and schedules an LED cue for the first
 * target. The pending cue coroutine is kept in ledAnimation, so each new hint or clear stops the
 * previous cue before it fires.
 */
using TeldaDor;
using System.Collections;
using DRAVOVIA.Game;
using DRAVOVIA.Game.ZeroOne;
using DRAVOVIA.Online.Game.ZeroOne;
using UnityEngine;

public class ArrengeBar : MonoBehaviour
{
    private int index;
    private ArrangeGrid mArrangeGrid;
    private string[] mArrangeInfo;
    private IEnumerator ledAnimation;

    public TextAsset OpenOut;
    public TextAsset DoubleOut;
    public TextAsset MasterOut;
    public TextAsset SepaBullOpenOut;
    public TextAsset SepaBullDoubleOut;
    public TextAsset SepaBullMasterOut;

    /// <summary>
    /// Local y that PlayFrameOutAnimation moves to and that Init sets directly; _FrameInPosition is
    /// the y the bar slides to when a hint is shown.
    /// </summary>
    public int _FrameOutPosition = 450;
    public int _FrameInPosition = 312;

    public void Init()
    {
        transform.localPosition = new Vector3(0f, _FrameOutPosition, 0f);
        mArrangeGrid = GetComponentInChildren<ArrangeGrid>();
        mArrangeGrid.ClearAllTest();
        // A CRLF line end yields an extra empty entry between the two characters, so row positions
        // count those empties, and ReadArrange skips them.
        char[] separator = { '\r', '\n' };
        mArrangeInfo = OpenOut.text.Split(separator);
        // Animal games keep the open-out table, and offline and online games read the same flags
        // from different controllers. Separate bull selects the table family, and within a family
        // double out wins over master out when both are set.
        if (!GM.GJ.OnlineGame && !GM.GJ.AnimalGame)
        {
            if (GM.GJ.GameCtl.GetComponent<ZeroOne_GameController>().SBULL)
            {
                mArrangeInfo = SepaBullOpenOut.text.Split(separator);
                if (GM.GJ.GameCtl.GetComponent<ZeroOne_GameController>().DOut)
                {
                    mArrangeInfo = SepaBullDoubleOut.text.Split(separator);
                }
                else if (GM.GJ.GameCtl.GetComponent<ZeroOne_GameController>().MOut)
                {
                    mArrangeInfo = SepaBullMasterOut.text.Split(separator);
                }
            }
            else if (GM.GJ.GameCtl.GetComponent<ZeroOne_GameController>().DOut)
            {
                mArrangeInfo = DoubleOut.text.Split(separator);
            }
            else if (GM.GJ.GameCtl.GetComponent<ZeroOne_GameController>().MOut)
            {
                mArrangeInfo = MasterOut.text.Split(separator);
            }
        }
        else if(!GM.GJ.AnimalGame)
        {
                if (GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().SBULL)
                {
                    mArrangeInfo = SepaBullOpenOut.text.Split(separator);
                    if (GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().DOut)
                    {
                        mArrangeInfo = SepaBullDoubleOut.text.Split(separator);
                    }
                    else if (GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().MOut)
                    {
                        mArrangeInfo = SepaBullMasterOut.text.Split(separator);
                    }
                }
                else if (GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().DOut)
                {
                    mArrangeInfo = DoubleOut.text.Split(separator);
                }
                else if (GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().MOut)
                {
                    mArrangeInfo = MasterOut.text.Split(separator);
                }
        }

        // Only drops the reference, because ArrengeBarSet and ClearAllTest stop a coroutine only
        // through this field.
        ledAnimation = null;
    }

    public void ReadArrange(string score, int threwDartsCount)
    {
        // The count of darts already thrown sets where the scan starts: 0, 183 or 366 entries into
        // the split lines. Any other count keeps the index from the previous call.
        switch (threwDartsCount)
        {
            case 0:
                index = 0;
                break;
            case 1:
                index = 183;
                break;
            case 2:
                index = 366;
                break;
        }

        for (int i = index; i < mArrangeInfo.Length; i++)
        {
            // Entries starting with '#' or a tab are skipped, and so are empty ones. A row is the
            // score followed by three tab-separated targets, and the first row whose score matches
            // wins. If no row matches, the bar is left as it was.
            if (!mArrangeInfo[i].StartsWith("#") && !mArrangeInfo[i].StartsWith("\t") && mArrangeInfo[i] != string.Empty)
            {
                string[] str = mArrangeInfo[i].Split('\t');
                if (str[0] == score)
                {
                    // The three columns are rotated so the first slot takes the column for the
                    // current dart. For a row 60, A, B, C, one dart thrown shows B, C, A and two
                    // darts show C, A, B.
                    switch (threwDartsCount)
                    {
                        case 0:
                            ArrengeBarSet(str[1], str[2], str[3]);
                            break;
                        case 1:
                            ArrengeBarSet(str[2], str[3], str[1]);
                            break;
                        case 2:
                            ArrengeBarSet(str[3], str[1], str[2]);
                            break;
                        default:
                            ClearAllTest();
                            break;
                    }
                    break;
                }
            }
        }
    }

    private void ArrengeBarSet(string one, string two, string three)
    {
        if (ledAnimation != null)
        {
            GM.PM.StopCoroutine(ledAnimation);
            ledAnimation = null;
        }
        string[] bar = { one, two, three };
        for (int i = 0; i < 3; i++) mArrangeGrid.SetArrangeText(bar[i], i);
        // Three single spaces mean there is no suggestion, so the bar slides out. Otherwise it
        // slides in and the LED cue for the first slot is scheduled.
        if (one.Equals(" ") && two.Equals(" ") && three.Equals(" "))
        {
            PlayFrameOutAnimation();
        }
        else
        {
            PlayFrameInAnimation();
            ledAnimation = SetLEDLight(one);
            GM.PM.StartCoroutine(ledAnimation);
        }
    }

    public void ClearAllTest()
    {
        if (ledAnimation != null)
        {
            GM.PM.StopCoroutine(ledAnimation);
            ledAnimation = null;
        }
        PlayFrameOutAnimation();
        mArrangeGrid.ClearAllTest();
    }

    public void PlayFrameInAnimation()
    {
        iTween.MoveTo(gameObject, iTween.Hash
            (
                  "y", _FrameInPosition,
                  "time", 0.1f,
                  "islocal", true,
                  "easetype", iTween.EaseType.linear
            ));
    }

    public void PlayFrameOutAnimation()
    {
        iTween.MoveTo(gameObject, iTween.Hash
            (
                  "y", _FrameOutPosition,
                  "time", 0.1f,
                  "islocal", true,
                  "easetype", iTween.EaseType.linear
            ));
    }

    private IEnumerator SetLEDLight(string target)
    {
        // Waits 0.5 s, then 2.5 s more when CurrentThrow is 1 and 1 s more otherwise, so 3 s or
        // 1.5 s in all. Bull targets are never lit.
        yield return new WaitForSeconds(0.5f);
        if (GM.GJ.CurrentThrow == 1)
        {
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        if (!target.Contains("BULL"))
        {
            GM.LEDController.LightUpArrangeTarget(target);
        }
    }
}
