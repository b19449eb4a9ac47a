// The scenes of online play: the online entry (Online: its start page, the rest are pages it loads) and the online
// game scenes: each holds the mode's controller and its GUI controller with the boards the online frame adds (the
// rival's virtual board, the live stats, the online result with a card per player).
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.UI.ZeroOne;
using DRAVOVIA.Game.ZeroOne;
using DRAVOVIA.Online.Game;
using DRAVOVIA.Online.Game.ZeroOne;
using DRAVOVIA.Online.Ready;

public static partial class Scenes
{
    static partial void DefineOnline()
    {
        Scene("Online", StartPage(typeof(Panel_Online)));
        Scene("ZeroOneOnline", Part.Of(typeof(ZeroOneOnline_GameControllor), Part.Of(typeof(ZeroOneAutoHandicap))),
            OnlineGui(typeof(ZeroOneOnline_GUIController), typeof(ZeroOneAwardController),
                Part.Of(typeof(Panel_ZeroOne_DartsBoard)), Part.Of(typeof(Panel_ZeroOneOnline_ScoreBoard)), Part.Of(typeof(Panel_ZeroOneOnline_PlayersBoard))),
            Effects(typeof(NomalEffectControllor)));
    }

    // An online game's GUI controller with the boards every mode has, the online ones (the rival's virtual
    // board: a highlight per board area, in the order of GameJudge.DartsAreaNames; the live stats) and the mode's
    // own boards. The result board holds the two players' cards (left: player 1).
    static Part OnlineGui(System.Type gui, System.Type awards, params Part[] boards)
    {
        return Part.Of(gui, boards,
            Part.Of(typeof(Panel_RoundChange)), Part.Of(typeof(Panel_Game_PlayerChange)), Part.Of(typeof(Game_Center_Score)),
            Part.Of(typeof(Panel_GameOption)),
            Part.Of(typeof(Panel_OnlineGame_Result), Part.Off, Part.Of("Left", typeof(OnlineResultPlayerItem)), Part.Of("Right", typeof(OnlineResultPlayerItem))),
            Part.Of("Awards", awards),
            Part.Of("_OnlineBoard", typeof(OnlineBoard), typeof(UITexture), Part.Many(85, typeof(UISprite))),
            Part.Of("_RealTimeStats", typeof(Online_realtimestats)));
    }
}
