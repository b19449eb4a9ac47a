/*
 * Starts the program against a freshly reset board bridge and waits for the Login scene with the
 * board connected. It then drives the board from the bridge side: a hit string must reach
 * hitDartsEvent unchanged, and a power loss must report false, then true once power returns.
 */
using System.Collections.Generic;
using BoardStandIn;
using TeldaDor;
using UnityEngine.SceneManagement;
using Xunit;

public class BoardTests
{
    [Fact]
    public void StartFindsTheBoardAndItsHitsReachTheReferee()
    {
        GBBluetoothBridge.Reset();
        Stage.Open();

        Assert.True(Stage.RunUntil(() => SceneManager.GetActiveScene().name == "Login" && GBBleCore.Me.IsConnected));
        var hits = new List<string>();
        // hits.Add records every string the event passes, in order.
        GM.GJ.hitDartsEvent += hits.Add;
        Assert.True(GBBluetoothBridge.Current().Hit("3.4@"));
        Stage.RunUntil(() => hits.Count > 0, 5);

        Assert.Equal(new[] { "3.4@" }, hits);
    }

    [Fact]
    public void ALostBoardIsSearchedForAndReconnected()
    {
        GBBluetoothBridge.Reset();
        Stage.Open();
        Assert.True(Stage.RunUntil(() => SceneManager.GetActiveScene().name == "Login" && GBBleCore.Me.IsConnected));
        var states = new List<bool>();
        GBBleCore.Me.OnConnected_Callback += states.Add;

        GBBluetoothBridge.Current().SetPowered(false);
        Assert.True(Stage.RunUntil(() => states.Count == 1, 5));
        Assert.False(GBBleCore.Me.IsConnected);
        Assert.False(GBBluetoothBridge.Current().Hit("3.4@"));
        GBBluetoothBridge.Current().SetPowered(true);

        Assert.True(Stage.RunUntil(() => GBBleCore.Me.IsConnected, 10));
        // Only the two changes, off then on, may have been reported, in that order.
        Assert.Equal(new[] { false, true }, states);
    }
}
