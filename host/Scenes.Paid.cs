// The paid games' scenes (Spider, Pirates, Multiple Cricket, Fun Mission, Rotation, Hyper Bull, Treasure Hunt,
// Tic-Tac-Toe, Arrange Practice). Unity keeps these scenes in each game's downloaded asset bundle, so a scene
// loads only while the game's bundle is loaded (DBM.LoadGame after the download), as in Unity.
using System.Collections.Generic;
using System.Linq;
using DRAVOVIA.Game;
using DRAVOVIA.Game.Condition;
using DRAVOVIA.Game.CricketCountUp;
using DRAVOVIA.Game.HyperBull;
using DRAVOVIA.Game.MultipleCricket;
using DRAVOVIA.Game.Pairates;
using DRAVOVIA.Game.Rotation;
using DRAVOVIA.Game.Spider;
using DRAVOVIA.Game.TicTacToe;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.Condition;
using DRAVOVIA.Game.UI.CricketCountUp;
using DRAVOVIA.Game.UI.HyperBull;
using DRAVOVIA.Game.UI.MultipleCricket;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.UI.Pairates;
using DRAVOVIA.Game.UI.Rotation;
using DRAVOVIA.Game.UI.Spider;
using DRAVOVIA.Game.UI.TicTacToe;
using DRAVOVIA.Game.UI.Treasure;
using DRAVOVIA.Game.UI.ZeroOne;
using UnityEngine;
using static TeldaDor.GameJudge;

public static partial class Scenes
{
    // The game (its bundle "<id>.assetBundle") that holds each paid scene.
    static readonly Dictionary<string, int> sInBundle = new Dictionary<string, int>();

    static partial void DefinePaid()
    {
        // Spider: the monsters' spawn points, the list of monsters killed, the rounds' board.
        PaidScene("SpiderGame", 8046, Part.Of(typeof(SpiderGameController)),
            Gui(typeof(SpiderGUIController), typeof(SpiderResultScoreItem), typeof(NomalAwardControllor),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Playersboard)),
                Part.Of(typeof(Panel_SpiderScoreBoard), Part.Many(8, typeof(Spider_ScoreBoardItem))),
                Part.Of(typeof(SpiderList))),
            Effects(typeof(NomalEffectControllor)));
        // Pirates: the ships, the aim, the bonus chest; the rounds' board marks each dart.
        PaidScene("Pirates", 8047, Part.Of(typeof(PairatesGameController)),
            Gui(typeof(PairatesGUIController), typeof(PairatesResultScoreItem), typeof(NomalAwardControllor),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Playersboard)),
                Part.Of(typeof(Panel_Pairates_ScoreBoard), Part.Many(8, typeof(PairatesScoreBoardItem)))),
            Effects(typeof(NomalEffectControllor)));
        // Multiple Cricket: the round's target on the board, its bonus and the Cricket Count Up boards.
        PaidScene("MultipleCricket", 8048, Part.Of(typeof(MultipleCricketGameController)),
            Gui(typeof(MultipleCricketGUIController), typeof(CricketCountUpResultScoreItem), typeof(CricketCountUpAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard), Part.Of(typeof(MultipleCRDartsBoard))), Part.Of(typeof(Panel_Game_Playersboard)),
                Part.Of(typeof(MultipleCricketScoreBoard)), Part.Of("_CenterScore", typeof(MultipleCRCenterScore)), Board("_TargetBoard")),
            Effects(typeof(NomalEffectControllor)));
        // Fun Mission: a mission per turn (copied from the mission prefabs), the timer, the lives.
        PaidScene("FunMission", 8049, Part.Of(typeof(FunMissionGameController)),
            Gui(typeof(FunMissionGUIController), typeof(FunMissionResultScoreItem), typeof(NomalAwardControllor),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Playersboard)), Part.Of(typeof(Panel_Game_Scoreboard)),
                Part.Of("_Timer", typeof(UILabel), typeof(AudioSource)), Part.Of("_MissionLabel", typeof(UILabel), typeof(UILocalize)),
                Part.Of("_DoublesResultBoard", typeof(Panel_DoublesGameResult), Part.Off, ("_Pre_ScoreContainer", Part.Of(typeof(FunMissionDoublesResultScoreItem))))),
            Effects(typeof(NomalEffectControllor)));
        // Rotation: the number to hit on the board and the rounds' scores.
        PaidScene("Rotation", 8050, Part.Of(typeof(RotationGameController)),
            Gui(typeof(RotationGUIController), typeof(RotationResultScoreItem), typeof(CricketCountUpAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Playersboard)), Part.Of(typeof(MultipleCricketScoreBoard)),
                Part.Of(typeof(RotationBoard), Board("_Board"))),
            Effects(typeof(NomalEffectControllor)));
        // Hyper Bull: the Cricket Count Up boards (rounds' scores, result items, awards) and the bull animation.
        PaidScene("HyperBull", 8052, Part.Of(typeof(HyperBullGameController)),
            Awards(Gui(typeof(HyperBullGUIController), typeof(CricketCountUpResultScoreItem), typeof(CricketCountUpAwardController),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_Game_Playersboard)), Part.Of(typeof(MultipleCricketScoreBoard)),
                Part.Of(typeof(HatBullAnimation))), ("_HyperBull", true)),
            Effects(typeof(NomalEffectControllor)));
        // Treasure Hunt: the 81 cells of the board, the players' shields and skulls.
        PaidScene("TreasureHunt", 8053, Part.Of(typeof(DRAVOVIA.Game.Treasure.TreasureHuntGameController)),
            Gui(typeof(TreasureHuntGUIController), typeof(TreSureHuntResultScoreitem), typeof(NomalAwardControllor),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(Panel_TresureHuntPlayerBoard)), Part.Of(typeof(Panel_Game_Scoreboard)),
                Part.Of("TresureBoard", Part.Many(81, typeof(TresureHuntHitAreaItem), typeof(UISprite))), Part.Of(typeof(Tresurehunt3DAnimation))),
            Effects(typeof(NomalEffectControllor)));
        // Tic-Tac-Toe: the two centre boards (9 and 16 squares), the two players.
        PaidScene("TicTacToe", 8054, Part.Of(typeof(TicTacToeGameController)),
            Gui(typeof(TicTacToeGUIController), typeof(TicTacToeResultItem), typeof(NomalAwardControllor),
                Part.Of(typeof(Panel_Game_Dartsboard)), Part.Of(typeof(TicTacToePlayerBoard)), Part.Of(typeof(Panel_Game_Scoreboard)),
                Part.Of("_CenterBoard", Blocks(9), Blocks(16))),
            Effects(typeof(NomalEffectControllor)));
        // Arrange Practice: its data, the menu of modes (with the soft/hard choice, the weekly rankings) and the modes, each with its
        // own keypad and result, hidden until started (tap UIButton.OnClick <mode>): then it takes the board's hits.
        PaidScene("ArrangePractice", 8051, Part.Of("Data", typeof(ArrangePracticeDataManager), typeof(CoinGameSoundManager)),
            Part.Of(typeof(ArrangePracticeMenuController),
                Part.Of("buttonGrid", typeof(UIGrid), new[] { "Endless", "TimeAttack", "NumberCalculation", "TimeAttackNumberCalculation", "ArrangeStudy", "Advanced" }
                    .Select(b => Part.Of(b, typeof(UIButton), typeof(UISprite))).ToArray()),
                Part.Of("optionDialog", typeof(ArrangePracticeOptionDialog),
                    Part.Of("buttonGrid", typeof(UIGrid), new[] { "SoftMode", "HardMode", "SeparateBull" }
                        .Select(b => Part.Of(b, typeof(UIButton), typeof(UISprite), Part.Of("Label", typeof(UILabel)), Part.Of("Description", typeof(UILabel), typeof(UILocalize)))).ToArray())),
                // The weekly ranking: a button per score type uploaded (named by it, as OpenRanking reads it), its page closed.
                new[] { "501", "502", "503", "504" }.Select(b => Part.Of(b, typeof(UIButton), typeof(UISprite))).ToArray(),
                Part.Of(typeof(ArrangeRankingPanel), Part.Off)),
            Part.Of(typeof(EndlessAdvancedController), Part.Off, Keypad(), Part.Of("result", typeof(EndlessAdvancedResult), typeof(UIPanel))),
            Part.Of(typeof(TimeAttackController), Part.Off, Keypad(), Part.Of(typeof(TimeAttackResult))),
            Part.Of(typeof(NumberCalculationController), Part.Off),
            Part.Of(typeof(TimeAttackNumberCalculationController), Part.Off, Part.Of(typeof(TimeAttackResult), ("_NumberCalculation", true))),
            Part.Of(typeof(ArrangeStudyController), Part.Off));
    }

    // A mode's keypad: the darts of the round in three circles, the small board beside it.
    static Part Keypad()
    {
        return Part.Of("keyBoard", typeof(ArrangePracticeKeyBoard), Part.Of("resultCircleGrid", typeof(UIGrid)), Part.Of(typeof(KeyDartsBoard)));
    }

    static void PaidScene(string name, int gameId, params object[] parts)
    {
        sInBundle[name] = gameId;
        Scene(name, parts);
    }

    // Whether the scene can load: a scene of a paid game only while its downloaded bundle is loaded.
    static bool BundleLoaded(string scene)
    {
        if (!sInBundle.TryGetValue(scene, out int id) || AssetBundle.GetAllLoadedAssetBundles().Any(b => b.name == id + ".assetBundle"))
        {
            return true;
        }
        Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        return false;
    }

    // The GUI's award controller as the mode's prefab sets it.
    static Part Awards(Part gui, params (string, object)[] values)
    {
        gui.Children.Find(c => c.Name == "Awards").Values.AddRange(values);
        return gui;
    }

    static Part Board(string name)
    {
        return Prefabs.Board(name);
    }

    // A Tic-Tac-Toe centre board of n squares.
    static Part Blocks(int n)
    {
        return Part.Of("Board" + n, typeof(TicTacToeCenterBoard), Part.Of("_TargetBlockGrid", typeof(UIGrid), Part.Many(n, typeof(TicTacToeBlock))));
    }
}
