/*
 * Highlights dartboard target segments for a rotation game. Init stores the mode flags and builds
 * boardList, twenty groups of segments in clockwise board order from 20: each group holds all four
 * segments of one number in normal mode, only its double in double mode and only its triple in
 * master mode. ShowTarget turns a number string into its group through ConvertAreaName and draws
 * it; TargetHit and MissHit draw the hit segment in green or the miss colour and then redraw the
 * current targets. Init must run first, because ConvertAreaName indexes boardList.
 */
using DRAVOVIA;
using DRAVOVIA.Game.UI;
using TeldaDor;
using static TeldaDor.GameJudge;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotationBoard : MonoBehaviour
{
    public OnlineBoard _Board;
    /// <summary>
    /// Index i is the i-th number clockwise from the top: 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3,
    /// 19, 7, 16, 8, 11, 14, 9, 12, 5.
    /// </summary>
    private List<List<DartsAreaNames>> boardList;
    /// <summary>
    /// Segments of the current target, redrawn after every hit or miss so they stay on screen.
    /// </summary>
    private List<DartsAreaNames> targetlist;
    public Color _DefaultColor;
    public Color _MissColor;
    /// <summary>
    /// Double mode is checked first in InitList, so it wins when both flags are set.
    /// </summary>
    private bool mDoubleMode = false;
    private bool mMasterMode = false;
    void Start()
    {
    }

    public void Init(bool doublemode, bool mastermode)
    {
        mDoubleMode = doublemode;
        mMasterMode = mastermode;
        _Board.HideAllChild();
        InitList();
        // The first target is number 1, which is boardList[1].
        targetlist = ConvertAreaName("1");
    }

    public void InitList()
    {
        List<DartsAreaNames> animationBaseList = CreateAnimationBaseList();
        boardList = new List<List<DartsAreaNames>>();
        List<DartsAreaNames> removeList = new List<DartsAreaNames>();
        int index = 0;
        // Filtering is by enum name: in double mode only names containing Double survive, so the
        // 80 entries shrink to 20 and each group gets exactly one segment.
        if (mDoubleMode)
        {
            foreach (DartsAreaNames item in animationBaseList)
            {
                if (!item.ToString().Contains("Double"))
                {
                    removeList.Add(item);
                }
                index++;
            }
            // Removal happens after the loop because removing from a List while a foreach walks it
            // throws InvalidOperationException.
            for (int i = 0; i < removeList.Count; i++)
            {
                animationBaseList.Remove(removeList[i]);
            }
            boardList = CreateTargetLists(animationBaseList, 1);
        }
        else
        {
            // Master mode keeps only the Triple names the same way; with neither flag the whole
            // 80-entry list is cut into groups of four, two singles, the double and the triple of
            // one number.
            if (mMasterMode)
            {
                foreach (DartsAreaNames item in animationBaseList)
                {
                    if (!item.ToString().Contains("Triple"))
                    {
                        removeList.Add(item);
                    }
                    index++;
                }
                for (int i = 0; i < removeList.Count; i++)
                {
                    animationBaseList.Remove(removeList[i]);
                }
                boardList = CreateTargetLists(animationBaseList, 1);
            }
            else
                boardList = CreateTargetLists(animationBaseList, 4);
        }
    }

    //創建一個按照board排列顺序的AreaName List
    private List<DartsAreaNames> CreateAnimationBaseList()
    {
        // Order matters twice over: CreateTargetLists cuts consecutive runs, so each number's
        // entries must sit together, and the run order sets the boardList indexes that
        // ConvertAreaName uses.
        List<DartsAreaNames> areaNameList = new List<DartsAreaNames>();
        areaNameList.Add(DartsAreaNames.SingleTwenty_1);
        areaNameList.Add(DartsAreaNames.SingleTwenty_2);
        areaNameList.Add(DartsAreaNames.DoubleTwenty);
        areaNameList.Add(DartsAreaNames.TripleTwenty);
        areaNameList.Add(DartsAreaNames.SingleOne_1);
        areaNameList.Add(DartsAreaNames.SingleOne_2);
        areaNameList.Add(DartsAreaNames.DoubleOne);
        areaNameList.Add(DartsAreaNames.TripleOne);
        areaNameList.Add(DartsAreaNames.SingleEighteen_1);
        areaNameList.Add(DartsAreaNames.SingleEighteen_2);
        areaNameList.Add(DartsAreaNames.DoubleEighteen);
        areaNameList.Add(DartsAreaNames.TripleEighteen);
        areaNameList.Add(DartsAreaNames.SingleFour_1);
        areaNameList.Add(DartsAreaNames.SingleFour_2);
        areaNameList.Add(DartsAreaNames.DoubleFour);
        areaNameList.Add(DartsAreaNames.TripleFour);
        areaNameList.Add(DartsAreaNames.SingleThirteen_1);
        areaNameList.Add(DartsAreaNames.SingleThirteen_2);
        areaNameList.Add(DartsAreaNames.DoubleThirteen);
        areaNameList.Add(DartsAreaNames.TripleThirteen);
        areaNameList.Add(DartsAreaNames.SingleSix_1);
        areaNameList.Add(DartsAreaNames.SingleSix_2);
        areaNameList.Add(DartsAreaNames.DoubleSix);
        areaNameList.Add(DartsAreaNames.TripleSix);
        areaNameList.Add(DartsAreaNames.SingleTen_1);
        areaNameList.Add(DartsAreaNames.SingleTen_2);
        areaNameList.Add(DartsAreaNames.DoubleTen);
        areaNameList.Add(DartsAreaNames.TripleTen);
        areaNameList.Add(DartsAreaNames.SingleFifteen_1);
        areaNameList.Add(DartsAreaNames.SingleFifteen_2);
        areaNameList.Add(DartsAreaNames.DoubleFifteen);
        areaNameList.Add(DartsAreaNames.TripleFifteen);
        areaNameList.Add(DartsAreaNames.SingleTwo_1);
        areaNameList.Add(DartsAreaNames.SingleTwo_2);
        areaNameList.Add(DartsAreaNames.DoubleTwo);
        areaNameList.Add(DartsAreaNames.TripleTwo);
        areaNameList.Add(DartsAreaNames.SingleSeventeen_1);
        areaNameList.Add(DartsAreaNames.SingleSeventeen_2);
        areaNameList.Add(DartsAreaNames.DoubleSeventeen);
        areaNameList.Add(DartsAreaNames.TripleSeventeen);
        areaNameList.Add(DartsAreaNames.SingleThree_1);
        areaNameList.Add(DartsAreaNames.SingleThree_2);
        areaNameList.Add(DartsAreaNames.DoubleThree);
        areaNameList.Add(DartsAreaNames.TripleThree);
        areaNameList.Add(DartsAreaNames.SingleNineteen_1);
        areaNameList.Add(DartsAreaNames.SingleNineteen_2);
        areaNameList.Add(DartsAreaNames.DoubleNineteen);
        areaNameList.Add(DartsAreaNames.TripleNineteen);
        areaNameList.Add(DartsAreaNames.SingleSeven_1);
        areaNameList.Add(DartsAreaNames.SingleSeven_2);
        areaNameList.Add(DartsAreaNames.DoubleSeven);
        areaNameList.Add(DartsAreaNames.TripleSeven);
        areaNameList.Add(DartsAreaNames.SingleSixteen_1);
        areaNameList.Add(DartsAreaNames.SingleSixteen_2);
        areaNameList.Add(DartsAreaNames.DoubleSixteen);
        areaNameList.Add(DartsAreaNames.TripleSixteen);
        areaNameList.Add(DartsAreaNames.SingleEight_1);
        areaNameList.Add(DartsAreaNames.SingleEight_2);
        areaNameList.Add(DartsAreaNames.DoubleEight);
        areaNameList.Add(DartsAreaNames.TripleEight);
        areaNameList.Add(DartsAreaNames.SingleEleven_1);
        areaNameList.Add(DartsAreaNames.SingleEleven_2);
        areaNameList.Add(DartsAreaNames.DoubleEleven);
        areaNameList.Add(DartsAreaNames.TripleEleven);
        areaNameList.Add(DartsAreaNames.SingleFourteen_1);
        areaNameList.Add(DartsAreaNames.SingleFourteen_2);
        areaNameList.Add(DartsAreaNames.DoubleFourteen);
        areaNameList.Add(DartsAreaNames.TripleFourteen);
        areaNameList.Add(DartsAreaNames.SingleNine_1);
        areaNameList.Add(DartsAreaNames.SingleNine_2);
        areaNameList.Add(DartsAreaNames.DoubleNine);
        areaNameList.Add(DartsAreaNames.TripleNine);
        areaNameList.Add(DartsAreaNames.SingleTwelve_1);
        areaNameList.Add(DartsAreaNames.SingleTwelve_2);
        areaNameList.Add(DartsAreaNames.DoubleTwelve);
        areaNameList.Add(DartsAreaNames.TripleTwelve);
        areaNameList.Add(DartsAreaNames.SingleFive_1);
        areaNameList.Add(DartsAreaNames.SingleFive_2);
        areaNameList.Add(DartsAreaNames.DoubleFive);
        areaNameList.Add(DartsAreaNames.TripleFive);
        return areaNameList;
    }

    //根據數字區域與類型創建AreaLists
    private List<List<DartsAreaNames>> CreateTargetLists(List<DartsAreaNames> list, int areacount)
    {
        // Consumes the passed list from the front; it must hold at least 20 × areacount entries or
        // the indexing throws, and after the calls in InitList it is left empty. Example with
        // areacount 4: group 0 takes the four entries for 20, group 1 the next four for 1.
        List<List<DartsAreaNames>> areaLists = new List<List<DartsAreaNames>>();
        int count = 20;
        for (int i = 0; i < count; i++)
        {
            List<DartsAreaNames> areaList = new List<DartsAreaNames>();
            for (int j = 0; j < areacount; j++)
            {
                areaList.Add(list[j]);
            }
            for (int j = 0; j < areacount; j++)
            {
                // RemoveAt(0) shifts the rest down, so on the next pass list[0] is the start of
                // the next number's run.
                list.RemoveAt(0);
            }
            areaLists.Add(areaList);
        }
        return areaLists;
    }

    /// <summary>
    /// Coroutine that clears the board, waits one second and then reveals the given segments one
    /// every 0.1 s; a four-segment group finishes about 1.4 s after start.
    /// </summary>
    private IEnumerator BoardAnimation(List<DartsAreaNames> boardAreaNameList)
    {
        _Board.HideAllChildSprite(_DefaultColor);
        yield return new WaitForSeconds(1f);
        foreach (var item in boardAreaNameList)
        {
            yield return new WaitForSeconds(0.1f);
            _Board.ShowTragetArea(item);
        }
    }

    /// <summary>
    /// A string ConvertAreaName does not know yields an empty list, leaving the board blank and the
    /// target list empty.
    /// </summary>
    public void ShowTarget(string areaName)
    {
        _Board.HideAllChildSprite(_DefaultColor);
        // For a number this is the boardList entry itself, not a copy, so changing targetlist
        // would also change that group.
        targetlist = ConvertAreaName(areaName);
        foreach (DartsAreaNames item in targetlist)
        {
            _Board.ShowTragetArea(item);
        }
    }

    public void TargetHit(string key)
    {
        // Only singles of numbers are dropped by the check below: SingleTwenty_1 returns early,
        // while DoubleTwenty, TripleTwenty and Single_Bull pass because of the Bull test.
        DartsAreaNames value = GM.GJ.GetAreaName(key);
        //Miss掉的數字也會回傳hit，這邊需要進行過濾
        if (!value.ToString().Contains("Bull") && value.ToString().Contains("Single"))
            return;
        // The board is cleared before drawing the hit, so only the hit segment and the target
        // group remain visible.
        _Board.HideAllChildSprite(_DefaultColor);
        _Board.ShowTragetArea(value);
        _Board.ChangeColorSprite(Color.green);
        foreach (DartsAreaNames item in targetlist)
        {
            _Board.ShowTragetArea(item);
        }
    }

    public void MissHit(string key)
    {
        // Unlike TargetHit there is no filter, so any segment, single or not, is drawn in the miss
        // colour.
        DartsAreaNames value = GM.GJ.GetAreaName(key);
        _Board.HideAllChildSprite(_DefaultColor);
        _Board.ShowTragetArea(value);
        _Board.ChangeColorSprite(_MissColor);
        foreach (DartsAreaNames item in targetlist)
        {
            _Board.ShowTragetArea(item);
        }
    }

    /// <summary>
    /// Maps a number to its clockwise position; for example "19" gives boardList[11] because 19 is
    /// twelfth from 20. Matching is exact, so "bull" in lower case or " 5" falls through and
    /// returns the empty list.
    /// </summary>
    private List<DartsAreaNames> ConvertAreaName(string areaName)
    {
        List<DartsAreaNames> aList = new List<DartsAreaNames>();
        switch (areaName)
        {
            case "20":
                aList = boardList[0];
                break;
            case "19":
                aList = boardList[11];
                break;
            case "18":
                aList = boardList[2];
                break;
            case "17":
                aList = boardList[9];
                break;
            case "16":
                aList = boardList[13];
                break;
            case "15":
                aList = boardList[7];
                break;
            case "14":
                aList = boardList[16];
                break;
            case "13":
                aList = boardList[4];
                break;
            case "12":
                aList = boardList[18];
                break;
            case "11":
                aList = boardList[15];
                break;
            case "10":
                aList = boardList[6];
                break;
            case "9":
                aList = boardList[17];
                break;
            case "8":
                aList = boardList[14];
                break;
            case "7":
                aList = boardList[12];
                break;
            case "6":
                aList = boardList[5];
                break;
            case "5":
                aList = boardList[19];
                break;
            case "4":
                aList = boardList[3];
                break;
            case "3":
                aList = boardList[10];
                break;
            case "2":
                aList = boardList[8];
                break;
            case "1":
                aList = boardList[1];
                break;
            // Bull segments are not in boardList, so this list is built fresh with both bull areas
            // whatever the mode.
            case "BULL":
                aList.Add(DartsAreaNames.Single_Bull);
                aList.Add(DartsAreaNames.Double_Bull);
                break;
        }
        return aList;
    }
}
