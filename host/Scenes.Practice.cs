// The scenes of the practice games: Count Up, Cricket Count Up, Half It, the target challenges (Bull, T20, Hat,
// White Horse, Choice with its TargetSelect scene), Shoot Force and Beyond Top.
using DRAVOVIA.Game;
using DRAVOVIA.Game.BeyondTop;
using DRAVOVIA.Game.CountUp;
using DRAVOVIA.Game.CricketCountUp;
using DRAVOVIA.Game.HalfIt;
using DRAVOVIA.Game.TargetShoot.BullChallenge;
using DRAVOVIA.Game.TargetShoot.Choice;
using DRAVOVIA.Game.TargetShoot.Hat;
using DRAVOVIA.Game.TargetShoot.Horse;
using DRAVOVIA.Game.TargetShoot.T20Challenge;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.BeyondTop;
using DRAVOVIA.Game.UI.Challenge;
using DRAVOVIA.Game.UI.CountUp;
using DRAVOVIA.Game.UI.CricketCountUp;
using DRAVOVIA.Game.UI.HalfIt;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.UI.TargetShoot;
using DRAVOVIA.Game.UI.TargetShoot.BullChallenge;
using DRAVOVIA.Game.UI.TargetShoot.Choice;
using DRAVOVIA.Game.UI.TargetShoot.Hat;
using DRAVOVIA.Game.UI.TargetShoot.Horse;
using DRAVOVIA.Game.UI.TargetShoot.T20;
using DRAVOVIA.Game.UI.TargetShooting;
using System.Linq;
using static TeldaDor.GameJudge;
using AwardType = DRAVOVIA.Game.BaseAwardControllor.AwardType;

public static partial class Scenes
{
    static partial void DefinePractice()
    {
        // Count Up: the scene the game select loads (CommonConstants.SceneName.CountUpGame).
        Scene("CountUpGame", Part.Of(typeof(CountUpGameController)),
            Gui(typeof(CountUpGUIController), typeof(CountUpResultScoreItem), typeof(CountUpAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Scoreboard)), Part.Of(typeof(Panel_Game_Playersboard))),
            Effects(typeof(NomalEffectControllor)));
        // Cricket Count Up: the round's target and its board, a row of marks per round.
        Scene("CricketCountUp", Part.Of(typeof(CricketCountUpGameController)),
            Gui(typeof(CricketCountUpGUIController), typeof(CricketCountUpResultScoreItem), typeof(CricketCountUpAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(CricketCountUpPlayersBoard)),
                Part.Of(typeof(Panel_CricketCountUpScoreBoard), Part.Many(8, typeof(DRAVOVIA.Game.UI.StandardCR.StandardCRScoreBoardItem))),
                Part.Of(typeof(CricketCountUp_Target), Part.Of("targetPointTransform", Part.Many(8, typeof(UITexture))))),
            Effects(typeof(NomalEffectControllor)));
        // Half It: the round's target and its board.
        Scene("HalfIt", Part.Of(typeof(HalfItGameController)),
            Gui(typeof(HalfItGUIController), typeof(HalfItResultScoreItem), typeof(HalfItAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(HalfItPlayersBboard)), Part.Of(typeof(Panel_HalfItScoreBoard)),
                Part.Of(typeof(HalfIt_Target), Part.Of("targetPointTransform", Part.Many(9, typeof(UITexture))))),
            Effects(typeof(NomalEffectControllor)));
        // The target challenges: the areas or awards each counts, as its prefab names them.
        Scene("BullChallenge", Part.Of(typeof(BullChallenge_GameController), ("_TargetArears", new[] { DartsAreaNames.Double_Bull, DartsAreaNames.Single_Bull })),
            Challenge(typeof(BullChallenge_GUIControllor), typeof(BullChallengeResultScoreItem), typeof(NomalAwardControllor),
                typeof(Panel_BullChallenge_Dartsboard), Part.Of(typeof(Panel_BullChallenge_Scoreboard), Part.Many(8, typeof(TargetShootScoreBoardItem)))));
        Scene("T20Challenge", Part.Of(typeof(T20Challenge_GameController), ("_TargetArears", new[] { DartsAreaNames.TripleTwenty })),
            Challenge(typeof(T20Challenge_GUIControllor), typeof(T20ChallengeResultScoreItem), typeof(NomalAwardControllor),
                typeof(Panel_T20Challenge_Dartsboard), Part.Of(typeof(Panel_T20Challenge_Scoreboard), Part.Many(8, typeof(TargetShootScoreBoardItem)))));
        // Choice: the one area picked on the TargetSelect scene (GM.DBM.AreaKey) takes the first slot.
        Scene("ChoiceChallenge", Part.Of(typeof(ChoiceChallenge_GameController), ("_TargetArears", new[] { DartsAreaNames.TripleTwenty })),
            Challenge(typeof(ChoiceChallenge_GUIControllor), typeof(ChoiceChallengeResultScoreItem), typeof(NomalAwardControllor),
                typeof(Panel_ChoiceChallenge_Dartsboard), Part.Of(typeof(Panel_ChoiceChallenge_Scoreboard), Part.Many(8, typeof(TargetShootScoreBoardItem)))));
        Scene("HatChallenge", Part.Of(typeof(HatChallenge_GameController), ("_TargetAwards", new[] { AwardType.HatTrick })),
            Challenge(typeof(HatChallenge_GUIConctrollor), typeof(HatChallengeResultScoreItem), typeof(TargetShootingAwardControllor),
                typeof(Panel_HatChallenge_Dartsboard), Part.Of(typeof(Panel_HatChallenge_Scoreboard), Part.Many(8, typeof(TargetShoot_ScoreBoardItem))),
                Part.Of(typeof(HatBullAnimation))));
        Scene("HorseChallnege", Part.Of(typeof(HorseChallenge_GameController), ("_TargetAwards", new[] { AwardType.WhiteHorse })),
            Challenge(typeof(HorseChallenge_GUIControllor), typeof(HorseChallengeResultScoreItem), typeof(TargetShootingAwardControllor),
                typeof(Panel_HorseChallenge_Dartsboard), Part.Of(typeof(Panel_HorseChallenge_Scoreboard), Part.Many(8, typeof(TargetHorse_ScoreBoardItem))),
                Part.Of(typeof(HorseHitAnimation))));
        // The Choice challenge's target pick: a hit on a double or triple picks it, BTN@ or the next button
        // starts the game. The board shows one area per DartsAreaNames value, in the enum's order.
        Scene("TargetSelect", Root(typeof(TargetShootingUIManager),
            Part.Of(typeof(Panel_TargetSet),
                Part.Of("_TargetSprite", Part.Of(typeof(UISprite))),
                Part.Of("nextbutton", typeof(UnityEngine.BoxCollider), Part.Of(typeof(UISprite))),
                Part.Of("targetBoard", typeof(TargetBoard), Part.Many(System.Enum.GetValues(typeof(DartsAreaNames)).Length, typeof(UISprite)))),
            Part.Of(typeof(FadeOutContainer), Part.Of("FadeOut", typeof(UITexture)))));
        // Shoot Force: the board of the twenty numbers still to hit, the bonus counters and the animations.
        Scene("ShootForce", Part.Of(typeof(ShootForceGameController)),
            Gui(typeof(ShootForceGUIController), typeof(ShootForceResultScoreItem), typeof(NomalAwardControllor),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(ShootForceScoreBoard)), Part.Of(typeof(Panel_Game_Playersboard)),
                Part.Of(typeof(ShootForcePanelManager),
                    Part.Of("mShootForceTargetBoard", typeof(ShootForceTargetBoard), Part.Each("name", System.Linq.Enumerable.Range(1, 20).Select(i => (object)("Target_" + i)), typeof(ShootForceTarget)))),
                Part.Of(typeof(ShootForceAnimationPanelManager))),
            Effects(typeof(NomalEffectControllor)));
        // Beyond Top: a player item with its hearts, a clear/miss mark per round.
        Scene("BeyondTop", Part.Of(typeof(BeyondTopGameController)),
            Gui(typeof(BeyondTopGUIController), typeof(BeyondTopResultScoreItem), typeof(CountUpAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(BeyondTopScoreBoard), Part.Many(8, typeof(BeyondTopScoreitem))),
                BeyondTopSeats()),
            Effects(typeof(NomalEffectControllor)));
    }

    // A target challenge's frame: its GUI with its darts board, score board and the common players board.
    static Part[] Challenge(System.Type gui, System.Type resultItem, System.Type awards, System.Type darts, params Part[] boards)
    {
        Part[] more = new Part[boards.Length + 2];
        more[0] = Part.Of(darts);
        more[1] = Part.Of(typeof(Panel_Game_Playersboard));
        boards.CopyTo(more, 2);
        return new[] { Gui(gui, resultItem, awards, more), Effects(typeof(NomalEffectControllor)) };
    }

    // Beyond Top's players board: its player items carry the hearts (a grid of six).
    static Part BeyondTopSeats()
    {
        System.Collections.Generic.List<object> seats = new System.Collections.Generic.List<object> { typeof(Panel_Game_Playersboard) };
        foreach (string seat in new[] { "Single", "Double_Left", "Double_Right", "3More" })
        {
            seats.Add(("_Pre_Player_" + seat, Part.Of("Player_" + seat, typeof(BeyondTopPlayerItem),
                Part.Of("heartGrid", typeof(PlayerHeartGrid), Part.Of("_HeartGrid", typeof(UIGrid), Part.Many(6, typeof(UISprite)))))));
        }
        return Part.Of(seats.ToArray());
    }
}
