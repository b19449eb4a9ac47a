/*
 * Plays linear 0.2-second scale tweens on the singleton's object. The enter tween grows it from
 * 0.8 to its current scale, and the exit tween shrinks it to zero.
 */
using UnityEngine;

public class ContainerAnimation : MonoSingleton<ContainerAnimation>
{
    public void PlayEnterAnimation()
    {
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.2f, "easetype", iTween.EaseType.linear));
    }

    public void PlayExitAnimation()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.2f, "easetype", iTween.EaseType.linear));
    }
}
