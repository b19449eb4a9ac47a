/*
 * Sets the T20 challenge title sprite from TargetCount, then sizes it. MakePixelPerfect under a
 * free aspect gives the sprite's own proportions. The aspect is then locked to height and the
 * height set to 90, so the width scales to match.
 */
using TeldaDor;
using static TeldaDor.GameJudge;
using static GBEntities;
using UnityEngine;


namespace DRAVOVIA.Game.UI.TargetShoot.T20 {
	public class T20Challenge_GUIControllor : KeyTargetShoot_GUIControllor {
		public override void Init(){
			base.Init ();

			switch (GM.GJ.GetConfigur<int> ("TargetCount")) {
			case 5:
				_TargetTitle.spriteName = "T20_5";
				break;
			case 10:
				_TargetTitle.spriteName = "T20_10";
				break;
			case 30:
				_TargetTitle.spriteName = "T20_30";
				break;
			case 50:
				_TargetTitle.spriteName = "T20_50";
				break;
			case 100:
				_TargetTitle.spriteName = "T20_100";
				break;
			}
			_TargetTitle.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			_TargetTitle.MakePixelPerfect ();
			_TargetTitle.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			_TargetTitle.height = 90;
		}
	}
}
