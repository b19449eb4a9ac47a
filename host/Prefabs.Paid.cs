// What the paid games' prefabs hold (Spider, Pirates, Multiple Cricket, Fun Mission, Rotation, Hyper Bull,
// Treasure Hunt, Tic-Tac-Toe, Arrange Practice).
using System.Linq;
using DRAVOVIA.Game.CricketCountUp;
using DRAVOVIA.Game.UI.Pairates;
using UnityEngine;
using static TeldaDor.GameJudge;

public static partial class Prefabs
{
    static partial void DefinePaid()
    {
        // The buy pages: the price (twice), six pictures of the game (per game on game select), the preview
        // movie on its texture, the title translated, the rules page (closed).
        foreach (string page in new[] { "Panel_GameDetail", "Panel_TopGameDetail" })
        {
            Add(page + "._lab_cost", Items(2));
            Add(page + "._txt_game_thumbnails", Items(6));
            Add(page + "._PreviewMovie", Holding(typeof(MediaPlayerCtrl), typeof(UITexture)));
            Add(page + "._BuyGameTitle", Holding(typeof(UILabel), typeof(UILocalize)));
        }
        foreach (string pictures in new[] { "_Spidertexter", "_Piratestexter", "_MultipleCRtexter", "_Funmissiontexter", "_Rotationtexter", "_Tresurhunttexter", "_HyperBulltexter", "_TicTacToeBulltexter" })
        {
            Add("Panel_GameDetail." + pictures, Items(6));
        }
        Add("Panel_TopGameDetail._Arrangetexter", Items(6));
        Add("Panel_GameDetail._Panel_Rules", Off);
        // Multiple Cricket's board: eight rounds' scores.
        Add("MultipleCricketScoreBoard._Lab_Rounds", Items(8));
        Add("MultipleCricketScoreBoard._Lab_Scores", Items(8));
        // Spider: the checkout tables (Resources/Arrange, one per out rule) decide which targets can be
        // finished; eight monsters (each with its display and its own animator, and the fire of its death)
        // and their spawn points; the monsters killed; the rounds' board with a clear and a miss anchor.
        foreach (string table in new[] { "OpenOut", "DoubleOut", "MasterOut", "SepaBullOpenOut", "SepaBullDoubleOut", "SepaBullMasterOut" })
        {
            Add("SpiderGameController._" + table, (owner, field) => Resources.Load<TextAsset>("Arrange/" + table));
        }
        Add("SpiderGameController._SpidersSpawn", Items(8));
        Add("SpiderGameController._SpiderObjects", Copies(8, Part.Of("Spider", typeof(Animator), Part.Of("Model", typeof(Animator)), Part.Of("DeathFire", Part.Off))));
        Add("SpiderList.Fireposition", Items(8));
        Add("Panel_SpiderScoreBoard._Lab_Rounds", Items(8));
        // Pirates: three ships, the chest, the smoke of a hit ship, the attacks and the aim (animated); the
        // rounds' board marks each dart at its anchor: a double bull, a single bull or a miss mark.
        Add("PairatesGameController._PiratesObjects", Copies(3, Part.Of("Ship", typeof(Animator))));
        Add("PairatesGameController._ChestObject", Template(Part.Of("Chest", typeof(Animator))));
        Add("PairatesGameController._Smokes", Items(3));
        Add("PairatesGameController._PlayerAttack", Holding(typeof(Animator)));
        Add("PairatesGameController._PiratesAttack", Holding(typeof(Animator)));
        Add("PairatesGUIController._Aiming", Holding(typeof(Animator)));
        Add("PairatesGUIController._Miss_ShotSpawn", Items(4));
        Add("Panel_Pairates_ScoreBoard._Lab_Rounds", Items(8));
        Add("PairatesScoreBoardItem._Item", (owner, field) => new PairatesScoreBoardItem.ScoreBoardItem
        {
            _TargetName = new[] { DartsAreaNames.Double_Bull, DartsAreaNames.Single_Bull },
            _Pre_Mark = new[] { "DBull", "SBull", "Miss" }.Select(m => Part.Of(m, typeof(UISprite)).MakePrefab()).ToArray(),
            _Anchor = Enumerable.Range(0, 3).Select(i => Resources.NewPlaceholder("Anchor" + i, owner.gameObject).transform).ToArray(),
        });
        // Multiple Cricket: the eight rounds' targets.
        Add("MultipleCRDartsBoard._Targets", Items(8));
        // Fun Mission: the nine missions (GetScore ... HitBoardTarget, in the order of their type 1-9), each
        // a panel that fades out on a miss and has its neon; the lives (ten bars), the neons, the plate
        // that names the mission.
        Add("FunMissionGUIController._FunmissionGame", (owner, field) => new[]
        {
            Mission(typeof(GetScore)), Mission(typeof(HitTarget)), Mission(typeof(CountDown)), Mission(typeof(HalfBomb), typeof(AudioSource)),
            Mission(typeof(Calculation)), Mission(typeof(Multiple)),
            Mission(typeof(SlotGame), Reel("LeftSlot"), Reel("CenterSlot"), Reel("RightSlot")),
            Mission(typeof(FindAnAnimal)), Mission(typeof(HitBoardTarget), Board("_Board")),
        }.Select(m => m.MakePrefab()).ToArray());
        Add("FunMissionGame.Neon", Holding(typeof(Animator)));
        Add("CountDown._hitlabel", Items(3));
        Add("HalfBomb._Bomb", Items(2));
        Add("HalfBomb._bomblabel", Items(2));
        Add("FindAnAnimal._Window", Items(3));
        Add("FindAnAnimal._arealabel", Items(3));
        Add("Multiple.GridSetting", Items(6));
        Add("FunMissionGUIController._LifeBar", Items(10));
        Add("FunMissionGUIController._LifeAnimation", Holding(typeof(Animator)));
        Add("FunMissionGUIController._CenterNeon", Holding(typeof(Animator)));
        Add("FunMissionGUIController._TimeNeon", Holding(typeof(Animator)));
        Add("FunMissionGUIController._FunMissionPlate", Template(Part.Of("Plate", typeof(FunMissionPlate), Part.Of(typeof(UILabel), typeof(UILocalize)))));
        // Treasure Hunt: a player item (shields, skulls, scores drained) per player; the chests, gold and
        // skulls that show what a cell held, with their plus or minus effect.
        Add("Panel_TresureHuntPlayerBoard._Pre_Player_3More", Template(Part.Of("Player_3More", typeof(DRAVOVIA.Game.UI.TresureHuntPlayerItem))));
        Add("TresureHuntPlayerItem.DrainScore", Template(Part.Of("DrainScore", Part.Of(typeof(UILabel)))));
        Add("TresureHuntPlayerItem._ShildItem", Template(Part.Of("Shield", typeof(Animator))));
        Add("TreasureHuntGUIController._GetScore", Template(Part.Of("GetScore", typeof(TreasureGetScore), Part.Of(typeof(UISprite)))));
        foreach (string item in new[] { "Chest_1", "Chest_2", "Chest_3", "Chest_5", "Diamond", "Gold", "Skeleton_White", "Skeleton_Purple", "Skeleton_Red" })
        {
            Add("Tresurehunt3DAnimation." + item, Template(Part.Of(item, typeof(ShowTresureEffect))));
        }
        // Tic-Tac-Toe: a square's marks (three shown before it is claimed, seven in the eight-mark mode).
        Add("TicTacToeBlock._Player1MarkGrid", (owner, field) => Get(Part.Of("_Player1MarkGrid", typeof(UIGrid), Part.Many(3, typeof(UISprite))).MakePrefab(owner.gameObject), field.FieldType));
        Add("TicTacToeBlock._Player1_EightMarkGrid", (owner, field) => Get(Part.Of("_Player1_EightMarkGrid", typeof(UIGrid), Part.Many(7, typeof(UISprite))).MakePrefab(owner.gameObject), field.FieldType));
        Add("TicTacToeBlock._Player2MarkArray", Items(3));
        Add("TicTacToeBlock._Player2_EightMarkArray", Items(7));
        // Tic-Tac-Toe: the two players' items, the four backgrounds, the winner's animation.
        // (the board shows these two items themselves, not copies)
        Add("TicTacToePlayerBoard._Pre_Player_Double_Left", Made(Part.Of("Player_Double_Left", typeof(DRAVOVIA.Game.UI.TicTacToePlayerItem))));
        Add("TicTacToePlayerBoard._Pre_Player_Double_Right", Made(Part.Of("Player_Double_Right", typeof(DRAVOVIA.Game.UI.TicTacToePlayerItem))));
        Add("TicTacToeGUIController._Bgs", Items(4));
        Add("TicTacToeGUIController._WinnerAnimation", Template(Part.Of("Winner", Part.Of(typeof(TicTacToeWinAnimation)))));
        Add("TicTacToeWinAnimation._DefaultPortraits", Items(4));
        // Arrange Practice: its item on Home (the paid game's state and download progress); a keypad's dart circle, the keys and the board of the number modes (a marker per
        // target index, 1-85), the results' items, the ratings' colours (1-5), the miss tips (1-3).
        Add("TopGameManager._CurrentGameItem", (owner, field) => new[] { Part.Of("ArrangePractice", typeof(DRAVOVIA.Main.UI.TopGameItem), ("_GameId", 8051), ("_IsAssetbundleType", true))
            .MakePrefab(owner.gameObject).GetComponent<DRAVOVIA.Main.UI.TopGameItem>() });
        Add("ArrangePracticeKeyBoard.resultCirclePrefab", Template(Part.Of("Circle", typeof(ArrangePracticeScoreCircle))));
        sByName["keyboardButtonPrefab"] = Template(Part.Of("Key", typeof(UIButton), typeof(UISprite), Part.Of(typeof(UILabel))));
        sByName["numberCalculationBoardPrefab"] = Template(Part.Of("Board", typeof(NumberCalculationBoard), Part.Many(85, typeof(UISprite), typeof(UILabel))));
        Add("EndlessAdvancedResult.circleResultPrefab", Template(Part.Of("Circle", typeof(UISprite), Part.Of(typeof(UILabel)))));
        Add("EndlessAdvancedController._GameResults", Items(2));
        Add("ArrangeMissTip._Tips", Items(3));
        Add("TimeAttackResult._ResultColor", Items(5));
        Add("TimeAttackResult.timeAttackController", (owner, field) => owner.GetComponentInParent(field.FieldType));
        Add("TimeAttackResult.timeattacknumberCalculationController", (owner, field) => owner.GetComponentInParent(field.FieldType));
        Add("TimeAttackResult.resultadviceLabel", Holding(typeof(UILabel), typeof(UILocalize)));
        // The weekly ranking's rows (copies of a row, laid out by the grid); a row's colours by rank (1-3, then the rest).
        Add("ArrangeRankingPanel._RankingItem", Template(Part.Of("RankingItem", typeof(RankingItem))));
        Add("RankingItem._bgColor", Items(4));
        Add("RankingItem._CrownColor", Items(4));
    }

    // A Fun Mission panel: the mission, its widget and the fade its miss starts.
    static Part Mission(System.Type mission, params object[] more)
    {
        return Part.Of(new object[] { mission.Name, mission, typeof(UIWidget), Part.Of("Fade", typeof(TweenAlpha)) }.Concat(more).ToArray());
    }

    // A slot reel: a digit per child, named by the digit, centred on the one shown.
    static Part Reel(string name)
    {
        return Part.Of(name, typeof(UIGrid), typeof(UICenterOnChild), Part.Many(10, typeof(UILabel)));
    }

    // A board that lights areas: a child per DartsAreaNames value, in the enum's order.
    public static Part Board(string name)
    {
        return Part.Of(name, typeof(OnlineBoard), typeof(UITexture), Part.Many(System.Enum.GetValues(typeof(DartsAreaNames)).Length, typeof(UISprite)));
    }

    // n prefabs made from the part (the code copies them).
    static Fill Copies(int n, Part part)
    {
        return (owner, field) => Enumerable.Range(0, n).Select(i => part.MakePrefab()).ToArray();
    }
}
