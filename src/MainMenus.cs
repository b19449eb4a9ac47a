/// <summary>
/// Pages of the home menu as Panel_Home.PageJump numbers them (the "UIJumpTarget" setting).
/// </summary>
public enum MainMenus
{
    MyPage = 10
}
