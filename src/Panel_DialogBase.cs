/*
 * Empty panel type; all of its behaviour comes from AirPanel.
 */
using TeldaDor;

public class Panel_DialogBase : AirPanel
{

}
