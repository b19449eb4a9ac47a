// The scenes of Standard Cricket, the animal battles and the medley (cork, match-up, result).
using DRAVOVIA.Game;
using DRAVOVIA.Game.AnimalCR;
using DRAVOVIA.Game.AnimalZeroOne;
using DRAVOVIA.Game.StandardCR;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.AnimalCR;
using DRAVOVIA.Game.UI.AnimalZeroOne;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.UI.StandardCR;
using DRAVOVIA.Game.UI.ZeroOne;
using DRAVOVIA.Game.ZeroOne;
using UnityEngine;

public static partial class Scenes
{
    static partial void DefineZeroOneCricket()
    {
        // Cricket: the controller with its score judge and handicap; the GUI's boards, the centre
        // marks (four containers of seven targets) and the close lines; the count award's grid.
        Part gui = Gui(typeof(StandardCRGUIManager), typeof(StandardCRResultScoreItem), typeof(StandardCRAwardController),
            Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_StandardCR_ScoreBoard)), Part.Of(typeof(Panel_Game_Playersboard)),
            CenterMarks(typeof(StandardCRCenterScore)), Part.Of(typeof(CloseLine), typeof(UIGrid), Part.Many(7, typeof(UISprite))));
        gui.Children.Find(c => c.Name == "Awards").Children.Add(Part.Of(typeof(StandardCRCountAwardController), Part.Of(typeof(UIGrid), Part.Many(3, typeof(UISprite)))));
        Part effects = Effects(typeof(StandardCREffectController));
        effects.Children.AddRange(new[] { Part.Of("center1"), Part.Of("center2"), Part.Of("center3") });
        Scene("StandardCR", Part.Of(typeof(StandardCRGameController), Part.Of(typeof(StandardCRScoreJudge)), Part.Of(typeof(CRAutoHandicap))), gui, effects);

        // Animal battle: the ready page (who throws first, which game), then the 01 or cricket game
        // against the animal: the controller with the AI and its tables, the GUI with the virtual
        // board the animal's darts show on (a mark per board area).
        Scene("AnimalButtleReady", Root(typeof(AnimalButtleReadyUIManager),
            Part.Of("playerWindow", typeof(AnimalButtleReadyPlayerWindow)), Part.Of("animalWindow", typeof(AnimalButtleReadyAnimalWindow)),
            Part.Of("gameSelectButtonObject"), Part.Of("_MedleyGameSelect", Part.Off), Part.Of("_01GameSelect", Part.Off), Part.Of("_ChoiceGameSelect", Part.Off),
            Part.Of(typeof(FadeOutContainer), Part.Of("FadeOut", typeof(UITexture)))));
        Scene("AnimalZeroOne", Part.Of(typeof(AnimalZeroOne_GameController), Part.Of(typeof(AnimalZeroOneAI), Part.Of(typeof(AnimalZeroOneData)))),
            AnimalGui(Gui(typeof(AnimalZeroOne_GUIController), typeof(AnimalZeroOneResultScoreItem), typeof(ZeroOneAwardController),
                Part.Of(typeof(Panel_ZeroOne_DartsBoard)), Part.Of(typeof(Panel_AnimalZeroOneScoreBoard)), Part.Of(typeof(Panel_AnimalZeroOne_PlayersBboard)))),
            Effects(typeof(NomalEffectControllor)));
        Part animalCR = AnimalGui(Gui(typeof(AnimalCRGUIController), typeof(StandardCRResultScoreItem), typeof(StandardCRAwardController),
            Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_StandardCR_ScoreBoard)), Part.Of(typeof(AnimalCRPlayersBoard)),
            CenterMarks(typeof(StandardCRCenterScore)), Part.Of(typeof(CloseLine), typeof(UIGrid), Part.Many(7, typeof(UISprite)))));
        animalCR.Children.Find(c => c.Name == "Awards").Children.Add(Part.Of(typeof(StandardCRCountAwardController), Part.Of(typeof(UIGrid), Part.Many(3, typeof(UISprite)))));
        Scene("AnimalStandardCR", Part.Of(typeof(AnimalCRGameController), Part.Of(typeof(AnimalCRScoreJudge)), Part.Of(typeof(AnimalCRAI), Part.Of(typeof(AnimalCRData)))),
            animalCR, effects);
        // The animal medley's result: who won, and each side's legs.
        Scene("AnimalButtleResult", Root(typeof(AnimalButtleResultUIManager), Part.Of("resultSprite", typeof(UISprite), typeof(UILocalize)),
            Part.Of(typeof(AnimalNextDialog), Part.Off), Part.Of(typeof(ErrorDialog), Part.Off),
            Part.Of(typeof(UIGrid), Part.Many(2, typeof(AnimalMedleyResultPlayerWindow))), Part.Of(typeof(UIGrid), typeof(MedleyResultScoreContainerGrid))));
        DefineMedley();
    }

    static void DefineMedley()
    {
        // The cork: a window per side the roulette runs over (tap one to throw first), then the start
        // button (or BTN@); for a choice leg the game buttons. The match-up shows the two sides for
        // three seconds; the result shows each side's legs and the winner.
        Scene("MedleyCork", Root(typeof(MedleyMatchModeUIManager),
            Part.Of(typeof(MedleyReferee), Part.Of("matchModeGrid", typeof(UIGrid), typeof(MedleyModeGrid)), Part.Of(typeof(MedleyGameStartButton), typeof(UISprite), typeof(BoxCollider)),
                Part.Of(typeof(MedleyGameSelectButtonGrid), Part.Each("_SelectGameName", new object[] { "501", "701", "901", "1101", "StandardCR" }, typeof(MedleyGameSelectButton))),
                Part.Of("CorkLabel"), Part.Of("FirstLabel")),
            Part.Of(typeof(FadeOutContainer), Part.Of("FadeOut", typeof(UITexture)))));
        Scene("MedleyMatchUp", Part.Of(typeof(MedleyMatchUpUIManager)), Part.Of(typeof(UIGrid), typeof(MedleyMatchUpGrid)),
            Part.Of(typeof(FadeOutContainer), Part.Of("FadeOut", typeof(UITexture))));
        Scene("MedleyResult", Part.Of(typeof(MedleyResultUIManager), Part.Of(typeof(MedleyNextDialog), Part.Off), Part.Of(typeof(ErrorDialog), Part.Off)),
            Part.Of(typeof(UIGrid), typeof(MedleyResultPlayerWindowGrid)), Part.Of(typeof(UIGrid), typeof(MedleyResultScoreContainerGrid)));
    }

    // An animal game's GUI: the animal's result board, and the virtual board and aim marks its darts show on.
    static Part AnimalGui(Part gui)
    {
        gui.Children.Find(c => c.Components.Contains(typeof(Panel_Game_Result))).Components[0] = typeof(Panel_AnimalGame_Result);
        gui.Children.Add(Part.Of("_AnimalBoard", typeof(OnlineBoard), typeof(UITexture), Part.Many(85, typeof(UISprite))));
        gui.Children.Add(Part.Of("_ThrowPoint", typeof(AnimalThrowPoint), Part.Many(85, typeof(UISprite))));
        return gui;
    }

    // The centre marks: a container per seat, each a grid of the seven targets' mark sprites.
    static Part CenterMarks(System.Type center)
    {
        return Part.Of(center, Part.Many(4, typeof(StandardCR_ScoreContainer),
            Part.Of("mGrid", typeof(UIGrid), Part.Many(7, typeof(UISprite)))));
    }
}
