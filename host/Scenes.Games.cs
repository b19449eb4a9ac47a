// The scenes of the offline games: player select, the game scenes, their results.
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.UI.ZeroOne;
using DRAVOVIA.Game.ZeroOne;
using DRAVOVIA.Main.UI;
using DRAVOVIA.PlayerSelect.UI;
using UnityEngine;

public static partial class Scenes
{
    static partial void DefineGames()
    {
        DefineGameScenes();
        // Player select: its manager sits on the UI root (UIManager finds the UIRoot and camera there); the
        // four guest buttons and the family slots, the singles grid of selected players and the doubles
        // teams, the start buttons, the options, and the fade it leaves by.
        Scene("PlayerSelect", Root(typeof(PlayerSelectUIManager),
            Part.Of("OptionPanel", typeof(SettingPanel), typeof(TeldaDor.AirPanel), Part.Off),
            Part.Of("Singles", typeof(UIPanel), Part.Of("Grid", typeof(UIGrid), typeof(SelectedPlayerWindowGrid))),
            Part.Of(typeof(PlayerListContainer),
                Part.Of("Doubles", typeof(UIPanel), typeof(DoublesTeam),
                    Part.Of("TeamA", typeof(UIGrid), Part.Many(2, typeof(SelectedDoublesPlayerWindow), Part.Of(typeof(PlayerNumberSprite), typeof(UISprite)))),
                    Part.Of("TeamB", typeof(UIGrid), Part.Many(2, typeof(SelectedDoublesPlayerWindow), Part.Of(typeof(PlayerNumberSprite), typeof(UISprite))))),
                Part.Of("Guests", typeof(UIGrid), Part.Many(4, typeof(PlayerSelectButton), typeof(UISprite), typeof(BoxCollider2D))),
                Part.Of("Families", typeof(UIGrid), typeof(Family_Container), Part.Many(4, typeof(FamilyPlayerItem), typeof(UISprite), typeof(BoxCollider2D)))),
            Part.Of("Buttons",
                Button(typeof(GameStartButton)), Button(typeof(SingleModeButton)), Button(typeof(MatchModeButton)),
                Button(typeof(DoublesButton), Part.Of(typeof(UILabel), typeof(UILocalize))), Button(typeof(TargetSelectButton))),
            Part.Of(typeof(GameNameLabel), typeof(UILabel)),
            Part.Of(typeof(ElsaDexBackGround)),
            Part.Of(typeof(FadeOutContainer), Part.Of("FadeOut", typeof(UITexture)))));
    }

    static void DefineGameScenes()
    {
        // 01 games: the controller, and the GUI controller with its boards; the result board copies the 01
        // score item per player.
        Scene("ZeroOneGame", Part.Of(typeof(ZeroOne_GameController)),
            Gui(typeof(ZeroOne_GUIController), typeof(ZeroOneResultScoreItem), typeof(ZeroOneAwardController),
                Part.Of(typeof(Panel_ZeroOne_DartsBoard)), Part.Of(typeof(Panel_ZeroOne_ScoreBoard)), Part.Of(typeof(Panel_ZeroOne_PlayersBboard))),
            Effects(typeof(NomalEffectControllor)));
    }

    // The hit effects' controller with the five anchors it spawns effects at (found by name).
    static Part Effects(System.Type controller)
    {
        return Part.Of(controller, Part.Of("center"), Part.Of("top_right"), Part.Of("top_left"), Part.Of("bottom_right"), Part.Of("bottom_left"));
    }

    // A game's GUI controller with the boards every mode has (round change, player change, centre score,
    // options, the result board copying the mode's score item, awards) and the mode's own boards.
    static Part Gui(System.Type gui, System.Type resultItem, System.Type awards, params Part[] boards)
    {
        Part p = Part.Of(gui, boards,
            Part.Of(typeof(Panel_RoundChange)), Part.Of(typeof(Panel_Game_PlayerChange)), Part.Of(typeof(Game_Center_Score)),
            Part.Of(typeof(Panel_GameOption)),
            Part.Of(typeof(Panel_Game_Result), Part.Off, ("_Pre_ScoreContainer", Part.Of(resultItem))),
            Part.Of("Awards", awards));
        return p;
    }

    // A button: a sprite with a collider that takes the tap.
    static Part Button(System.Type type, params object[] parts)
    {
        Part p = Part.Of(parts);
        p.Components.InsertRange(0, new[] { type, typeof(UISprite), typeof(BoxCollider2D) });
        p.Name = type.Name;
        return p;
    }
}
