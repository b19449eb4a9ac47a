/*
 * Fills a child UITexture over time; Start and HideImage reset its fill to zero.
 */
using System.Collections;
using UnityEngine;

public class SpoilerAnimation : MonoBehaviour {
    void Start()
    {
        HideImage();
    }
    public IEnumerator ShowAnimation()
    {
        // The step grows by 0.05 on each 0.05 s wait, so the running fill reaches 1.05 after seven
        // steps (0 + 0.05 + … + 0.30).
        for (float i = 0; i < 1; i += 0.05f)
        {
            gameObject.GetComponentInChildren<UITexture>().fillAmount += i;
            yield return new WaitForSeconds(0.05f);
        }
    }
    public void HideImage()
    {
        gameObject.GetComponentInChildren<UITexture>().fillAmount = 0;
    }
}
