// The scenes of the account: MyPage, MyData, the old accounts' move to a family (Players2Family).
using DRAVOVIA.Account.UI;

public static partial class Scenes
{
    static partial void DefineAccount()
    {
    }
}
