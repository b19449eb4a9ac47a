// What the online pages' and online game scenes' prefabs hold.
using System.Linq;
using DRAVOVIA.Online.Game;
using DRAVOVIA.Online.Ready;
using TeldaDor.NGUI;
using UnityEngine;

public static partial class Prefabs
{
    static partial void DefineOnline()
    {
        // The online entry's splash movie, which a tap skips.
        Add("Panel_Online._Pre_SplashVideo", Template(Part.Of("SplashVideo", typeof(UIEventTrigger))));
        // The hall: eight player items (named 0..7, in the list's order) and its three tabs with their names.
        Whole("Panel_Online_PlayerHall", () => Part.Of(typeof(Panel_Online_PlayerHall), Part.Of("Players", typeof(UIGrid), Part.Many(8, typeof(OnlinePlayerItem), typeof(UISprite), typeof(BoxCollider2D)))));
        Add("Panel_Online_PlayerHall._Tabs", Items(3, typeof(UILabel)));
        // A player item: the icons of the practice games the player chose, the ring and count backgrounds of
        // the five rank themes.
        Add("OnlinePlayerItem._GameIcon", Made(Part.Of("GameIcon", Part.Of(typeof(GameIconSort)))));
        Add("GameIconSort._Icons", Items(4));
        Add("OnlinePlayerItem._Spr_Rings", Items(5));
        Add("OnlinePlayerItem._Count_Bgs", Items(5));
        // The online options carry the camera's preview; eight SNS links.
        Whole("Panel_OnlineGameOption", () => Part.Of(typeof(Panel_OnlineGameOption), typeof(WebCameraUtil)));
        Add("Panel_OnlineGameOption._Ipt_Socials", Items(8));
        // The practice games one may choose for the hall.
        Add("Panel_PracticeGameSelect._Btns", Items(4));
        // The invite pages: the tip is localized, the option buttons show their names.
        Add("Panel_Online_Continue_InviteIn._Lab_Tip", Holding(typeof(UILabel), typeof(UILocalize)));
        foreach (string button in new[] { "_Btn_Option", "_Btn_Separate", "_Btn_DoubleIn", "_Btn_DoubleOut", "_Btn_MasterIn", "_Btn_MasterOut" })
        {
            Add("Panel_Online_Continue_01InviteIn." + button, Holding(typeof(UISprite), typeof(UILabel)));
            Add("Panel_Online_Continue_01InviteOut." + button, Holding(typeof(UISprite), typeof(UILabel)));
        }
        // The match-up shows both players and their wins; the game shows the winner's name in an effect; the
        // video page carries the camera.
        Add("Panel_Online_MatchUp._PlayerItems", Items(2));
        Add("Panel_Online_MatchUp.winCount", Items(2));
        Add("Online_GUIController._Pre_WinEffect", Template(Part.Of("WinEffect", typeof(Panel_Onlin_WinEffect))));
        // The online 01 and Half It score boards: eight round slots; Shoot Force's darts board: a label per dart.
        foreach (string board in new[] { "Panel_ZeroOneOnline_ScoreBoard", "Panel_HalfItOnline_ScoreBoard" })
        {
            Add(board + "._Lab_Rounds", Items(8));
            Add(board + "._Lab_Scores", Items(8));
        }
        Add("Panel_OnlineShootForce_DartsBoard._Pre_Darts", Items(3, typeof(UILabel)));
        // The tip of a rival lost counts down on its label.
        Add("Panel_OnlineTip_RvialLost._Lab_TimeCount", Holding(typeof(UILabel)));
        // The online result: the next step's dialog starts hidden; a reaction (sent or received) is a stamp
        // with its word; the leave dialog of the game's own result board is not there.
        Add("Panel_OnlineGame_Result._Next_Tip", Off);
        Add("Panel_OnlineGame_Result._NextDialog", Nothing);
        foreach ((string name, string word) in new[] { ("Thank", "THANK YOU"), ("Nice", "NICE"), ("Great", "GREAT"), ("Again", "AGAIN") })
        {
            Add("Panel_OnlineGame_Result._Pre_ResultInfo_" + name, Template(Part.Of(name, typeof(OnlineResultInfo), typeof(UILabel), ("mText", word))));
        }
        // The head-to-head record: ten rows per game, the two sides' names and wins.
        Whole("Panel_Player_FightRecord", () => Part.Of(typeof(DRAVOVIA.Account.UI.Panel_Player_FightRecord),
            Part.Of("_01Grid", typeof(UIGrid), Part.Many(10, typeof(DRAVOVIA.Account.UI.FightRecordItem))),
            Part.Of("_CrGrid", typeof(UIGrid), Part.Many(10, typeof(DRAVOVIA.Account.UI.FightRecordItem)))));
        foreach (string labels in new[] { "_01Result", "_CRResult", "_SelfPlayerName", "_RivalPlayerName" })
        {
            Add("Panel_Player_FightRecord." + labels, Items(2));
        }
        Whole("Panel_Online_Video", () => Part.Of(typeof(Panel_Online_Video), typeof(WebCameraUtil)));
    }
}
