/*
 * Counts a label down once per second from the value given to StarCounting, stopping at 0.
 */
using UnityEngine;

namespace DRAVOVIA.Online.Game {
    public class Online_TimeCounter : MonoBehaviour
    {
        private UILabel _LabTime;
        private int mTime = 0;
        // Use this for initialization
        void Start()
        {

            _LabTime = GetComponent<UILabel>();

        }

        /// <summary>
        /// A counter that is already running is only reset. The first tick fires at once, so
        /// StarCounting(10) shows 9 immediately.
        /// </summary>
        public void StarCounting(int time)
        {
            mTime = time;
            if (!this.IsInvoking("Counting"))
            {
                InvokeRepeating("Counting", 0f, 1f);
            }
        }

        void Counting()
        {
            mTime--;
            if (mTime < 0)
            {
                mTime = 0;
            }

            _LabTime.text = mTime.ToString();
        }

        void OnDisable()
        {
            CancelInvoke();
        }
    }

}
