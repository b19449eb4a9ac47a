using UnityEngine;

/// <summary>
/// Lets a chip report the names of the animation clips it can play.
/// </summary>
public interface IAnimateChip
{
    string[] GetClipNames();
}
