// The scenes of the account: MyPage (its tab bar and the card it opens on), MyData (its tab bar over the five
// data layers and the header), the old accounts' move to a family (Players2Family), and BlockKing, whose game
// is not part of the source (the scene holds nothing of the program's).
using DRAVOVIA.Account.UI;
using DRAVOVIA.Main.UI.Home;
using DRAVOVIA.P2F.UI;

public static partial class Scenes
{
    static partial void DefineAccount()
    {
        Scene("MyPage", Part.Of(typeof(Panel_Mypage_Base)), StartPage(typeof(Panel_Account_Card)));
        Scene("Players2Family", StartPage(typeof(Panel_SetMainPlayer)));
        Scene("BlockKing");
        // Home's five online friends.
        Table["UI"][0].Children.AddRange(Part.Many(5, typeof(FriendItemAtHome)));
    }
}
