using UnityEngine;

/// <summary>
/// The small dartboard beside the Arrange Practice keypad: its children mark the areas hit in the
/// current round, and its bull label names the bulls of the game option (one fat bull in soft mode,
/// single and double bull apart in hard mode, as the keypad writes them).
/// </summary>
public class KeyDartsBoard : MonoBehaviour
{
    public UILabel _BullLabel;

    public void SetBullLabel(ArrangePractice.GameOption option)
    {
        _BullLabel.text = option == ArrangePractice.GameOption.GameOptionHardMode ? "SB / DB" : "BULL";
    }

    public void HideAllChild()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
