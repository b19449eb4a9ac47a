// Stand-in for SpriteStudio's Library_SpriteStudio: the play-end callback type its parts root calls.
using UnityEngine;

public static class Library_SpriteStudio
{
    /// <summary>Called when an animation has played its count; returning false destroys the object.</summary>
    public delegate bool FunctionCallBackPlayEnd(GameObject objectControl);
}
