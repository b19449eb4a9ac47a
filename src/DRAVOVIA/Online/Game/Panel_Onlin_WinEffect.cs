/*
 * Holds the winner label of the win effect; the online GUI sets the name right after creating it.
 */
using UnityEngine;
namespace DRAVOVIA.Online.Game {
    public class Panel_Onlin_WinEffect : MonoBehaviour
    {

        public UILabel _WinnerName;

        // Use this for initialization
        void Start()
        {

        }

        public void SetName(string name)
        {
            _WinnerName.text = name;
        }
    }
}
