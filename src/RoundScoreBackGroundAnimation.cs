/*
 * Declares a component whose Awake is empty, so it does nothing.
 */
using UnityEngine;

public class RoundScoreBackGroundAnimation : MonoBehaviour
{
    void Awake()
    {
    }
}
