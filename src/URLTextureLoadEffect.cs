/*
 * Fits a loading effect over its parent's photo texture when it starts. The effect removes itself
 * if the parent has no UITexture or the photo is under 10 units in either dimension. Otherwise it
 * draws one depth above the photo and is anchored to keep only the middle third of its width.
 */
using DRAVOVIA;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

public class URLTextureLoadEffect : MonoBehaviour
{
    void Start()
    {
        var photo = transform.parent.GetComponent<UITexture>();
        if (photo == null)
        {
            Destroy(gameObject);
        }

        var widget = GetComponent<UIWidget>();
        // Destroy takes effect at the end of the frame, so the missing photo still needs this
        // early return.
        if (photo == null || widget == null)
            return;
        widget.depth = photo.depth + 1;

        float width = photo.localSize.x;
        float height = photo.localSize.y;
        if (width < 10 || height < 10)
        {
            Destroy(gameObject);
            return;
        }

        int widthAsInt = (int)width;
        // Insets a third of the width from each side at full height: a 90-wide photo gives left
        // +30 and right -30, leaving the middle 30.
        widget.SetAnchor(photo.gameObject, widthAsInt / 3, 0, -widthAsInt / 3, 0);
    }
}
