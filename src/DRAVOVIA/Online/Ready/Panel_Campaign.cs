/*
 * Opens the campaign panel and picks the texture for the stored language: index 0 for Japanese, 2
 * for Chinese, 3 for ChineseSimplified and 1 for anything else, so _CampaginTexter needs four
 * entries.
 */
using DRAVOVIA.Online.Ready;
using TeldaDor;
using static TeldaDor.GM;
using UnityEngine;

namespace DRAVOVIA.Online.Ready
{
    public class Panel_Campaign : AirPanel
    {
        public Texture[] _CampaginTexter;
        public UITexture _Main;

        public override void Open()
        {
            base.Open();
            switch (GM.DBM.Language)
            {
                case "Japanese":
                    _Main.mainTexture = _CampaginTexter[0];
                    break;
                case "Chinese":
                    _Main.mainTexture = _CampaginTexter[2];
                    break;
                case "ChineseSimplified":
                    _Main.mainTexture = _CampaginTexter[3];
                    break;
                default:
                    _Main.mainTexture = _CampaginTexter[1];
                    break;
            }
        }
    }
}
