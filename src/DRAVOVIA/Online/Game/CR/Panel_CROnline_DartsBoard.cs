/*
 * Online CR darts board whose Init, Clean and Refresh do nothing and whose GetDart returns null,
 * so calls through the base type draw no darts.
 */
using DRAVOVIA.Game.UI;
using UnityEngine;

namespace DRAVOVIA.Online.Game.CR
{
    public class Panel_CROnline_DartsBoard : BaseGameDartsboard
    {
        public override void Init()
        {

        }
        public override GameObject GetDart(int index)
        {
            return null;
        }
        public override void Clean()
        {
        }
        public override void Refresh(int index, string key)
        {
        }
    }
}
