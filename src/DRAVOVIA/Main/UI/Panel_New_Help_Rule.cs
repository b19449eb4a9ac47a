/*
 * Rules index page. Opening scrolls the list to the top, and tapping an entry opens the rule
 * viewer keyed by that entry's object name.
 */
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    public class Panel_New_Help_Rule : AirPanel
    {
		public Rule.Panel_New_Rules _Panel_Rules;

        public override void Open ()
		{
			base.Open ();
			GetComponentInChildren<UIScrollView>().MoveToTop();
		}

		public void ShowRule(GameObject title)
		{
			string name = title.name;

			_Panel_Rules.OpenWith(name);
		}
    }


}
