/*
 * Refreshes the card background each time it is enabled. Type "1" loads a bundled texture from
 * UI/Account/Bgs by index; any other type downloads backgroundIndex as a path relative to the file
 * host.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

namespace TeldaDor.NGUI
{
    public class AccountBackgroundObject : URLTexture
    {
        void OnEnable()
        {
            ReLoad();
        }

        public void ReLoad()
        {
            if (GM.DBM.UserEntity.CardBackgroundType.Equals("1"))
            {
                this.Photo.mainTexture = Resources.Load<Texture>("UI/Account/Bgs/"
                    + GM.DBM.UserEntity.backgroundIndex);
            }
            else
            {
                LoadPic(GM.DBM.UserEntity.backgroundIndex);
            }
        }
    }
}
