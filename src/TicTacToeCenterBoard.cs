/*
 * Holds the board of block views: Init gives each grid child a number from the array in child
 * order, and HitDarts redraws the view whose position matches the data's BlockIndex.
 */
using System.Collections.Generic;
using UnityEngine;

public class TicTacToeCenterBoard : MonoBehaviour
{

    public UIGrid _TargetBlockGrid;

    private List<TicTacToeBlock> BlockList = new List<TicTacToeBlock>();

    void Start()
    {

    }

    /// <summary>
    /// randomNumbers needs at least one entry per grid child, used in child order.
    /// </summary>
    public void Init(int[] randomNumbers)
    {
        int blockCount = 0;

        gameObject.SetActive(true);

        foreach (Transform cr in _TargetBlockGrid.GetChildList())
        {
            cr.GetComponent<TicTacToeBlock>().Init(randomNumbers[blockCount].ToString());
            BlockList.Add(cr.GetComponent<TicTacToeBlock>());
            blockCount++;
        }
        
    }


    public void HitDarts(TicTacToeBlockData block,bool eightMarkMode)
    {
        BlockList[block.BlockIndex].HitTarget(block, eightMarkMode);
    }
}
