/*
 * Stores an on/off flag and shows exactly one of two sprites: _Spr_On when true, _Spr_Off when
 * false.
 */
using UnityEngine;

namespace TeldaDor.NGUI
{
    public class SwitchButton : MonoBehaviour
    {
        public UISprite _Spr_On;
        public UISprite _Spr_Off;
        public bool _Statu;

        void Start()
        {
        }

        public void SetStatu(bool statu)
        {
            _Statu = statu;
            NGUITools.SetActive(_Spr_On.gameObject, _Statu);
            NGUITools.SetActive(_Spr_Off.gameObject, !_Statu);
        }

    }
}
