/*
 * Runs the program against a fake API that answers only the version check, once with type 0 and
 * once with type 2. The test then checks whether the app reaches Login, or holds at Preload and
 * shows a quit dialog.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VersionCheckTests
{
    static string Answer(int type)
    {
        return "{\"result\":1,\"data\":{\"type\":" + type + ",\"newsopen\":0,\"languageVersion\":0,\"infoVersion\":\"1\"}}";
    }

    [Fact]
    public void CurrentVersionEntersTheGameAndSignsTheRequest()
    {
        using var api = new FakeApi((path, fields) => path.EndsWith("user/verifyVersion") ? Answer(0) : null);
        Stage.Open(api.Url);

        Assert.True(Stage.RunUntil(() => SceneManager.GetActiveScene().name == "Login"));

        var request = api.Requests.First(r => r.Path.EndsWith("user/verifyVersion"));
        Assert.Equal("430", request.Fields["version"]);
        // The expected md5 field is the lowercase hex MD5 of the UTF-8 bytes of userNo and
        // version, joined with no separator.
        string values = request.Fields["userNo"] + request.Fields["version"];
        string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(values))).ToLowerInvariant();
        Assert.Equal(md5, request.Fields["md5"]);
    }

    [Fact]
    public void ForcedUpdateAsksAndStaysOutOfTheGame()
    {
        using var api = new FakeApi((path, fields) => path.EndsWith("user/verifyVersion") ? Answer(2) : null);
        Stage.Open(api.Url);

        Assert.True(Stage.RunUntil(() => AndroidDialog.Last != null && AndroidDialog.Last.NoText == "Quit"));
        // This runs frames for one more second and ignores the false result, so that a late scene
        // change would fail the next assert.
        Stage.RunUntil(() => false, 1);

        Assert.Equal("Preload", SceneManager.GetActiveScene().name);
        AndroidDialog.Last.Press(AndroidDialogResult.NO);
        Stage.RunUntil(() => EngineLoop.QuitRequested, 5);
        Assert.True(EngineLoop.QuitRequested);
    }
}
