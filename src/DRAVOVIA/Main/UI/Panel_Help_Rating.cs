/*
 * Page opened by the help menu's rating button. All behaviour comes from AirPanel.
 */
using TeldaDor;

namespace DRAVOVIA.Main.UI
{
	public class Panel_Help_Rating : AirPanel 
	{

	}

	
}
