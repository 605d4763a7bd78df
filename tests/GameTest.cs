using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, as the example does, with its data in a folder of its own.
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Data;
        Scenes.Register();
        Scenes.Data = null;
        Money.money = 300;
        LangModel.Language = LangModel.Lang.EN;
        LangModel.LanguageChanged = null;
        DialogManager.displayDialogEvent = null;
        DialogManager.disabeDialogEvent = null;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Data, true);
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Program.Command(line);
    }

    // Starts a scene the way the example does; the Game scene is resumed at once.
    protected static void Open(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Do("wait 0.04");
        if (scene == "Game")
            Do("press Resume");
    }

    protected static T Find<T>(string name = null) where T : Component
    {
        foreach (var c in UnityEngine.Object.FindObjectsOfType<T>())
            if (name == null || c.name == name)
                return c;
        return null;
    }
}
