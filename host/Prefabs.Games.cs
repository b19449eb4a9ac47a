// What the game select page's, the player select scene's and the game scenes' prefabs hold.
using System.Linq;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.UI.ZeroOne;
using DRAVOVIA.Main.UI;
using DRAVOVIA.PlayerSelect.UI;
using UnityEngine;

public static partial class Prefabs
{
    // The games of each category of the game select page (its _CatogryNum counts from 1), by GameItem._GameId.
    static readonly int[][] sCategories =
    {
        new[] { 0, 1, 2, 3, 4, 5 },
        new[] { 10, 11, 12, 13 },
        new[] { 20, 21, 22, 23, 24, 25, 26, 27, 28, 29 },
        new[] { 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 8046, 8047, 8048, 8050 },
        new[] { 40, 41, 42, 8049, 8052, 8053, 8054 },
        new[] { 43, 44, 45 },
    };

    // The games whose item opens the settings (SettingPanel.Init has a panel for them).
    static readonly int[] sWithSettings = { 0, 1, 2, 3, 4, 5, 10, 11, 12, 13, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 33, 34, 35, 36, 37, 39, 43, 44, 45, 8046, 8047, 8048, 8050, 8053, 8054 };

    static partial void DefinePlayerSelect();

    static partial void DefineGames()
    {
        DefinePlayerSelect();
        DefineBoards();
        // Game select: the category buttons (level 1), a container of game items per category (level 2), the
        // settings (level 3), the three medley leg settings and the category background.
        Whole("Panel_GameSelect", () => Part.Of(typeof(Panel_GameSelect),
            Part.Of("Menus", typeof(Panel_GameSelect_Horizontal),
                Part.Of("_Menu_Level1", typeof(UIWidget), Part.Each("_CatogryNum", Enumerable.Range(1, sCategories.Length).Cast<object>(), typeof(GameCatogryItem), typeof(UISprite))),
                Part.Of("_Menu_Level2", typeof(UIWidget), sCategories.Select((ids, i) => Part.Of("Category" + (i + 1), typeof(UIScrollView), false,
                    ids.Select(id => GameItemPart(id)).ToArray())).ToArray()),
                Part.Of("_Menu_Level3", typeof(UIWidget), typeof(SettingPanel))),
            Part.Of("_Show3Leg", typeof(ShowLegSetting), false),
            Part.Of("_Show5Leg", typeof(ShowLegSetting), false),
            Part.Of("_Show7Leg", typeof(ShowLegSetting), false),
            Part.Of(typeof(Panel_Bg_Select), typeof(UITexture))));
        Add("Panel_GameSelect._JumpCoinItem", Named("8046", "8049", "8047", "8048", "8050"));
        Add("Panel_GameSelect_Horizontal._GamesContainners", (owner, field) => owner.GetComponentsInChildren<UIScrollView>(true).Select(v => v.gameObject).ToArray());
    }

    static void DefineBoards()
    {
        // The 01 checkout hint bar: a grid of three labels (copies of the ArrangeLabel prefab).
        sByType[typeof(ArrengeBar)] = Made(Part.Of("HintBar", typeof(ArrengeBar), Part.Of(typeof(ArrangeGrid), typeof(UIGrid))));
        Whole("ArrangeLabel", () => Part.Of("ArrangeLabel", typeof(UILabel)));
        // The result board: a background per player count, and the dialog that leads on (retry, game select...).
        Add("BaseGameResultboard._Bgs", Items(4));
        // A built-in portrait per guest (Guest1..Guest4).
        Add("GameResultPlayerItem._DefaultPortraits", Items(4));
        Add("GamePlayerItem._DefaultPortraits", Items(4));
        // A result score item lists the awards in cells with a title and a count (found by name).
        sByName["awardCellPrefab"] = Template(Part.Of("AwardCell", typeof(ResultAwardCell),
            Part.Of("GameTitleLabel", typeof(UILabel)), Part.Of("GameScoreLabel", typeof(UILabel))));
        Add("BaseGameResultboard._NextDialog", Made(Part.Of(typeof(DialogNext_Result))));
        // The 01 boards: eight round slots, a label per dart of the turn.
        Add("Panel_ZeroOne_ScoreBoard._Lab_Rounds", Items(8));
        Add("Panel_ZeroOne_ScoreBoard._Lab_Scores", Items(8));
        Add("Panel_ZeroOne_DartsBoard._Darts", Items(3, typeof(UILabel)));
        Add("Panel_ZeroOne_DartsBoard._Pre_Darts", Items(3, typeof(UILabel)));
        // The common darts board of the other games, the same.
        Add("Panel_Game_Dartsboard._Darts", Items(3, typeof(UILabel)));
        Add("Panel_Game_Dartsboard._Pre_Darts", Items(3, typeof(UILabel)));
        // The in-game player board and the result board copy a player item per player.
        foreach (string seat in new[] { "Single", "Double_Left", "Double_Right", "3More" })
        {
            Add("BaseGamePlayerboard._Pre_Player_" + seat, Template(Part.Of("Player_" + seat, typeof(GamePlayerItem))));
            Add("BaseGameResultboard._Pre_Player_" + seat, Template(Part.Of("Player_" + seat, typeof(GameResultPlayerItem))));
        }
    }

    static partial void DefinePlayerSelect()
    {
        Add("PlayerSelectUIManager._SwitchUI", Named("Singles", "Doubles"));
        Add("DoublesTeam._TeamAPlayerWindow", Under("TeamA"));
        Add("DoublesTeam._TeamBPlayerWindow", Under("TeamB"));
        Add("PlayerSelectButton.filterObject", Off);
        // A built-in picture per guest slot.
        Add("SelectedPlayerWindow.guestSpriteArray", Items(4));
        Add("SelectedDoublesPlayerWindow.guestSpriteArray", Items(4));
        Add("PlayerSelectButton.guestSpriteArray", Items(4));
        Add("FamilyPlayerItem._Filter", Off);
        // The family slots move to the layout of their count (one to four players), with its title.
        Add("Family_Container._FamilyContainerPositions", Items(4));
        Add("Family_Container._GuestContainerPositions", Items(4));
        Add("Family_Container._FamilyTitle", Items(4));
        // The selected player windows the grid makes four (or two) copies of.
        Add("SelectedPlayerWindowGrid.playerWindowPrefab", Template(Part.Of("PlayerWindow", typeof(SelectedPlayerWindow), Part.Of(typeof(PlayerNumberSprite), typeof(UISprite)))));
    }

    static Part GameItemPart(int id)
    {
        Part item = Part.Of(id.ToString(), typeof(GameItem), ("_GameId", id), ("_ShowSettingPanel", sWithSettings.Contains(id)), ("_IsAssetbundleType", id >= 8000));
        return item;
    }
}
