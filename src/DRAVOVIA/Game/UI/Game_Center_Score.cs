using UnityEngine;

namespace DRAVOVIA.Game.UI
{
    /// <summary>
    /// The large score shown in the middle of the game screen after a hit; alpha dims it (the
    /// online rival's score is shown at 0.45).
    /// </summary>
    public class Game_Center_Score : MonoBehaviour
    {
        public UILabel _Lab_Score;

        public void ShowUp(int score, float alpha = 1f)
        {
            _Lab_Score.text = score.ToString();
            _Lab_Score.alpha = alpha;
            _Lab_Score.gameObject.SetActive(true);
        }

        public void CloseDown()
        {
            _Lab_Score.gameObject.SetActive(false);
        }
    }
}
