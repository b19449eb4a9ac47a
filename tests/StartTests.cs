/*
 * Checks that a fresh program with no reachable server goes from the Loading scene to Login, and
 * that by then it has a panel manager and a board core; only scenes loaded after Stage.Open
 * returns are recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunGoesThroughLoadingToLogin()
    {
        Stage.Open();
        var scenes = new List<string>();
        SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);

        bool reached = Stage.RunUntil(() => SceneManager.GetActiveScene().name == "Login");

        Assert.True(reached);
        Assert.Equal(new[] { "Loading", "Login" }, scenes);
        Assert.NotNull(Object.FindObjectOfType<TeldaDor.AirPanelManager>());
        Assert.NotNull(GBBleCore.Me);
    }
}
