using System;
using System.IO;
using GameCore;
using GameLogic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: the engine stand-in is one static world, so each test starts from an empty
/// scene, no cloud and an empty data folder.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Host.Reset();
        GameManager.balanceSheetId = null;
        GoogleSheet.url = null;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// The balance book kept from an earlier load, with scene 1 loaded, so animals and shops are
    /// tuned from it.
    /// </summary>
    protected static Scene BuildTuned()
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "balance.json"), Path.Combine(Application.persistentDataPath, "balance.json"));
        GameManager.balanceSheetId = "balance";
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Scene scene = Scene.Build();
        Host.Frame();
        return scene;
    }

    public void Dispose()
    {
        Host.Reset();
    }
}
