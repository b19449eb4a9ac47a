// What the prefabs of Standard Cricket, the animal battles and the medley hold.
using System.Linq;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.StandardCR;
using DRAVOVIA.Game.UI.ZeroOne;
using UnityEngine;

public static partial class Prefabs
{
    static partial void DefineZeroOneCricket()
    {
        // An award's movie takes itself away after playing (AwardEffect), which ends Award.IsPlaying().
        foreach (string award in new[] { "NomalAwardControllor._Pre_ThreeInBlack", "NomalAwardControllor._Pre_HatTrick", "NomalAwardControllor._Pre_TonEighty",
            "NomalAwardControllor._Pre_ThreeInABed", "NomalAwardControllor._Pre_HighTon", "NomalAwardControllor._Pre_LowTon", "StandardCRAwardController._Pre_WhiteHorse" })
        {
            Add(award, Template(Part.Of(award.Substring(award.IndexOf('.') + 6), typeof(AwardEffect), ("lifeTime", 5f))));
        }
        // The auto handicap's tables (plain text files under Resources/Handicap): a start score (01) or
        // a head start and free marks (cricket) for each pair of ranks.
        foreach (int start in new[] { 301, 501, 701, 901, 1101, 1501 })
        {
            string name = "Handicap" + start;
            Add("ZeroOneAutoHandicap." + name, (owner, field) => Resources.Load<TextAsset>("Handicap/" + name));
        }
        Add("CRAutoHandicap.HandicapCR", (owner, field) => Resources.Load<TextAsset>("Handicap/HandicapCR"));
        // Cricket's board: eight round rows (their items' mark slots are the practice boards' rows).
        Add("Panel_StandardCR_ScoreBoard._Lab_Rounds", Items(8));
        Add("Panel_StandardCR_ScoreBoard._Items", Items(8));
        // The centre marks read a target's place from the cricket judge of their game (the animal's in
        // an animal battle); the judges sit elsewhere, not among the seat containers.
        Add("StandardCRCenterScore.SJ", (owner, field) => owner.GetComponentInParent<DRAVOVIA.Game.UI.AnimalCR.AnimalCRGUIController>() != null ? null
            : Part.Of(typeof(DRAVOVIA.Game.StandardCR.StandardCRScoreJudge)).MakePrefab().GetComponent<DRAVOVIA.Game.StandardCR.StandardCRScoreJudge>());
        Add("StandardCRCenterScore.AnimalSJ", (owner, field) => owner.GetComponentInParent<DRAVOVIA.Game.UI.AnimalCR.AnimalCRGUIController>() == null ? null
            : Part.Of(typeof(DRAVOVIA.Game.AnimalCR.AnimalCRScoreJudge)).MakePrefab().GetComponent<DRAVOVIA.Game.AnimalCR.AnimalCRScoreJudge>());
        // The animal battle: three start buttons; the AI reaches its game's controller and judge; its
        // tables (plain text files under Resources/AnimalData); the animal's picture sets (a
        // SpriteStudio object per animal); the option buttons it locks on the animal's turn.
        Add("AnimalButtleReadyUIManager.gameStartButtonObject", Items(3, typeof(BoxCollider)));
        Add("AnimalZeroOneAI._GameController", (owner, field) => owner.GetComponentInParent<DRAVOVIA.Game.AnimalZeroOne.AnimalZeroOne_GameController>());
        Add("AnimalCRAI._GameController", (owner, field) => owner.GetComponentInParent<DRAVOVIA.Game.AnimalCR.AnimalCRGameController>());
        Add("AnimalCRAI.CRSJ", (owner, field) => owner.transform.parent.GetComponentInChildren<DRAVOVIA.Game.AnimalCR.AnimalCRScoreJudge>(true));
        foreach (string table in new[] { "OpenOut", "MissDictionary", "Animal501ThrowPatternDictionary", "Animal701ThrowPatternDictionary" })
        {
            string name = table;
            Add("AnimalZeroOneData." + name, (owner, field) => Resources.Load<TextAsset>("AnimalData/" + name));
        }
        Add("AnimalCRData.MissDictionary", (owner, field) => Resources.Load<TextAsset>("AnimalData/MissDictionary"));
        for (int i = 1; i <= 9; i++)
        {
            Whole("Animal_" + i, () => Part.Of(Part.Of("Root", Part.Of("Parts", typeof(Script_SpriteStudio_PartsRoot)))));
        }
        Add("Panel_AnimalZeroOneScoreBoard._Lab_Rounds", Items(8));
        Add("Panel_AnimalZeroOneScoreBoard._Lab_Scores", Items(8));
        Add("AnimalZeroOne_GUIController._OptionBtn", Items(2, typeof(BoxCollider)));
        Add("AnimalCRGUIController._OptionBtn", Items(2, typeof(BoxCollider)));
        foreach (string seat in new[] { "Single", "Double_Left", "Double_Right", "3More" })
        {
            Add("Panel_AnimalGame_Result._Pre_Player_" + seat, Template(Part.Of("Player_" + seat, typeof(DRAVOVIA.Game.UI.Animal.AnimalGameResultItem))));
        }
        Add("Panel_AnimalGame_Result._NextDialog", Made(Part.Of(typeof(DRAVOVIA.Game.UI.Nomal.AnimalDialog_Next))));
        Add("AnimalZeroOne_GUIController._MedleyResultBoard", Made(Part.Of(typeof(Panel_MedleyAnimalGame_Result), ("_Pre_ScoreContainer", Part.Of(typeof(DRAVOVIA.Game.UI.AnimalZeroOne.AnimalMedleyZeroOneResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
        Add("AnimalCRGUIController._MedleyResultBoard", Made(Part.Of(typeof(Panel_MedleyAnimalGame_Result), ("_Pre_ScoreContainer", Part.Of(typeof(MedleyStandardCRResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
        // Cricket's result boards for a medley leg, a doubles game and a doubles medley leg (as every
        // result board but the plain one, they start shown and hide themselves in Start).
        Add("StandardCRGUIManager._MedleyResultBoard", Made(Part.Of(typeof(Panel_MedleyGame_Result), ("_Pre_ScoreContainer", Part.Of(typeof(MedleyStandardCRResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
        Add("StandardCRGUIManager._DoublesResultBoard", Made(Part.Of(typeof(Panel_DoublesGameResult), ("_Pre_ScoreContainer", Part.Of(typeof(DoublesStandardCRResultItem))))));
        Add("StandardCRGUIManager._DoublesMedleyResultBoard", Made(Part.Of(typeof(Panel_DoublesMedleyGameResult), ("_Pre_ScoreContainer", Part.Of(typeof(DRAVOVIA.Game.UI.DoublesStandardCR.MedleyDoublesStandardCRResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
        DefineMedleyPrefabs();
    }

    static void DefineMedleyPrefabs()
    {
        // Game select: the 3/5/7-leg settings (panels 8 to 10) hold the leg picker, whose legs are
        // set with ShowLegSetting.SetLegSprite 501|701|901|1101|Cricket|Choice.
        Add("SettingPanel._SettingPanels", (owner, field) => Enumerable.Range(0, 18).Select(i =>
            Part.Of("Settings" + i, typeof(UIWidget), false, i >= 8 && i <= 10 ? new[] { Part.Of(typeof(Panel_Medley)),
                Part.Of(typeof(Panel_LegSetting), Part.Of(typeof(ShowLegSetting), ("_LegCount", 2 * i - 13), Part.Of("Legs", Part.Many(2 * i - 13, typeof(UISprite))))) } : new Part[0]).MakePrefab(owner.gameObject)).ToArray());
        Add("ShowLegSetting._Legs", (owner, field) => owner.transform.Find("Legs")?.GetComponentsInChildren<UISprite>(true) ?? new UISprite[0]);
        foreach (int legs in new[] { 3, 5, 7 })
        {
            int count = legs;
            Add("Panel_GameSelect._Show" + count + "Leg", (owner, field) => owner.GetComponentsInChildren<ShowLegSetting>(true).First(s => s._LegCount == count));
        }
        // The cork's windows: one per player (singles) or per team (two players' windows each).
        Add("MedleyModeGrid.singleMatchModeWindowPrefab", Templates(Part.Of("Left", typeof(MedleySingleModeWindow), typeof(UIButton)), Part.Of("Right", typeof(MedleySingleModeWindow), typeof(UIButton))));
        Add("MedleyModeGrid.doublesMatchModeWindowPrefab", Templates(DoublesWindow("TeamLeft"), DoublesWindow("TeamRight")));
        Add("MedleyDoublesModeWindow.singleMatchModeWindowPrefab", (owner, field) => owner.GetComponentsInChildren<SingleMatchModeWindow>(true).Select(w => w.gameObject).ToArray());
        // A built-in picture per guest (Guest1..Guest4) in every medley window.
        foreach (string window in new[] { "MedleySingleModeWindow", "SingleMatchModeWindow", "MedleySingleMatchUpWindow", "MedleyResultPlayerWindow", "MedleyDoublesResultPlayerwindow" })
        {
            Add(window + ".defautPlayerSpriteArray", Items(4));
        }
        Add("MedleyMatchUpGrid.singleMatchModeWindowPrefab", Template(Part.Of("Player", typeof(MedleySingleMatchUpWindow))));
        Add("MedleyMatchUpGrid.doublesMatchModeWindowPrefab", Template(Part.Of("Team", typeof(MedleyDoublesMatchUpWindow), Part.Of(typeof(UIGrid)))));
        Add("MedleyDoublesMatchUpWindow.singleMatchModeWindowPrefab", Template(Part.Of("Player", typeof(MedleySingleMatchUpWindow))));
        Add("MedleyResultPlayerWindowGrid.resultPlayerWindowPrefab", Template(Part.Of("Player", typeof(MedleyResultPlayerWindow), typeof(UILabel))));
        Add("MedleyResultPlayerWindowGrid.doublesPlayerWindowPrefub", Templates(Part.Of("TeamLeft", typeof(DoublesGameResultPlayerItem)), Part.Of("TeamRight", typeof(DoublesGameResultPlayerItem))));
        Add("DoublesGameResultPlayerItem.item", Items(2));
        // A doubles result shows a team per side, with a PPR per team member.
        Add("DoublesZeroOneResultScoreItem.playerPPRLabel", Items(2));
        Add("DoublesStandardCRResultItem.playerPPRLabel", Items(2));
        Add("Panel_DoublesGameResult._Pre_Player_Double_Left", Template(Part.Of("TeamLeft", typeof(DoublesGameResultPlayerItem))));
        Add("Panel_DoublesGameResult._Pre_Player_Double_Right", Template(Part.Of("TeamRight", typeof(DoublesGameResultPlayerItem))));
        Add("MedleyResultScoreContainerGrid.resultScoreContanierPrefab", Template(Part.Of("Side", typeof(MedleyResultScoreContainer))));
        Add("MedleyResultScoreContainer.ResultItem", Items(7, typeof(MedleyResultScoreItem)));
        // The stars a side's leg wins light up.
        foreach (string item in new[] { "MedleyResultScoreContainer", "MedleyZeroOneResultScoreItem", "MedleyStandardCRResultScoreItem", "AnimalMedleyZeroOneResultScoreItem",
            "MedleyDoublesZeroOneResultItem", "MedleyDoublesStandardCRResultScoreItem" })
        {
            Add(item + ".Stars", Items(2, typeof(MedleyStars)));
        }
        // A medley leg's 01 result board leads on to the next leg.
        Add("ZeroOne_GUIController._MedleyResultBoard", Made(Part.Of(typeof(Panel_MedleyGame_Result), ("_Pre_ScoreContainer", Part.Of(typeof(MedleyZeroOneResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
        Add("ZeroOne_GUIController._DoublesResultBoard", Made(Part.Of(typeof(Panel_DoublesGameResult), ("_Pre_ScoreContainer", Part.Of(typeof(DoublesZeroOneResultScoreItem))))));
        Add("ZeroOne_GUIController._DoublesMedleyResultBoard", Made(Part.Of(typeof(Panel_DoublesMedleyGameResult), ("_Pre_ScoreContainer", Part.Of(typeof(DRAVOVIA.Game.UI.DoublesZeroOne.MedleyDoublesZeroOneResultItem))), Part.Of(typeof(MedleyNextButton)))));
    }

    static Part DoublesWindow(string name)
    {
        return Part.Of(name, typeof(MedleyDoublesModeWindow), typeof(UIButton), Part.Many(2, typeof(SingleMatchModeWindow)));
    }

    // The field holds prefabs made from the parts (the code makes copies of them).
    static Fill Templates(params Part[] parts)
    {
        return (owner, field) => Collection(field.FieldType, parts.Select(p => Get(p.MakePrefab(), field.FieldType.GetElementType())).ToList());
    }
}
