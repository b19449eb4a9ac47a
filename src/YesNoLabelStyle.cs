/*
 * On Awake, styles the attached UILabel with a bundled bold font, white text, and the same dark
 * brown outline as OrangeLabelStyle.
 */
using UnityEngine;

public class YesNoLabelStyle : MonoBehaviour
{

    public YesNoLabelStyle()
    {
    }

    void Awake()
    {
        Font font = Resources.Load<Font>("Fonts/FOT-RodinPro-EB");
        UILabel label = GetComponent<UILabel>();
        label.trueTypeFont = font;
        label.color = new Color(1, 1, 1);
        label.effectStyle = UILabel.Effect.Outline;
        label.effectColor = new Color(0.5f, 0.2f, 0);
    }
}
