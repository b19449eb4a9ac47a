// Stand-in for the BlurEffectForNGUI plug-in's BlurBehind: the screen effect that blurs what lies behind a
// widget. Nothing is rendered here; the app only switches the component on and off through enabled.
using UnityEngine;

namespace BlurEffectForNGUI
{
    public class BlurBehind : MonoBehaviour
    {
    }
}
