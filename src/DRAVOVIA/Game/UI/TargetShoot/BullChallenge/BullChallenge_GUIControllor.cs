/*
 * Sets the title sprite from the TargetCount setting, for 5, 10, 30, 50 or 100; any other value
 * keeps the current sprite. It then resizes the sprite.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.UI.TargetShoot.BullChallenge {
	public class BullChallenge_GUIControllor : KeyTargetShoot_GUIControllor {

		public override void Init ()
		{
			base.Init ();

			switch (GM.GJ.GetConfigur<int> ("TargetCount", null)) {
			case 5:
				_TargetTitle.spriteName = "Bull5";
				break;
			case 10:
				_TargetTitle.spriteName = "Bull10";
				break;
			case 30:
				_TargetTitle.spriteName = "Bull30";
				break;
			case 50:
				_TargetTitle.spriteName = "Bull50";
				break;
			case 100:
				_TargetTitle.spriteName = "Bull100";
				break;
			default:
				break;
			}

			// Pixel-perfect sizing under a free aspect takes the sprite's own size. Switching to
			// height-based aspect and then setting the height to 69 scales the width to keep that
			// sprite's proportions.
			_TargetTitle.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			_TargetTitle.MakePixelPerfect ();
			_TargetTitle.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			_TargetTitle.height = 69;
		}
	}
}
