/*
 * Applies the inspector-set colour to the assigned sprite renderer once, when the component
 * starts.
 */
using UnityEngine;

public class PlaydataBG : MonoBehaviour
{
    public SpriteRenderer _bg;
    public Color _bgColor;

    // Use this for initialization
    void Start()
    {
        ColorChange();
    }

    private void ColorChange()
    {
        _bg.color = _bgColor;
    }


}
