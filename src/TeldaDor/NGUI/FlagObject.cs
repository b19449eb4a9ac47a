/*
 * Shows the flag texture stored under Resources/Textures/Flags, with the numeric code as its file
 * name.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

namespace TeldaDor.NGUI
{
    /// <summary>
    /// 国旗
    /// </summary>
    public class FlagObject : UITexture
    { 
        public void Load(int code)
        {
            mainTexture = Resources.Load<Texture>("Textures/Flags/"+ code);
        }
    }
}
