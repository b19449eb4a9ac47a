/*
 * Shows up to three shot icons for one round. Awake hides every grid child, and SetBull turns on
 * and styles the child for one shot. ScoreArray hands out the styles set so far.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetShootingRoundScoreCell : MonoBehaviour
{
    private UIGrid mGrid;
    private TargetShooting.BullScoreStyle[] mScoreArray;

    private void Awake()
    {
        mGrid = GetComponentInChildren<UIGrid>();
        mScoreArray = new TargetShooting.BullScoreStyle[ 3 ];
        List<Transform> childList = mGrid.GetChildList();
        foreach (Transform child in childList)
        {
            child.gameObject.SetActive(false);
        }
    }

    public void SetBull( int shotCount ,TargetShooting.BullScoreStyle scoreStyle )
    {
        // shotCount is 1-based, so shot 1 goes to array slot 0 and grid child 0; only values 1 to
        // 3 fit the three-slot array.
        int index = shotCount - 1;
        mScoreArray[ index ] = scoreStyle;
        GameObject child = mGrid.GetChild( index ).gameObject;
        child.SetActive( true );
        UISprite sprite = child.GetComponent<UISprite>();
        switch( scoreStyle )
        {
            case TargetShooting.BullScoreStyle.SBull: 
                sprite.spriteName = "RoundSbullicon";
                break;
            case TargetShooting.BullScoreStyle.DBull: 
                sprite.spriteName = "RoundDbullicon";
                break;
            case TargetShooting.BullScoreStyle.Miss: 
                sprite.spriteName = "RoundMissicon";
                break;
            // The None style is still stored in mScoreArray, but its icon is hidden.
            case TargetShooting.BullScoreStyle.None:
                child.SetActive( false );
                break;
        }
    }



    /// <summary>
    /// Hides the icons but leaves mScoreArray holding the last styles set.
    /// </summary>
    public void ResetScore()
    {
        List<Transform> childList = mGrid.GetChildList();
        foreach (Transform child in childList)
        {
            child.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// スコアの配列
    /// </summary>
    public TargetShooting.BullScoreStyle[] ScoreArray
    {
        get
        {
            return mScoreArray;
        }
    }
}
