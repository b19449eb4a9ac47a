/*
 * Animates a three-reel slot display for a fun mission. A three-digit value splits into left,
 * center and right digits, and each UIGrid reel is centred on the child named after its digit.
 * Reset, on player change, and Hit keep the earlier digits in the mReset fields. SetSlot first
 * centres some reels on an intermediate child chosen by MoveNumber, then after 0.1 s on the
 * target, playing a reel sound for each reel a hit moved. Clear flashes Neon three times.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotGame : FunMissionGame
{
    private int mLeftNumber;
    private int mCenterNumber;
    private int mRightNumber;
    private int mHitCenterNumber;
    private int mHitRightNumber;

    private int mResetLeftNumber;
    private int mResetCenterNumber;
    private int mResetRightNumber;
    public UIGrid LeftSlot;
    public UIGrid CenterSlot;
    public UIGrid RightSlot;

    private UIWidget mwidget;

    private bool mReset;

    private void Start()
    {
        mResetCenterNumber = mResetRightNumber = mResetLeftNumber = 0;
    }

    /// <summary>
    /// 更換玩家重製位置.
    /// </summary>
    /// <param name="safe"></param>
    public override void Reset(int safe)
    {
        mwidget = this.GetComponent<UIWidget>();
        mwidget.alpha = 0;

        // Earlier digits are copied only when the left reel last stood on a nonzero digit;
        // otherwise the mReset fields keep their values.
        if (mResetLeftNumber != 0)
        {
            mResetCenterNumber = mCenterNumber;
            mResetRightNumber = mRightNumber;
            mResetLeftNumber = mLeftNumber;
        }

        // 472 splits into 4, 7 and 2.
        mLeftNumber = safe / 100;
        mCenterNumber = (safe % 100) / 10;
        mRightNumber = safe % 10;

        mReset = true;

        // The coroutine runs on PM's MonoBehaviour, so it is tied to that object rather than this
        // one.
        TeldaDor.GM.PM.StartCoroutine(SetSlot());
    }

    public System.Collections.IEnumerator SetSlot()
    {
        yield return new WaitForSeconds(0.1f);


        // The reset pass sends the left reel through child "9" when its earlier digit is 6 or
        // more. Center and right reels above 5 go through MoveNumber with before = 0, which
        // returns 5.
        if (mReset == true)
        {
            if (mResetLeftNumber >= 6)
            {
                foreach (Transform t in LeftSlot.GetChildList())
                {
                    if (t.name == 9.ToString())
                    {
                        LeftSlot.GetComponent<UICenterOnChild>().CenterOn(t);
                        break;
                    }
                }
            }

            if (mResetCenterNumber > 5)
            {
                foreach (Transform t in CenterSlot.GetChildList())
                {
                    if (t.name == MoveNumber(mResetCenterNumber).ToString())
                    {
                        CenterSlot.GetComponent<UICenterOnChild>().CenterOn(t);
                        break;
                    }
                }
            }

            if (mResetRightNumber > 5)
            {
                foreach (Transform t in RightSlot.GetChildList())
                {
                    if (t.name == MoveNumber(mResetRightNumber).ToString())
                    {
                        RightSlot.GetComponent<UICenterOnChild>().CenterOn(t);
                        break;
                    }
                }
            }
        }
        else
        {
            // The hit pass picks intermediates from the hit digits, measured against the earlier
            // displayed digit.
            if (mHitCenterNumber > 5)
            {
                foreach (Transform t in CenterSlot.GetChildList())
                {
                    if (t.name == MoveNumber(mHitCenterNumber, mResetCenterNumber).ToString())
                    {
                        CenterSlot.GetComponent<UICenterOnChild>().CenterOn(t);

                        break;
                    }
                }
            }
            if (mHitRightNumber > 5)
            {
                foreach (Transform t in RightSlot.GetChildList())
                {
                    if (t.name == MoveNumber(mHitRightNumber, mResetRightNumber).ToString())
                    {
                        RightSlot.GetComponent<UICenterOnChild>().CenterOn(t);

                        break;
                    }
                }
            }
        }


        // Separates the intermediate centring from the final one.
        yield return new WaitForSeconds(0.1f);

        // The digits shown before this pass, used to play a reel sound only for reels that change,
        // and never during a reset.
        int left = mResetLeftNumber;
        int right = mResetRightNumber;
        int center = mResetCenterNumber;

        foreach (Transform t in LeftSlot.GetChildList())
        {
            if (t.name == mLeftNumber.ToString())
            {
                LeftSlot.GetComponent<UICenterOnChild>().CenterOn(t);
                // The displayed digit becomes the next call's starting point.
                mResetLeftNumber = int.Parse(t.name);
                if (left != mResetLeftNumber && mReset == false)
                {
                    TeldaDor.GM.Sound.PlaySE(SE.Channel.FunMission_Slotreel, true);
                }
                break;
            }
        }

        foreach (Transform t in CenterSlot.GetChildList())
        {
            if (t.name == mCenterNumber.ToString())
            {
                CenterSlot.GetComponent<UICenterOnChild>().CenterOn(t);
                mResetCenterNumber = int.Parse(t.name);
                if (center != mResetCenterNumber && mReset == false)
                {
                    TeldaDor.GM.Sound.PlaySE(SE.Channel.FunMission_Slotreel, true);
                }
                break;
            }
        }

        foreach (Transform t in RightSlot.GetChildList())
        {
            if (t.name == mRightNumber.ToString())
            {
                RightSlot.GetComponent<UICenterOnChild>().CenterOn(t);
                mResetRightNumber = int.Parse(t.name);
                if (right != mResetRightNumber && mReset == false)
                {
                    TeldaDor.GM.Sound.PlaySE(SE.Channel.FunMission_Slotreel, true);
                }
                break;
            }
        }

        // Reveals the widget that Reset hid.
        mReset = false;
        mwidget.alpha = 1;
    }

    /// <summary>
    /// A before value of 3 or less is handled by MoveDownNumber. Otherwise n is (hitScore + 5) %
    /// 10, and hitScore is returned when n - before &lt;= 4: hit 8 with before 6 gives n = 3, and 3
    /// - 6 &lt;= 4, so the result is 8. Hit 4 with before 4 gives n = 9 and 9 - 4 = 5, so the
    /// result is 9.
    /// </summary>
    private int MoveNumber(int hitScore, int before = 0)
    {
        if (before <= 3)
        {
            return MoveDownNumber(before, hitScore);
        }

        int n = 0;

        n = hitScore + 5;
        if (n >= 10)
        {
            n = n % 10;
        }

        var num = n - before;
        if (num <= 4)
        {
            n = hitScore;
        }

        return n;
    }

    /// <summary>
    /// before 0 gives 5. before 1 gives 4 for hit 5, else 6. before 2 maps 5 to 4 and 6 to 5, else
    /// 7. before 3 maps 5, 6 and 7 one lower, else 8. Any other before returns hitscore unchanged.
    /// </summary>
    private int MoveDownNumber(int before, int hitscore)
    {
        if (before == 0)
        {
            hitscore = 5;
            return hitscore;
        }
        else if (before == 1)
        {
            if (hitscore == 5)
            {
                hitscore = 4;
            }
            else
            {
                hitscore = 6;
            }
 
            return hitscore;
        }
        else if (before == 2)
        {
            switch (hitscore)
            {
                case 5:
                    hitscore = 4;
                    break;
                case 6:
                    hitscore = 5;
                    break;
                default:
                    hitscore = 7;
                    break;
            }
 
            return hitscore;
        }
        else if (before == 3)
        {
            switch (hitscore)
            {
                case 5:
                    hitscore = 4;
                    break;
                case 6:
                    hitscore = 5;
                    break;
                case 7:
                    hitscore = 6;
                    break;
                default:
                    hitscore = 8;
                    break;
            }
 
            return hitscore;
        }
        return hitscore;
    }

    public override void RoundChange(int round)
    {
    }

    public override void Hit(int score, int gThrow, int hitscore)
    {
        // The left reel's earlier digit is not copied here; SetSlot already keeps it in
        // mResetLeftNumber. 358 splits into 3, 5 and 8.
        mResetRightNumber = mRightNumber;
        mResetCenterNumber = mCenterNumber;

        mLeftNumber = score / 100;
        mCenterNumber = (score % 100) / 10;
        mRightNumber = score % 10;


        // Only hitscore's center and right digits choose intermediate positions.
        mHitCenterNumber = (hitscore % 100) / 10;
        mHitRightNumber = hitscore % 10;

        TeldaDor.GM.PM.StartCoroutine(SetSlot());
    }

    public override void Clear()
    {
        TeldaDor.GM.PM.StartCoroutine(ClearAnimation());
    }

    private System.Collections.IEnumerator ClearAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        // Neon goes off and straight back on within the same frame between flashes, so it stays
        // lit for about 1.5 s with three coin sounds, then turns off.
        for (int i = 0; i < 3; i++)
        {
            Neon.SetActive(true);
            TeldaDor.GM.Sound.PlaySE(SE.Channel.FunMission_SlotCoin, true);
            yield return new WaitForSeconds(0.5f);
            Neon.SetActive(false);
        }
    }

    public override void Miss()
    {
    }
}
