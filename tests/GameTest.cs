using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, as the example does, with its data in a folder of its own.
// An exception that the game prints, as Unity's console would, fails the test unless expected.
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter Output = new StringWriter();
    protected bool ExpectErrors;

    protected GameTest()
    {
        Console.SetOut(Output);
        Restart(null);
        Scenes.Register();
        Money.money = 300;
        DialogManager.displayDialogEvent = null;
        DialogManager.disabeDialogEvent = null;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Data, true);
        if (!ExpectErrors)
            Assert.DoesNotContain("Exception:", Output.ToString());
    }

    // A new start of the program on the same data folder.
    protected void Restart(string scene)
    {
        Engine.Reset();
        Application.persistentDataPath = Data;
        Screen.SetResolution(1280, 720, true);
        Scenes.Data = null;
        LangModel.Language = LangModel.Lang.EN;
        LangModel.LanguageChanged = null;
        if (scene != null)
            Open(scene);
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Program.Command(line);
    }

    // Opens a scene as the example does; the Game scene is resumed at once.
    protected static void Open(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Do("wait 0.04");
        if (scene == "Game")
            Do("press Resume");
    }

    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Program.Step)
            Do("wait 0.02");
        return condition();
    }

    protected static T Find<T>(string name = null) where T : Component
    {
        foreach (var c in UnityEngine.Object.FindObjectsOfType<T>())
            if (name == null || c.name == name)
                return c;
        return null;
    }
    protected static GameObject Named(string name) => System.Linq.Enumerable.First(Engine.Objects(), g => g.name == name);
    protected static string Text(string name) => Find<TMPro.TMP_Text>(name).text;
    protected static Inventory Inventory => Find<Inventory>();
    protected static Kletka Coop => Find<Kletka>();
    protected static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;

    protected DTO.SettingDTO Settings()
        => JsonConvert.DeserializeObject<DTO.SettingDTO>(File.ReadAllText(Data + "/SettingsDTO.json"));

    // A hen bought in the shop and put into the coop ahead: the first click opens its panel.
    protected static void HenInCoop(string buy = "BuyHen")
        => Do("press OpenShop", "press " + buy, "press CloseShop", "click", "click");

    // That hen, sure to lay, has laid an egg ahead of the player.
    protected static void EggLaid(int kind = 0)
    {
        Scenes.Data.Hens[kind].EggChance = 100;
        HenInCoop("Buy" + Scenes.Data.Hens[kind].name);
        Assert.True(Until(() => Find<Egg>() != null, 35));
    }
}
