/*
 * Displays one tic-tac-toe block: its target number sprite, a circle or cross once the block is
 * owned, and otherwise each player's mark sprites. Init resets it for a new number, and HitTarget
 * redraws it from a TicTacToeBlockData, choosing the four-mark or eight-mark sprite sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class TicTacToeBlock : MonoBehaviour
{
    public UISprite _TargetNumber;
    public UIGrid _Player1MarkGrid;
    public UIGrid _Player1_EightMarkGrid;
    public UISprite[] _Player2MarkArray;
    public UISprite[] _Player2_EightMarkArray;


    public UISprite _TargetMark;

    public GameObject CercleAnimation;
    public GameObject CrossAnimation;
    // Use this for initialization
    public void Init(string targetname)
    {
        ResetGrid();
        ResetCenterMark();
        // 186 is the width for an unowned block; HitTarget narrows it to 74 once the block has an
        // owner.
        _TargetNumber.width = 186;
        _TargetNumber.spriteName = targetname;
    }
    private void ResetGrid()
    {
        foreach (Transform cr in _Player1MarkGrid.GetChildList())
        {
            cr.gameObject.SetActive(false);
        }
        foreach (UISprite s in _Player2MarkArray)
        {
            s.gameObject.SetActive(false);
        }
        foreach (Transform cr in _Player1_EightMarkGrid.GetChildList())
        {
            cr.gameObject.SetActive(false);
        }
        foreach (UISprite s in _Player2_EightMarkArray)
        {
            s.gameObject.SetActive(false);
        }
    }
    private void ResetCenterMark()
    {
        CercleAnimation.gameObject.SetActive(false);
        CrossAnimation.gameObject.SetActive(false);
        _TargetMark.gameObject.SetActive(false);
    }
    /// <summary>
    /// All mark sprites are hidden first. An owned block shows only the owner's symbol and a
    /// narrowed number; the symbol and its animation are switched on only if the mark is not
    /// already showing, so a later hit does not restart them.
    /// </summary>
    public void HitTarget(TicTacToeBlockData block, bool eightMarkMode)
    {
        ResetGrid();
        if (block.BlockState == TicTacToeBlockData.TargetState.Player1)
        {
            if (!_TargetMark.gameObject.activeSelf)
            {
                _TargetMark.gameObject.SetActive(true);
                _TargetMark.spriteName = "Cerle";
                CercleAnimation.SetActive(true);
            }
            _TargetNumber.width = 74;
            return;
        }

        if (block.BlockState == TicTacToeBlockData.TargetState.Player2)
        {
            if (!_TargetMark.gameObject.activeSelf)
            {
                _TargetMark.gameObject.SetActive(true);
                _TargetMark.spriteName = "CrossMark";
                CrossAnimation.SetActive(true);
            }
            _TargetNumber.width = 74;
            return;
        }

        ResetCenterMark();
        _TargetNumber.width = 186;
        
       


        // Player 1's markers are grid children and player 2's come from sprite arrays; the
        // eight-mark sets replace both lists when that mode is on.
        int MarkMax = 4;
        List<Transform> Player1List = _Player1MarkGrid.GetChildList();
        List<Transform> Player2List = new List<Transform>();
        foreach (UISprite spritet in _Player2MarkArray)
        {
            Player2List.Add(spritet.gameObject.transform);
        }

        if (eightMarkMode)
        {
            Player1List = _Player1_EightMarkGrid.GetChildList();
            Player2List.Clear();
            foreach (UISprite spritet in _Player2_EightMarkArray)
            {
                Player2List.Add(spritet.gameObject.transform);
            }
            MarkMax = 8;
        }

        int Player1num = block.Player1MarkCount;
        int Player2num = block.Player2MarkCount;

        
        // Counts are capped at MarkMax - 1: with four marks a count of 4 or more shows 3 sprites,
        // and with eight marks at most 7 are shown.
        if (MarkMax <= Player1num)
        {
            Player1num = MarkMax - 1;
        }
        if (MarkMax <= Player2num)
        {
            Player2num = MarkMax - 1;
        }
        Log.i("HitTargetBlock1:" + Player1num);
        Log.i("HitTargetBlock2:" + Player2num);

        for (int i = 0; i < Player1num; i++)
        {
            Player1List[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < Player2num; i++)
        {
            Player2List[i].gameObject.SetActive(true);
        }
    }
    
}
