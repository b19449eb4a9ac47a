/*
 * Plays a hit sound for each hitTargetSetEvent while the component is enabled, subscribing in
 * OnEnable and unsubscribing in OnDisable so a disabled object receives no calls.
 */
using System;
using UnityEngine;
using static TeldaDor.GM;

public class Online_SoundEffect : MonoBehaviour {

	void OnEnable () {
        GJ.hitTargetSetEvent += PracticeThrow;
    }

    private void OnDisable()
    {
        GJ.hitTargetSetEvent -= PracticeThrow;
    }

    private void PracticeThrow(string areaKey)
    {
        string aimDart = GJ.GetDart(areaKey);//得最后占区一镖
        // S-BULL is matched by exact name before the letter tests, which it would otherwise hit
        // through "S"; a name containing none of S, D or T plays nothing.
        if (aimDart == "S-BULL")
        {
            Sound.PlaySE(SE.Channel.OUTER_BULL);
        }
        else if (aimDart == "D-BULL")
        {
            Sound.PlaySE(SE.Channel.INNER_BULL);
        }
        else if (aimDart == "T20")
            Sound.PlaySE(SE.Channel.TRIPLE);
        else if (aimDart.Contains("S"))
            Sound.PlaySE(SE.Channel.SINGLE);
        else if (aimDart.Contains("D"))
            Sound.PlaySE(SE.Channel.DOUBLE);
        else if (aimDart.Contains("T"))
            Sound.PlaySE(SE.Channel.TRIPLE);
    }
}
