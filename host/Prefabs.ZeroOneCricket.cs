// What the prefabs of Standard Cricket, the animal battles and the medley hold.
using System.Linq;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.StandardCR;
using UnityEngine;

public static partial class Prefabs
{
    static partial void DefineZeroOneCricket()
    {
        // Cricket's boards: a label per dart, eight round rows of three mark slots (each slot an
        // anchor, with the mark prefabs of the seven targets).
        Add("Panel_Game_Dartsboard._Darts", Items(3, typeof(UILabel)));
        Add("Panel_Game_Dartsboard._Pre_Darts", Items(3, typeof(UILabel)));
        Add("Panel_StandardCR_ScoreBoard._Lab_Rounds", Items(8));
        Add("Panel_StandardCR_ScoreBoard._Items", Items(8));
        Add("StandardCRScoreBoardItem._Items", (owner, field) => Enumerable.Range(0, 7).Select(i => new StandardCRScoreBoardItem.ScoreBoardItem
        {
            _TargetName = new TeldaDor.GameJudge.DartsAreaNames[0],
            _Pre_Mark = Enumerable.Range(0, 3).Select(k => Part.Of("Mark" + k, typeof(UISprite)).MakePrefab()).ToArray(),
            _Anchor = Resources.NewPlaceholder("Anchor" + i, owner.gameObject).transform,
        }).ToArray());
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
        Add("AnimalZeroOne_GUIController._MedleyResultBoard", Made(Part.Of(typeof(Panel_MedleyAnimalGame_Result), Part.Off, ("_Pre_ScoreContainer", Part.Of(typeof(DRAVOVIA.Game.UI.AnimalZeroOne.AnimalMedleyZeroOneResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
        Add("AnimalCRGUIController._MedleyResultBoard", Made(Part.Of(typeof(Panel_MedleyAnimalGame_Result), Part.Off, ("_Pre_ScoreContainer", Part.Of(typeof(MedleyStandardCRResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
        // Cricket's result boards for a medley leg, a doubles game and a doubles medley leg.
        Add("StandardCRGUIManager._MedleyResultBoard", Made(Part.Of(typeof(Panel_MedleyGame_Result), Part.Off, ("_Pre_ScoreContainer", Part.Of(typeof(MedleyStandardCRResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
        Add("StandardCRGUIManager._DoublesResultBoard", Made(Part.Of(typeof(Panel_DoublesGameResult), Part.Off, ("_Pre_ScoreContainer", Part.Of(typeof(DoublesStandardCRResultItem))))));
        Add("StandardCRGUIManager._DoublesMedleyResultBoard", Made(Part.Of(typeof(Panel_DoublesMedleyGameResult), Part.Off, ("_Pre_ScoreContainer", Part.Of(typeof(DRAVOVIA.Game.UI.DoublesStandardCR.MedleyDoublesStandardCRResultScoreItem))), Part.Of(typeof(MedleyNextButton)))));
    }
}
