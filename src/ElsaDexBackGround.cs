/*
 * Grows the singleton's object to double scale over 0.8 seconds, after a 0.3-second delay.
 */
using UnityEngine;

public class ElsaDexBackGround : MonoSingleton<ElsaDexBackGround>
{
    public void PlayExitAnimation()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2f, 2f, 2f), "time", 0.8f, "easetype", iTween.EaseType.linear, "delay", 0.3f));
    }
}
