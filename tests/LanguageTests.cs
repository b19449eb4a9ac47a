/*
 * Serves version check 3 and its language file from a FakeApi, then waits for the program to load
 * that version and translate a key.
 */
using TeldaDor;
using Xunit;

public class LanguageTests
{
    /// <summary>
    /// A header line, then "|" and a JSON array that holds the same entry twice.
    /// </summary>
    const string File = "English:English\n|[" + Entry + "," + Entry + "]";
    const string Entry = "{\"Key\":\"ConnectRetry\",\"Languages\":[{\"LanguageName\":\"English\",\"LanguageData\":\"Retry\",\"FontName\":\"\"}]}";

    [Fact]
    public void ANewerLanguageFileIsDownloadedAndTranslates()
    {
        using var api = new FakeApi((path, fields) =>
            path.EndsWith("user/verifyVersion") ? "{\"result\":1,\"data\":{\"type\":0,\"newsopen\":0,\"languageVersion\":3,\"infoVersion\":\"1\"}}"
            : path == "/assets/lg/language3.txt" ? File : null);
        Stage.Open(api.Url);

        Assert.True(Stage.RunUntil(() => GM.DBM.LanguageVersion == 3));

        Assert.Equal("Retry", GM.DBM.CheckLanguageData("ConnectRetry"));
    }
}
