// What the account pages' prefabs hold (login, sign-up, Home's news and friends, MyPage and its editors,
// friends, messages, the shops, help, the data pages). Rows of a list are named by their place ("0", "1"...),
// which a tap picks them by.
using DRAVOVIA.Account.UI;
using DRAVOVIA.Account.UI.Friend;
using DRAVOVIA.Account.UI.Message;
using DRAVOVIA.Main.UI;
using DRAVOVIA.Main.UI.CoinShop;
using DRAVOVIA.Main.UI.Rule;
using TeldaDor.NGUI;
using System.Linq;
using UnityEngine;

public static partial class Prefabs
{
    static partial void DefineAccount()
    {
        // Sign-up opens the completion page, which goes on to the top.
        Add("Panel_User_Register._RegisterComplated", Holding(typeof(Panel_RegisterCompletion)));
        // The first-time name and icon page localizes its title.
        Add("Panel_PlayerIcon_NameSetting._Title", Holding(typeof(UILabel), typeof(UILocalize)));
        // A portrait the user can change sits on its texture, as a picture loaded from a URL does.
        sByType[typeof(PortraitObject)] = Holding(typeof(UITexture));
        sByType[typeof(FlagObject)] = Holding();

        // Home: the news carousel and the news page (a news item, its dot); a friend's online tag has its label.
        sByName["_NewsGrid"] = Holding(typeof(UIGrid), typeof(UICenterOnChild));
        Add("Panel_Thumbnail_News._Pre_News", Template(Part.Of(typeof(ThumbnailNewsItem))));
        Add("Panel_News._Pre_News", Template(Part.Of(typeof(NewsItem))));
        sByName["_Pre_Dots"] = Template(Part.Of(typeof(NewsDotItem), typeof(UISprite)));
        Add("FriendItemAtHome._OnlineTag", Holding(typeof(UISprite), typeof(UILabel)));

        // MyPage: the card's SNS icons (facebook, twitter, instagram, weibo).
        Add("Panel_Account_Card._SNSFance", Items(4));
        // Friends: ten friends a page, five requests, five search results, the requests' tip.
        Whole("Panel_Account_Friends", () => Part.Of(typeof(Panel_Account_Friends),
            Part.Of("Friends", typeof(UIGrid), Part.Many(10, typeof(FriendItem), typeof(BoxCollider2D))),
            Part.Of("_Panel_StrangerBoard", typeof(TeldaDor.AirPanel), Part.Off, Part.Of(typeof(UIGrid), Part.Many(5, typeof(PlayerItemByMessage), typeof(BoxCollider2D)))),
            Part.Of("_Panel_SearchResultBoard", typeof(TeldaDor.AirPanel), Part.Off, Part.Of(typeof(UIGrid), Part.Many(5, typeof(PlayerItemBySearch), typeof(BoxCollider2D)))),
            Part.Of("_Panel_SearchBoard", typeof(TeldaDor.AirPanel), Part.Off),
            Part.Of("_MessageTip", Part.Of(typeof(Animation))),
            Part.Of("_ScrollViewFance", typeof(UISprite), typeof(BoxCollider2D))));
        // Messages: five chat partners a page, the chat's messages in a scroll view.
        Whole("Panel_Account_Message", () => Part.Of(typeof(Panel_Account_Message),
            Part.Of("Partners", typeof(UIGrid), Part.Many(5, typeof(PlayerItemByChat), typeof(BoxCollider2D))),
            Part.Of(typeof(UIScrollView), Part.Of("_ChatGrid", typeof(UIGrid)))));
        Add("Panel_Account_Message._Pre_MessageItem", Template(Part.Of(typeof(MessageItem))));
        foreach (string content in new[] { "_TxtContent_Rival", "_TxtContent_Self", "_VoiceContent_Rival", "_VoiceContent_Self" })
        {
            Add("MessageItem." + content, Holding(typeof(UILabel)));
        }
        // Another player's card: its rank rings and counters (C, B, A, S, SSS), SNS icons and photo slots.
        Add("Panel_Player_Card._PhotoGrid", Holding(typeof(UIGrid), typeof(UICenterOnChild)));
        Add("Panel_Player_Card._Spr_Rings", Items(5));
        Add("Panel_Player_Card._Count_Bgs", Items(5));
        Add("Panel_Player_Card._Sns", Items(4));
        Add("Panel_Player_Card._MakeFriendAnim", Holding(typeof(Animator)));

        // Help: the rules page's captions; the rule buttons are named after the help files.
        Whole("Panel_New_Help_Rule", () => Part.Of(typeof(Panel_New_Help_Rule), Part.Of(typeof(UIScrollView)),
            Part.Of("ZeroOneGame"), Part.Of("StandardCR"), Part.Of("CountUp"),
            Part.Of(typeof(Panel_New_Rules), Part.Of("_Grid", typeof(UIGrid), Part.Many(6, typeof(RuleCaption))))));

        // The card's editors: eleven colours and six built-in pictures for the background (tapped by name,
        // "_Colors3"), the four SNS inputs' hints; the two profile pages' six photos and localized shape and day
        // labels, and the editor's two inputs, each showing its text on its label.
        sByType[typeof(AccountBackgroundObject)] = Holding(typeof(UITexture));
        Add("Panel_Background_Edit_Card._Colors", Items(11));
        Add("Panel_Background_Edit_Card._Bgs", Items(6));
        Add("Panel_Sns_Edit._EmptyLabel", Items(4, typeof(UILocalize)));
        Add("Panel_Account_Summry._Pic", Items(6, typeof(UITexture)));
        Add("Panel_Account_Summry._Fav_Shap", Holding(typeof(UILabel), typeof(UILocalize)));
        Add("Panel_Account_Summry._OnlineDayLabel", Holding(typeof(UILabel), typeof(UILocalize)));
        Fill input = (owner, field) => { UIInput i = (UIInput)Holding()(owner, field); LabelOf(i); return i; };
        Add("Panel_Account_Summry._Profile", input);
        Add("Panel_Account_Summry._Fav_Player", input);
        Add("Panel_Player_Summry._Pic", Items(6, typeof(UITexture)));
        Add("Panel_Player_Summry._Fav_Shap", Holding(typeof(UILabel), typeof(UILocalize)));
        Add("Panel_Player_Summry._Online_Day", Holding(typeof(UILabel), typeof(UILocalize)));
        Add("Panel_Player_SNS._Sns", Items(4));

        // Family: three members' slots, each member's data page; the editor's member rows ("1".."3" are its
        // add/delete buttons).
        foreach (string slots in new[] { "_FamilyNames", "_FamilyRanks", "_Base", "_PlayDatabtn" })
        {
            Add("Panel_Account_Family." + slots, Items(3));
        }
        Add("Panel_Account_Family._FamilyPortraits", Items(3, typeof(UITexture)));
        Add("Panel_Account_Family._FamilyData", Items(3));
        Whole("Panel_Account_Family_Edit", () => Part.Of(typeof(Panel_Account_Family_Edit), Part.Of("1", typeof(UISprite)), Part.Of("2", typeof(UISprite)), Part.Of("3", typeof(UISprite))));
        Add("Panel_Account_Family_Edit._DeleteButtons", Named("1", "2", "3"));
        Add("Panel_Account_Family_Edit._Portraits", Items(3, typeof(UITexture)));
        // Each name label is the label of its name input: what the user types shows there.
        Add("Panel_Account_Family_Edit.NameLabel", (owner, field) => ((Panel_Account_Family_Edit)owner)._Names.Select(n => LabelOf(n, typeof(UILocalize))).ToArray());
        Add("Panel_Account_Family_Edit._Buttons", Items(3));
        foreach (string slots in new[] { "_FamilyRanks", "_NotEntryFamily", "_CameraIcon", "_Iconfence" })
        {
            Add("Panel_Account_Family_Edit." + slots, Items(3));
        }
        // The old accounts' move: the players to choose the master from (up to five), then the family from the
        // others; the success page is the scene's.
        Add("Panel_SetMainPlayer.P2FItems", Items(5));
        Add("Panel_SetFamily.P2FItems", Items(4));
        Add("P2FItem._Checker", Off);
        Add("Panel_SetFamily._SuccessPanel", (owner, field) =>
        {
            TeldaDor.AirPanel success = Resources.FindObjectsOfTypeAll<TeldaDor.AirPanel>().First(p => p.name == "P2FSuccess" && p.gameObject.scene.name != null);
            EventDelegate.Set(success.GetComponentInChildren<UIButton>(true).onClick, new EventDelegate((MonoBehaviour)owner, "GoToTop"));
            return success;
        });

        // The customize shop: a category's and a good's row; the preview's picture and trial movie.
        Add("Panel_Customize._Pre_GoodCategoryItem", Template(Part.Of(typeof(GoodCategoryItem), typeof(UISprite), typeof(BoxCollider2D))));
        Add("Panel_Customize._Pre_ThemeGoodCategoryItem", Template(Part.Of(typeof(GoodCategoryItem), typeof(UISprite), typeof(BoxCollider2D))));
        Add("Panel_Customize_GoodList._PreGoodItem", Template(Part.Of(typeof(GoodItem), typeof(BoxCollider2D))));
        Add("Panel_Customize_Preview._Previewer", Made(Part.Of("_Previewer", typeof(UITexture), typeof(URLTexture), Part.Of(typeof(MediaPlayerCtrl), typeof(UITexture), Part.Off))));
        Add("Panel_Customize_Preview._Dialog_Iap", Nothing);
        // The coin shop's six prices; the pay history's row.
        Add("Panel_CoinShop._Prices", Items(6));
        Add("Panel_PayHistory._Pre_PaymentItem", Template(Part.Of(typeof(PaymentItem))));
        // MyData: the header's ring per rank band, the stats meter's per stage, the ranking's category buttons, the
        // analysis's rates of the nine marks.
        Add("PlayerHeadLayer.HeadBgs", Items(6));
        Add("StatsUILayer.ProcessSpriteList", Items(5));
        Add("StatsUILayer.ProcessBgSpriteList", Items(5));
        foreach (string button in new[] { "BtnCountry", "BtnGroup", "BtnGlobal" })
        {
            Add("RankingUILayer." + button, Holding(typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image)));
        }
        Add("AnalysisUILayer._MarkHitPersent", Items(9));
        Add("LineChart.GoText", Holding(typeof(UnityEngine.UI.Text)));
        Add("LineChart.GoImage", Holding(typeof(UnityEngine.UI.Image)));
        Add("AwardUILayer.TextValues", Items(7));
        Add("AwardUILayer.ImageBars", Items(9, typeof(UnityEngine.UI.Text), typeof(RectTransform)));
        // The award list's 14 rows (two columns of seven), each with its three counts.
        Add("AwardUILayer._AwardItem", Named(Enumerable.Range(0, 14).Select(i => i.ToString()).ToArray()));
        Add("StatsUILayer.ImgProBg", Holding(typeof(UnityEngine.UI.Image), typeof(RectTransform)));
        Add("RankingListItemLayer.RatingBgs", Items(6));
        Add("PanelDetail._StatsUILayer", (owner, field) => owner.GetComponentInParent<DRAVOVIA.Data.UI.StatsUILayer>());
        // Guests: the guest page's three family slots and ten ready guests' slots.
        Whole("Panel_Guest", () => Part.Of(typeof(DRAVOVIA.PlayerSelect.UI.Panel_Guest),
            Part.Of("Families", typeof(UIGrid), Part.Many(3, typeof(DRAVOVIA.PlayerSelect.UI.FamilyPlayerItem), typeof(UIWidget), typeof(BoxCollider2D))),
            Part.Of("Guests", typeof(UIGrid), Part.Many(10, typeof(DRAVOVIA.PlayerSelect.UI.ReadyGuestItem), typeof(BoxCollider2D)))));
        // The country list's row.
        Add("Panel_Country_Edit._Pre_CountryItem", Template(Part.Of(typeof(CountryItem), typeof(BoxCollider2D))));
    }
}
