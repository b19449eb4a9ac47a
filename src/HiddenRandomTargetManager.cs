/*
 * Draws seven distinct slots at random when the object starts and writes each one to a label and
 * to the active hidden game's target manager. A draw of 1 to 20 becomes that number, worth the
 * same points; 21 becomes BULL, worth 25. A duplicate is detected by scanning that manager's
 * RandomTargets and is drawn again, so the loop ends only when seven distinct values are placed.
 */
using UnityEngine;

public class HiddenRandomTargetManager : MonoBehaviour
{

    public UILabel[] targetLabel = new UILabel[7];

    private void Start()
    {
        SetTarget();
    }

    public void SetTarget()
    {
        int i = 0;
        while (true)
        {
            var duplicate = false;
            // Random.Range with int bounds excludes the upper bound, so draws run from 1 to 21.
            var hogehoge = Random.Range(1, 22);
            var target = hogehoge.ToString();
            var point = hogehoge;
            if (hogehoge == 21)
            {
                target = "BULL";
                point = 25;
            }
            // The first draw is always accepted; later draws are compared against every entry of
            // the chosen manager's RandomTargets.
            if (i > 0)
            {
                if (TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.HIDDEN_CUT_THORAT)
                {
                    foreach (var item in MonoSingleton<HiddenCutThroatTargetManager>.instance.RandomTargets)
                    {
                        if (item == target)
                        {
                            duplicate = true;
                        }
                    }
                }
                else
                {
                    foreach (var item in MonoSingleton<HiddenCRTargetManager>.instance.RandomTargets)
                    {
                        if (item == target)
                        {
                            duplicate = true;
                        }
                    }
                }
            }
            // i advances only on an accepted draw, so slot i is written once and the label at
            // index i matches manager slot i.
            if (!duplicate)
            {
                if (TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.HIDDEN_CUT_THORAT)
                {
                    MonoSingleton<HiddenCutThroatTargetManager>.instance.RandomTargets[i] = target;
                    MonoSingleton<HiddenCutThroatTargetManager>.instance.RandomTargetsScore[i] = point;
                }
                else
                {
                    MonoSingleton<HiddenCRTargetManager>.instance.RandomTargets[i] = target;
                    MonoSingleton<HiddenCRTargetManager>.instance.RandomTargetsScore[i] = point;
                }
                targetLabel[i].text = target;
                i++;
            }

            if (i >= 7)
            {
                break;
            }

        }
    }
}
