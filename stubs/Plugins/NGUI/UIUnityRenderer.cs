// Stand-in for the NGUI add-on UIUnityRenderer: puts a Unity renderer (a particle effect) among NGUI widgets
// at the kept depth.
using UnityEngine;

public class UIUnityRenderer : MonoBehaviour
{
    public int depth;
}
