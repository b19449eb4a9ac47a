// The scenes of the account: MyPage (its tab bar and the card it opens on), MyData (its tab bar over the five
// data layers and the header), the old accounts' move to a family (Players2Family), and BlockKing, whose game
// is not part of the source (the scene holds nothing of the program's).
using System;
using System.Linq;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Data.UI;
using DRAVOVIA.Main.UI.PlayerData;
using DRAVOVIA.Main.UI.Home;
using DRAVOVIA.P2F.UI;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void DefineAccount()
    {
        Scene("MyPage", Part.Of(typeof(Panel_Mypage_Base)), StartPage(typeof(Panel_Account_Card)));
        // MyData: the tab bar opens a copy of its layer (stats, awards, score, ranking, analysis), each with the
        // player's header.
        Scene("MyData", Part.Of(typeof(ImageManager)), StartPage(typeof(Panel_MyData_Base)), Part.Of(typeof(OperateUILayer), typeof(RectTransform),
            ("StatsUILayer", Layer(typeof(StatsUILayer), Part.Of("_01StatsBoard", typeof(StatsBoard)), Part.Of("_CRStatsBoard", typeof(StatsBoard)),
                Part.Of("_01_DetailListContainer", typeof(RectTransform), typeof(GridLayoutGroup)), Part.Of("_CR_DetailListContainer", typeof(RectTransform), typeof(GridLayoutGroup)),
                Part.Of("_LinChartAnchor", typeof(RectTransform)), Part.Of("_PanelDetail", typeof(PanelDetail)),
                ("_Pre_PanelDraw", Part.Of("PanelDraw", typeof(RectTransform), typeof(LineChart))),
                ("_Pre_ListItem", Part.Of("ListItem", Part.Of(typeof(Text)), Part.Of(typeof(Text)))))),
            ("AwardUILayer", Layer(typeof(AwardUILayer), Part.Of("_LeftListContainer", typeof(RectTransform), typeof(GridLayoutGroup)),
                Part.Of("_RightListContainer", typeof(RectTransform), typeof(GridLayoutGroup)),
                Part.Of("AwardItems", Part.Many(14, Part.Of(typeof(Text)), Part.Of(typeof(Text)), Part.Of(typeof(Text)))))),
            ("ScoreUILayer", Layer(typeof(ScoreUILayer), Part.Of("TableContent", typeof(RectTransform), typeof(GridLayoutGroup)),
                ("TemplateItemLayer", Part.Of("ScoreItem", typeof(ScoreItemLayer))))),
            ("RankingUILayer", Layer(typeof(RankingUILayer), Part.Of("PanelBtnType", typeof(RankingTypeUILayer),
                    Enum.GetValues(typeof(RankingItemTag)).Cast<RankingItemTag>().Select(t => Part.Of(t.ToString(), typeof(Button), typeof(RankingButtonType), ("Itemtag", t))).ToArray()),
                Part.Of("ScrollLayer", typeof(RankingListScrollLayer), Part.Of("LeftItem"), Part.Of("CenterItem"), Part.Of("RightItem"),
                    ("TepmlateItem", Part.Of("RankRow", typeof(RankingListItemLayer)))),
                Part.Of("MyRankLayer", Part.Of(typeof(Text)), Part.Of(typeof(Text)), Part.Of(typeof(Text))))),
            ("AnalysisUILayer", Layer(typeof(AnalysisUILayer), Part.Many(10, typeof(AnalysisBar))))));
        // The old accounts' move to a family; its success page's button leads to the top.
        Scene("Players2Family", StartPage(typeof(Panel_SetMainPlayer)), Part.Of("P2FSuccess", typeof(TeldaDor.AirPanel), Part.Off,
            Part.Of("ToTop", typeof(UIButton), typeof(BoxCollider2D))));
        Scene("BlockKing");
        // Home's five online friends.
        Table["UI"][0].Children.AddRange(Part.Many(5, typeof(FriendItemAtHome)));
    }

    // A MyData layer (a prefab the tab bar copies) with the player's header and its own parts.
    static Part Layer(Type layer, params object[] parts)
    {
        Part p = Part.Of(parts);
        p.Name = layer.Name;
        p.Components.Insert(0, layer);
        p.Components.Add(typeof(RectTransform));
        p.Children.Add(Part.Of("PlayerHeadLayer", typeof(PlayerHeadLayer)));
        return p;
    }
}
