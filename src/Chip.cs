using UnityEngine;

/// <summary>
/// One chip of a stack; IChipLogic works on these. Nothing in the program creates chips yet.
/// </summary>
public class Chip : MonoBehaviour
{
}
