// What the legacy game families' prefabs hold: the player score windows the grid copies, the round rows, the
// labels the dart and round panels load, the fence every legacy dialog anchors.
using System.Linq;
using UnityEngine;

public static partial class Prefabs
{
    static partial void DefineLegacy()
    {
        // A player's score window: its plate, the score label, the dim filter and the background it moves.
        foreach (string field in new[] { "playerScoreWindow", "onePlayerScoreWindow" })
        {
            Add("PlayerScoreWindowGrid." + field, Template(ScoreWindow(typeof(PlayerScoreWindow))));
        }
        Add("PlayerScoreWindowGrid.thmbnailPlayerScoreWindow", Template(ScoreWindow(typeof(ThumbnailPlayerScoreWindow))));
        Add("ThumbnailPlayerScoreWindow.defaultSpriteArray", Items(4));
        // A round row of the cricket families: three dart marks.
        Add("StandardCricketRoundScoreContainer.roundScoreCellPrefab", Template(Part.Of("RoundScoreCell", typeof(StandardCricketRoundScoreCell),
            Part.Of(typeof(UIGrid), Part.Many(3, typeof(UISprite))))));
        Whole("RoundResultLabel", () => Part.Of("RoundResultLabel", typeof(RoundResultLabel), typeof(UILabel)));
        Whole("RoundScoreLabel", () => Part.Of("RoundScoreLabel", typeof(UILabel)));
        Whole("Fence", () => Part.Of("Fence", typeof(Fence), typeof(UISprite)));
        Add("CutThroatUIManager.SpoilerObject", ChildrenOf("Spoilers"));
        Add("HiddenCutThroatUIManager.SpoilerObject", ChildrenOf("Spoilers"));
        // The hidden families: the seven target labels (the random draw writes them, the UI sizes them) and
        // the covers over them.
        foreach (string field in new[] { "HiddenCRUIManager.targetLable", "HiddenCutThroatUIManager.targetLable", "HiddenRandomTargetManager.targetLabel" })
        {
            Add(field, Under("Targets"));
        }
        Add("HiddenCRUIManager.hiddenImage", ChildrenOf("Covers"));
        Add("HiddenCutThroatUIManager.hiddenImage", ChildrenOf("Covers"));
        // Oniren: a player's eight hearts, a round row (three darts and the round's result).
        Add("OnirenLifeManager.onirenLifeGridPrefab", Template(Part.Of("Hearts", typeof(OnirenLifeGrid), typeof(UIGrid), Part.Many(8, typeof(UISprite)))));
        Add("OnirenRoundScoreContainer.onirenRoundScoreCellPrefab", Template(Part.Of("RoundScoreCell", typeof(OnirenRoundScoreCell),
            Part.Of("totalResultSprite", typeof(UISprite)), Part.Of("shotResultGrid", typeof(UIGrid), Part.Many(3, typeof(UISprite))))));
        // Two Line Battle: a cell blinks its background; the hit label shows in two labels.
        Add("LightingAnimation.backgroundSprite", (owner, field) => owner.transform.Find("Background").GetComponent<UISprite>());
        Add("TwoLineHitAreaLabel.labelArray", Items(2));
        // Hide and Seek: the change button it moves, the score pop-ups a window shows (a label each).
        Add("HideAndSeekUIManager.playerChangeButtonTransform", (owner, field) => owner.GetComponentInChildren<PlayerChangeButton>(true).transform);
        foreach (string field in new[] { "plusScoreAnimation", "minusScoreAnimation" })
        {
            Add("HideAndSeekWindow." + field, Template(Part.Of(field, Part.Of(typeof(UILabel)))));
        }
        // Its pop-up animations remove themselves once played (the finish animation waits for them to go).
        foreach (string field in new[] { "foundAnimationPrefab", "halfAnimationPrefab", "minus100Animation", "singleBonusAnimationPrefab",
            "doubleBonusAnimationPrefab", "tripleBonusAnimationPrefab", "specialBonusAnimationPrefab_1", "specialBonusAnimationPrefab_2", "bullHitAnimationPrefab" })
        {
            Add("HideAndSeekAnimationManager." + field, Template(Part.Of(field, typeof(AwardEffect), ("lifeTime", 1f))));
        }
        DefineResult();
    }

    static void DefineResult()
    {
        // The result scene: a background per player count, a player window (name, picture, rank) and a score
        // panel per player, one kind of panel per family.
        Add("ResultUIManager._Inners", Items(4));
        Add("NextDialog._PopUp_Result_Offline", Nothing);
        Add("ResultPlayerWindowGrid.resultPlayerWindowPrefab", Template(Part.Of("ResultPlayerWindow", typeof(ResultPlayerWindow),
            Part.Of("playerNameLabel", typeof(UILabel)), Part.Of("rankSprite", typeof(UISprite)))));
        Add("ResultPlayerWindow.defautPlayerSpriteArray", Items(4));
        Add("ResultPlayerWindowGrid.doublesPlayerWindowPrefub", Nothing);
        foreach (string other in new[] { "resultScoreContanierPrefab", "zeroOneResultScoreContanierPrefab", "doublesZeroOneResultScoreContainerPrefab",
            "doublesStandardCRResultScoreContainerPrefab", "beyondTopResultScoreContanierPrefab" })
        {
            Add("ResultScoreContainerGrid." + other, Nothing);
        }
        Add("ResultScoreContainerGrid.standardCRResultScoreContanierPrefab", Template(ResultScore(typeof(StandardCRResultScoreContainer),
            "scoreLabel", "pprLabel", "ppdLabel", Part.Of("awardGrid", typeof(UIGrid)))));
        Add("ResultScoreContainerGrid.onirenResultScoreContainerPrefab", Template(ResultScore(typeof(OnirenResultScoreContainer),
            "scoreLabel", "keepRoundCountLabel", "failedTargetLabel")));
        Add("ResultScoreContainerGrid.twoLineResultScoreContainerPrefab", Template(ResultScore(typeof(TwoLineResultScoreContainer),
            "scoreLabel", "totalBingoCountLabel", "battleRoundCountLabel")));
        Add("ResultScoreContainerGrid.hideAndSeekScoreContainerPrefab", Template(ResultScore(typeof(HideAndSeekResultScoreContainer), "resultLabel")));
    }

    // A family's result score panel: its labels (in the order shown) and what else it holds.
    static Part ResultScore(System.Type panel, params object[] labels)
    {
        return Part.Of(panel.Name, panel, labels.Select(l => l as Part ?? Part.Of((string)l, typeof(UILabel))).ToArray());
    }

    static Part ScoreWindow(System.Type window)
    {
        return Part.Of("ScoreWindow", window, typeof(UISprite), Part.Of("scoreLabel", typeof(UILabel), typeof(PlayerScoreLabel)),
            Part.Of("filterObject"), Part.Of("backGround"));
    }

    // The objects right under the owner's descendant of that name.
    static Fill ChildrenOf(string child)
    {
        return (owner, field) =>
        {
            Transform under = owner.GetComponentsInChildren<Transform>(true).First(t => t.name == child);
            return Collection(field.FieldType, Enumerable.Range(0, under.childCount).Select(i => (object)under.GetChild(i).gameObject).ToList());
        };
    }
}
