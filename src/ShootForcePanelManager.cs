/*
 * Passes ShootForce score state to the target board and two bonus labels: Invalidate redraws the
 * opened targets and shows both bonuses, OnPlayerChange resets targets to the incoming player's
 * hits, and the mode methods hide or show the board for the bull challenge.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootForcePanelManager : MonoBehaviour
{
    [SerializeField]
    private ShootForceTargetBoard mShootForceTargetBoard;

    [SerializeField]
    private UILabel mConsecutiveCountLabel;

    [SerializeField]
    private UILabel mShootBonusCountLabel;

    public void Invalidate(ShootForceScore score)
    {
        mShootForceTargetBoard.SetTargesView(score.GetHitAreaNumberList());

        // The labels show bonus multipliers derived from the counts, not the counts themselves.
        mConsecutiveCountLabel.text = ShootForceUtil.GetConsecutiveBonus(score.ConsecutiveCount).ToString();
        int shootBonus = ShootForceUtil.GetShootBonus(score.ThrowCount);
        mShootBonusCountLabel.text = shootBonus.ToString();
    }

    public void OnPlayerChange(List<int> hitAreaNumberList)
    {
        mShootForceTargetBoard.ResetTargets(hitAreaNumberList);
    }

    public void ChangeToBullChallengeMode()
    {
        mShootForceTargetBoard.Hide();
    }

    public void ChangeToNormalMode()
    {
        mShootForceTargetBoard.Show();
    }

    public void ChangeAllChiledAlpha(float mAlpha)
    {
        mShootForceTargetBoard.AllChildAlphaChange(mAlpha);
    }

    public List<int> GetActiveList()
    {
        return mShootForceTargetBoard.GetActiveTargetsCount();
    }
}
