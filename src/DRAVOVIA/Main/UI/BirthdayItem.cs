/*
 * UI element that shows one integer as its label text; the label stays unchanged until Init is
 * called.
 */
namespace DRAVOVIA.Main.UI
{
    using UnityEngine;

    public class BirthdayItem : MonoBehaviour
    {
        public UILabel _value;
        // Use this for initialization
        void Start()
        {
        }

        public void Init(int value)
        {
            _value.text = value.ToString();
        }

        void OnClick()
        {
        }
    }
}
