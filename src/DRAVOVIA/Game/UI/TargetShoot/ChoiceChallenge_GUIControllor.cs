/*
 * Reads the TargetCount, TargetValue and TargetArea configuration keys and DBM's AreaName after
 * the base init. It then sets the sprite names of the title, value, area and darts sprites and
 * resizes them. Configuration values not handled by the switches leave the corresponding sprite
 * name unchanged.
 */
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.TargetShoot
{
	public class ChoiceChallenge_GUIControllor : KeyTargetShoot_GUIControllor
	{
        public UISprite _TargetArea;
        public UISprite _TargetValue;
        public UISprite _TargetDarts;

		public override void Init()
		{ 
			base.Init();

            int target = GM.GJ.GetConfigur<int>("TargetCount");
            string targetValue = GM.GJ.GetConfigur<string>("TargetValue");
            string targetArea = GM.GJ.GetConfigur<string>("TargetArea");
            // The darts sprite name is the area name as stored in DBM.
            _TargetDarts.spriteName = GM.DBM.AreaName;
            // Only 5, 10, 30, 50 and 100 set a title; any other count keeps the sprite already
            // assigned.
            switch (target)
            {
                case 5:
                    _TargetTitle.spriteName = "5";
                    break;
                case 10:
                    _TargetTitle.spriteName = "10";
                    break;
                case 30:
                    _TargetTitle.spriteName = "30";
                    break;
                case 50:
                    _TargetTitle.spriteName = "50";
                    break;
                case 100:
                    _TargetTitle.spriteName = "100";
                    break;
            }

            switch (targetValue)
            {
                case "Triple":
                    _TargetValue.spriteName = "Triple";
                    break;
                case "Double":
                    _TargetValue.spriteName = "Double";
                    break;
            }

            // The area sprite name is the configured area with an underscore appended; for
            // example, "19" becomes "19_".
            _TargetArea.spriteName = targetArea + "_";

            // Resizing runs after every name is assigned so each sprite takes the size of its new
            // image.
            _TargetTitle.MakePixelPerfect();
            _TargetArea.MakePixelPerfect();
            _TargetDarts.MakePixelPerfect();
            _TargetValue.MakePixelPerfect();
		}

	}
}
