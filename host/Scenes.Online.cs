// The scenes of online play: the online entry (Online: its start page, the rest are pages it loads) and the online
// game scenes: each holds the mode's controller and its GUI controller with the boards the online frame adds (the
// rival's virtual board, the live stats, the online result with a card per player).
using System.Linq;
using DRAVOVIA.Game;
using DRAVOVIA.Game.CountUp;
using DRAVOVIA.Game.CricketCountUp;
using DRAVOVIA.Game.HalfIt;
using DRAVOVIA.Game.StandardCR;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.CricketCountUp;
using DRAVOVIA.Game.UI.HalfIt;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.UI.StandardCR;
using DRAVOVIA.Game.UI.ZeroOne;
using DRAVOVIA.Game.ZeroOne;
using DRAVOVIA.Online.Game;
using DRAVOVIA.Online.Game.CountUp;
using DRAVOVIA.Online.Game.CR;
using DRAVOVIA.Online.Game.CricketCountUp;
using DRAVOVIA.Online.Game.HalfIt;
using DRAVOVIA.Online.Game.UI.Nomal;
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
        // Cricket: the controller with its score judge and handicap; the centre marks (four containers of seven
        // targets), the close lines, the count award's grid.
        Part cricket = OnlineGui(typeof(CROnline_GUIController), typeof(StandardCRAwardController),
            Part.Of(typeof(Panel_CROnline_DartsBoard)), Part.Of(typeof(Panel_StandardCR_ScoreBoard)), Part.Of(typeof(Panel_Game_Playersboard)),
            Part.Of(typeof(StandardCRCenterScore), Part.Many(4, typeof(StandardCR_ScoreContainer), Part.Of("mGrid", typeof(UIGrid), Part.Many(7, typeof(UISprite))))),
            Part.Of(typeof(CloseLine), typeof(UIGrid), Part.Many(7, typeof(UISprite))));
        cricket.Children.Find(c => c.Name == "Awards").Children.Add(Part.Of(typeof(StandardCRCountAwardController), Part.Of(typeof(UIGrid), Part.Many(3, typeof(UISprite)))));
        Scene("CROnline", Part.Of(typeof(CROnline_GameControllor), Part.Of(typeof(StandardCRScoreJudge)), Part.Of(typeof(CRAutoHandicap))),
            cricket, Effects(typeof(StandardCREffectController)), Part.Of("center1"), Part.Of("center2"), Part.Of("center3"));
        // The practice games: Count Up (the predicted score), Cricket Count Up and Half It (the round's target
        // and its board), Shoot Force (the twenty numbers still to hit, the bonus animations).
        Scene("CountUpOnline", Part.Of(typeof(CountUpOnlineGameController)),
            OnlineGui(typeof(CountUpOnlineGUIController), typeof(CountUpAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Scoreboard)), Part.Of(typeof(Panel_Game_Playersboard)), Part.Of(typeof(PredictionScoreLabel), typeof(UILabel))),
            Effects(typeof(NomalEffectControllor)));
        Scene("CricketCountUpOnline", Part.Of(typeof(CricketCountUpOnlineGameController)),
            OnlineGui(typeof(CricketCountUpOnlineGUIController), typeof(CricketCountUpAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Playersboard)),
                Part.Of(typeof(Panel_CricketCountUpScoreBoard), Part.Many(8, typeof(StandardCRScoreBoardItem))),
                Part.Of(typeof(CricketCountUp_Target), Part.Of("targetPointTransform", Part.Many(8, typeof(UITexture))))),
            Effects(typeof(NomalEffectControllor)));
        Scene("HalfItOnline", Part.Of(typeof(HalfItOnlineGameController)),
            OnlineGui(typeof(HalfItOnlineGUIController), typeof(HalfItAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Playersboard)), Part.Of(typeof(Panel_HalfItOnline_ScoreBoard)),
                Part.Of(typeof(HalfIt_Target), Part.Of("targetPointTransform", Part.Many(9, typeof(UITexture))))),
            Effects(typeof(NomalEffectControllor)));
        Scene("ShootforceOnline", Part.Of(typeof(ShootForceOnlineGameController)),
            OnlineGui(typeof(ShootForceOnlineGUIController), typeof(NomalAwardControllor),
                Part.Of(typeof(Panel_OnlineShootForce_DartsBoard)), Part.Of(typeof(ShootForceScoreBoard)), Part.Of(typeof(Panel_Game_Playersboard)),
                Part.Of(typeof(ShootForcePanelManager),
                    Part.Of("mShootForceTargetBoard", typeof(ShootForceTargetBoard), Part.Each("name", Enumerable.Range(1, 20).Select(i => (object)("Target_" + i)), typeof(ShootForceTarget)))),
                Part.Of(typeof(ShootForceAnimationPanelManager))),
            Effects(typeof(NomalEffectControllor)));
    }

    // An online game's GUI controller with the boards every mode has, the online ones (the rival's virtual
    // board: a highlight per board area, in the order of GameJudge.DartsAreaNames; the live stats) and the mode's
    // own boards. The result board holds the two players' cards (left: player 1) and the voice message's button
    // (tap to record, Micphoner.Send to send).
    static Part OnlineGui(System.Type gui, System.Type awards, params Part[] boards)
    {
        return Part.Of(gui, boards,
            Part.Of(typeof(Panel_RoundChange)), Part.Of(typeof(Panel_Game_PlayerChange)), Part.Of(typeof(Game_Center_Score)),
            Part.Of(typeof(Panel_GameOption)),
            Part.Of(typeof(Panel_OnlineGame_Result), Part.Off, Part.Of("Left", typeof(OnlineResultPlayerItem)), Part.Of("Right", typeof(OnlineResultPlayerItem)),
                Part.Of("Micphoner", typeof(Micphoner), typeof(MicphoneUtil), typeof(UnityEngine.AudioSource), typeof(UISprite), typeof(UnityEngine.BoxCollider2D))),
            Part.Of("Awards", awards),
            Part.Of("_OnlineBoard", typeof(OnlineBoard), typeof(UITexture), Part.Many(85, typeof(UISprite))),
            Part.Of("_RealTimeStats", typeof(Online_realtimestats)));
    }
}
