// The scenes of the start and the top page: Loading, Login, UI.
using DRAVOVIA.Account.UI;
using DRAVOVIA.Main.UI;

public static partial class Scenes
{
    static partial void DefineStart()
    {
        // Loading only hands on to the next scene (AirPanelManager.OnSceneLoaded).
        Scene("Loading");
        Scene("Login", StartPage(typeof(Panel_First_Login), Part.Of("Background", typeof(UITexture))));
        Scene("UI", StartPage(typeof(Panel_Home)));
    }
}
