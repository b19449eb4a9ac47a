/*-------------------------------------
 * 取代原本的開關 目前也同時當做icon
 * -----------------------------------*/

using UnityEngine;
namespace TeldaDor.NGUI
{
    /// <summary>
    /// Sets its button sprite from a base name plus a state suffix.
    /// </summary>
    public class GameSwitch : MonoBehaviour
    {
        public UISprite _Spr_Btn;
        public string _btnName;

        /// <summary>
        /// With _btnName "X", true selects the sprite "XActive" and false selects "XNonActive", so
        /// the atlas needs both sprites.
        /// </summary>
        public void Init(bool flag)
        {
            string _tempName = string.Empty;
            if (flag)
                _tempName = _btnName + "Active";
            else
                _tempName = _btnName + "NonActive";

            _Spr_Btn.spriteName = _tempName;
        }
    }
}
