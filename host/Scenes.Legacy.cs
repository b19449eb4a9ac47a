// The scenes of the legacy game families (Cut Throat, Hidden Cricket, Hidden Cut Throat, Oniren, Two Line
// Battle, Hide and Seek) and their Result scene. Each family's UIManager subclass sits on the UI root (UIManager
// finds the UIRoot and camera there) together with the family's managers (MonoSingletons that find each other
// with FindObjectOfType); under it the widgets the managers reach: the player score windows, the round and dart
// panels, the options menu and its dialogs, the cut-ins.
using UnityEngine;

public static partial class Scenes
{
    static partial void DefineLegacy()
    {
        // Cut Throat: the cricket mark boards and round rows shared with the hidden families, the spoiler marks.
        Scene("CutThroat", Root(typeof(CutThroatUIManager), typeof(CutThroatSceneManager), typeof(CutThroatTargetManager),
            typeof(CutThroatScoreManager), typeof(CutThroatRoundManager), CricketFrame(),
            Part.Of("Spoilers", Part.Many(4, typeof(SpoilerAnimation), Part.Of(typeof(UITexture)), Part.Off))));
        // Hidden Cricket and Hidden Cut Throat: the seven target labels the random draw writes and the covers
        // a first hit lifts.
        Scene("HiddenCricket", Root(typeof(HiddenCRUIManager), typeof(HiddenCRSceneManager), typeof(HiddenCRTargetManager),
            typeof(HiddenCRScoreManager), typeof(HiddenCRRoundManager), typeof(HiddenRandomTargetManager), CricketFrame(), HiddenTargets()));
        Scene("HiddenCutThroat", Root(typeof(HiddenCutThroatUIManager), typeof(HiddenCutThroatSceneManager), typeof(HiddenCutThroatTargetManager),
            typeof(HiddenCutThroatScoreManager), typeof(HiddenCutThroatRoundManager), typeof(HiddenRandomTargetManager), CricketFrame(), HiddenTargets(),
            Part.Of("Spoilers", Part.Many(4, typeof(SpoilerAnimation), Part.Of(typeof(UITexture)), Part.Off))));
        // Oniren: the target's label and the board that lights one area per BoardAreaName (84 of them), the hearts
        // per player, the round rows of hits and round results.
        Scene("Oniren", Root(typeof(OnirenUIManager), typeof(OnirenSceneManager), typeof(OnirenTargetManager), typeof(OnirenRoundManager),
            typeof(OnirenScoreManager), typeof(OnirenRoundReverseManager), typeof(OnirenAwardManager),
            Part.Of("targetLabel", typeof(UILabel)),
            Part.Of(typeof(OnirenBoard), Part.Many(84, typeof(UISprite))),
            Part.Of(typeof(OnirenLifeManager), typeof(UIGrid)),
            Part.Of(typeof(OnirenRoundScoreContainer), Part.Of("roundScoreGrid", typeof(UIGrid)),
                Part.Of(typeof(RoundLabelGrid), typeof(UIGrid), Part.Many(8, typeof(UILabel))), Part.Of(typeof(RoundCountLabel), typeof(UILabel))),
            Frame()));
        // Two Line Battle: the 5x5 table of numbered cells (label, background, reach frame, blink), the hit label,
        // the animations' anchor, and the option menu whose change button this family has.
        Scene("TwoLineBattle", Root(typeof(TwoLineUIManager), typeof(TwoLineSceneManager), typeof(TwoLineJudge), typeof(TwoLineScoreManager),
            typeof(TwoLineRoundReverseManager), typeof(AwardManager),
            Part.Of(typeof(TwoLineBlockTable), typeof(UITable), Part.Many(25, typeof(LightingAnimation), Part.Of(typeof(UILabel)),
                Part.Of("Background", typeof(UISprite)), Part.Of("YellowFrame", typeof(UISprite)))),
            Part.Of(typeof(TwoLineHitAreaLabel)),
            Part.Of(typeof(TwoLineAnimationManager)),
            Part.Of(typeof(OptionMenuContainer), Part.Of(typeof(Fence), typeof(UISprite)), Part.Of(typeof(OptionMenuWindow))),
            Frame()));
        // Hide and Seek: the twelve windows (number plates, animal, window), the cracks a miss shows, the round
        // scores (RoundScoreContainer with its label rows), the animations' panel; the camera it shakes.
        Part hideAndSeek = Root(typeof(HideAndSeekUIManager), typeof(HideAndSeekSceneManager), typeof(HideAndSeekJudge),
            typeof(HideAndSeekTargetManager), typeof(HideAndSeekScoreManager), typeof(HideAndSeekRoundReverseManager), typeof(HideAndSeekAnimationManager),
            Part.Of("WindowGrid", typeof(UIGrid), Part.Many(12, typeof(HideAndSeekWindow))),
            Part.Of("cracksTransform", Part.Many(6, typeof(UISprite))),
            Part.Of("animationPanel", typeof(UIPanel)),
            Part.Of(typeof(RoundScoreContainer), Part.Of(typeof(RoundScoreGrid), typeof(UIGrid)),
                Part.Of(typeof(RoundLabelGrid), typeof(UIGrid), Part.Many(8, typeof(UILabel))), Part.Of(typeof(RoundCountLabel), typeof(UILabel))),
            Frame());
        hideAndSeek.Children[0].Components.Add(typeof(iTweenEvent));
        Scene("HideAndSeek", hideAndSeek);
        // The legacy families' result: a window per player with its name, picture and rank, the family's score
        // panel per player (ResultScoreContainerGrid picks it by game), the game's name, the menu the NEXT button
        // opens (retry, game select, player select...) and the upload's error dialog.
        Scene("Result", Root(typeof(Result_UIManager), typeof(ResultUIManager),
            Part.Of("_InnerBg", typeof(UITexture)),
            Part.Of(typeof(ResultPlayerWindowGrid), typeof(UIGrid)),
            Part.Of(typeof(ResultScoreContainerGrid), typeof(UIGrid)),
            Part.Of(typeof(GameNameLabel), typeof(UILabel)),
            Part.Of(typeof(NextDialog), Part.Off, Part.Of("_FadeOutObject", typeof(UITexture))),
            Part.Of(typeof(ErrorDialog), Part.Off, Part.Of("CauseLabel", typeof(UILabel), typeof(UILocalize)))));
    }

    static Part[] HiddenTargets()
    {
        return new[] { Part.Of("Targets", Part.Many(7, typeof(UILabel))), Part.Of("Covers", Part.Many(7, typeof(UISprite))) };
    }

    // What the cricket families share: the award, undo and undo-cache managers, the mark boards (one per
    // seat, a mark per target), the close lines, the round rows and the turn's mark animation.
    static Part[] CricketFrame()
    {
        Part[] frame =
        {
            Part.Of("Managers", typeof(StandardCRAwardManager), typeof(StandardCRRoundReverseManager), typeof(StandardCRRonudReverseCache)),
            Part.Of(typeof(StandardCricketScoreContainerManager), Part.Many(4, typeof(StandardCricketScoreContainer),
                Part.Of("backGroundSprite", typeof(UISprite)), Part.Of("Marks", typeof(UIGrid), Part.Many(7, typeof(UISprite))))),
            Part.Of(typeof(CloseLineGrid), typeof(UIGrid), Part.Many(7, typeof(UISprite))),
            Part.Of(typeof(StandardCricketRoundScoreContainer), Part.Of("roundScoreGrid", typeof(UIGrid)),
                Part.Of(typeof(RoundLabelGrid), typeof(UIGrid), Part.Many(8, typeof(UILabel))), Part.Of(typeof(RoundCountLabel), typeof(UILabel))),
            Part.Of(typeof(StandardCricketAnimationContainer), Part.Of(typeof(UIGrid), Part.Many(3, typeof(UISprite)))),
        };
        return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(frame, Frame()));
    }

    // What every legacy game scene holds: the player score windows, the dart results of the turn, the
    // change button, the cut-ins, the options menu with its dialogs, the fade it leaves by.
    static Part[] Frame()
    {
        return new[]
        {
            Part.Of(typeof(PlayerScoreWindowGrid), typeof(UIGrid)),
            Part.Of(typeof(RoundResultContainer), Part.Of(typeof(RoundResultGrid), typeof(UIGrid))),
            Button(typeof(PlayerChangeButton), typeof(UIButton)),
            Part.Of(typeof(PlayerChangeCutInAnimation)),
            Part.Of(typeof(RoundChangeAnimation)),
            Button(typeof(OptionButton)), Part.Of(typeof(OptionDialog)),
            Part.Of(typeof(RoundReverseDialog)), Part.Of(typeof(ResetGameDialog)), Part.Of(typeof(BackToGameSelectDialog)),
            Part.Of(typeof(BackToTopDialog)), Part.Of(typeof(HowToPlayDialog), Part.Of(typeof(DRAVOVIA.Main.UI.Rule.Panel_New_Rules))),
            Part.Of(typeof(ElsaDexBackGround)),
            Part.Of(typeof(FadeOutContainer), Part.Of("FadeOut", typeof(UITexture))),
        };
    }
}
