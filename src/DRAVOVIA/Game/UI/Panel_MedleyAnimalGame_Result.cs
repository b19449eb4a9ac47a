/*
 * Medley variant of the animal result panel. It runs Init from Start, records the open time on
 * each enable and repeats the rainbow LED call after the base refresh. It ignores the next button
 * within one second of opening.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
    public class Panel_MedleyAnimalGame_Result : Panel_AnimalGame_Result
    {
        private float mOpenTime;
        void Start()
        {
            Init();
        }

        public override void Init()
        {
            base.Init();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            mOpenTime = Time.realtimeSinceStartup;
        }

        public override void Refresh()
        {
            base.Refresh();
            TeldaDor.GM.LEDController.RainbowColorChange();
        }

        public void NextButtonClick()
        {
            if (Time.realtimeSinceStartup - mOpenTime > 1f)
            {
                GetComponentInChildren<MedleyNextButton>().OnNextButton();
            }
        }
    }

}
