/*
 * Plays the Game scene through Program.Command scripts such as press, click, key, hold, look and
 * wait, then checks the money, texts, components and save files that result. Each test starts from
 * the base class's fresh game: 300 money, English, a 1280×720 screen, a fixed random seed and a
 * data folder of its own. Because of that start, positions, prices and weather timings repeat from
 * run to run and can be asserted as exact numbers. HenInCoop and EggLaid replay the shop purchases
 * and clicks that put a hen in the coop. Near compares float pairs that come from movement and
 * time steps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameJobTests : GameTest
{
    /// <summary>
    /// The coop label, the building info and the incubator tip are all on screen when Language
    /// switches them to Russian. The shop is then reopened so its texts are checked too. Last, food
    /// is set to 5 and one more click is expected to raise it to 15 of 20 with the label still in
    /// Russian, so labels built after the switch follow the language as well.
    /// </summary>
    [Fact]
    public void EveryShownTextFollowsTheLanguage()
    {
        Open("Game");
        Do("press OpenShop", "press BuyFood", "press CloseShop", "click", "press Language");
        Assert.StartsWith("Еда 20/20", Coop.GetComponentInChildren<TMPro.TMP_Text>().text);
        Assert.StartsWith("Курятник 1", Text("BuildingInfo"));
        Assert.Equal("Это инкубатор: положите в него яйцо.", Text("TipText"));
        Do("press OpenShop");
        Assert.StartsWith("Зерно", Text("InfoFood"));
        Assert.StartsWith("Курятник 1", Text("InfoCoop0"));
        Do("press CloseShop");
        Coop.CurFoodVol = 5;
        Do("click");
        Assert.StartsWith("Еда 15/20", Coop.GetComponentInChildren<TMPro.TMP_Text>().text);
    }

    /// <summary>
    /// Walking for 1 s moves 5 units along z, and running with LeftShift moves 8 more (5 to 13),
    /// which pins both speeds. The jump is checked 0.2 s in. After a further second and a 45-degree
    /// turn, the player is expected at x -35, back at height 1. A vertical look of -10 is expected
    /// to give a camera pitch of 20 degrees.
    /// </summary>
    [Fact]
    public void ThePlayerWalksRunsJumpsAndLooksAround()
    {
        Open("Game");
        Do("hold W 1");
        Assert.Equal(5f, Player.position.z, 1);
        Do("hold W+LeftShift 1");
        Assert.Equal(13f, Player.position.z, 1);
        Do("key Space", "wait 0.2");
        Assert.True(Player.position.y > 1.5f);
        Do("wait 1", "look 45 0", "hold W 1");
        Assert.Equal((-35f, 1f), (Player.position.x, Player.position.y), new Near());
        Do("look 0 -10");
        Assert.Equal(20f, Camera.main.transform.eulerAngles.x, 1);
    }

    /// <summary>
    /// Escape is expected to stop time and free the cursor while the Resume button exists. Resume
    /// restores both, and the button must then no longer be found.
    /// </summary>
    [Fact]
    public void EscapePausesAndResumeGoesOn()
    {
        Open("Game");
        Do("key Escape");
        Assert.Equal((0f, CursorLockMode.None), (Time.timeScale, Cursor.lockState));
        Assert.NotNull(Find<Button>("Resume"));
        Do("press Resume");
        Assert.Equal((1f, CursorLockMode.Locked), (Time.timeScale, Cursor.lockState));
        Assert.Null(Find<Button>("Resume"));
    }

    /// <summary>
    /// Money is set directly rather than through a purchase, and one 0.02 s step must be enough for
    /// the label to show it.
    /// </summary>
    [Fact]
    public void MoneyIsShown()
    {
        Open("Game");
        Money.money = 1234;
        Do("wait 0.02");
        Assert.Equal("1234", Text("Money"));
    }

    /// <summary>
    /// Two clicks move each tip on to its follow-up. The hen tip appears only after the hen has
    /// spent 11 s in the coop.
    /// </summary>
    [Fact]
    public void TipsShowAtStartAndEachIsFollowedByItsSecond()
    {
        Open("Game");
        Assert.Equal("This is the incubator: put an egg in it.", Text("TipText"));
        Do("click", "click");
        Assert.Equal("When the time is up, a hen hatches.", Text("TipText"));
        HenInCoop();
        Do("wait 11");
        Assert.Equal("Hens eat and drink every cycle: keep the coop fed and watered.", Text("TipText"));
        Do("click", "click");
        Assert.Equal("Rain and snow scare hens: give the coop an umbrella or a blanket.", Text("TipText"));
    }

    /// <summary>
    /// From 300, a hen at 100 and an umbrella leave 150, so the umbrella costs 50. The two items
    /// fill the first slots in the order they were bought.
    /// </summary>
    [Fact]
    public void TheShopSellsIntoTheInventoryAndShowsBuildings()
    {
        Open("Game");
        Do("press OpenShop");
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Assert.Equal(("Hen\nLayer", "100"), (Text("InfoHen"), Text("PriceHen")));
        Assert.StartsWith("Coop 1\n\nCost: 200\nTime Construction: 30", Text("InfoCoop0"));
        Assert.Equal(("Incubator 1\n\nCost: 150\nTime Construction: 20", "150"), (Text("InfoIncubator0"), Text("PriceIncubator0")));
        Do("press BuyHen", "press BuyUmbrella");
        Assert.Equal(150, Money.money);
        Assert.Equal(new[] { "Hen", "Umbrella" }, Inventory.Colections.Take(2).Select(c => c.data.name));
        Do("press CloseShop");
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
    }

    /// <summary>
    /// Alpha1 picks slot 0, which holds the food bought first. That slot is tinted (1, 0.8, 0) and
    /// takes the food's sprite, while the blanket's slot keeps full alpha. CloseInventory exists
    /// only while M has the inventory open.
    /// </summary>
    [Fact]
    public void NumberKeysSelectASlotAndMOpensTheInventory()
    {
        Open("Game");
        Do("press OpenShop", "press BuyFood", "press BuyBlanket", "press CloseShop", "key Alpha1");
        Assert.Equal((0, "Food"), (Inventory.ChoosingID, Inventory.ChooseData.data.name));
        Assert.Equal(new Color(1, 0.8f, 0, 1), Inventory.Image[0].color);
        Assert.Equal(1f, Inventory.Image[1].color.a);
        Assert.Equal(Scenes.Data.Food.image, Inventory.Image[0].sprite);
        Do("key M");
        Assert.NotNull(Find<Button>("CloseInventory"));
        Do("key M");
        Assert.Null(Find<Button>("CloseInventory"));
    }

    /// <summary>
    /// After one step, a click puts this same component into slot 0. Its object is expected to be
    /// moved down to y -20, not destroyed, so the reference stays usable.
    /// </summary>
    [Fact]
    public void AClickPicksUpAnItemLyingInTheWorld()
    {
        Open("Game");
        var food = UnityEngine.Object.Instantiate(Scenes.Data.Food.colections.gameObject, new Vector3(-40, 1.6f, 4), Quaternion.identity);
        Do("wait 0.02", "click");
        Assert.Same(food.GetComponent<Colections>(), Inventory.Colections[0]);
        Assert.Equal(-20f, food.transform.position.y);
    }

    /// <summary>
    /// Turning to the well and clicking fills the carried water to 10, which WaterSlider mirrors.
    /// Back at the coop, which holds 15 of 20, the first click opens the panel and the second
    /// pours: 5 fits and 5 stays in the inventory.
    /// </summary>
    [Fact]
    public void WaterFromTheWellIsPouredIntoACoop()
    {
        Open("Game");
        Do("look -45 0", "click", "look 45 0");
        Assert.Equal((10f, 10f), (Inventory.WaterCurVol, Find<Slider>("WaterSlider").value));
        Coop.CurWaterVol = 15;
        Do("click", "click");
        Assert.Equal((20f, 5f), (Coop.CurWaterVol, Inventory.WaterCurVol));
        Assert.EndsWith("Water 20/20", Coop.GetComponentInChildren<TMPro.TMP_Text>().text);
    }

    /// <summary>
    /// The first click shows the coop's English info and a 150 upgrade. Once the hen is in, slot 0
    /// is empty and the coop holds both its data and a live hen. Walking right for 1.2 s reaches
    /// the incubator, whose info the next click shows.
    /// </summary>
    [Fact]
    public void TheBuildingPanelShowsInfoAndTakesTheSelectedItem()
    {
        Open("Game");
        Do("click");
        Assert.Equal(Scenes.Data.Coops[0].InitializeInfo(LangModel.Lang.EN), Text("BuildingInfo"));
        Assert.Equal("Upgrade 150", Text("UpgradeText"));
        HenInCoop();
        Assert.Same(Scenes.Data.Hens[0], Coop.chikenDatas[0]);
        Assert.Null(Inventory.Colections[0]);
        Assert.NotNull(Coop.lifeChiken[0]);
        Do("hold D 1.2", "click");
        Assert.Equal("Incubator 1\n\nCost: 150\nTime Construction: 20", Text("BuildingInfo"));
    }

    /// <summary>
    /// The upgrade costs 150 of the 300. The old coop is compared with == because a destroyed Unity
    /// object equals null even though the reference itself is not null. The level-1 coop takes its
    /// place at (-40, 1.5, 10).
    /// </summary>
    [Fact]
    public void AnUpgradeCostsItsPriceAndReplacesTheBuilding()
    {
        Open("Game");
        var old = Coop;
        Do("click", "key E", "wait 0.02");
        Assert.Equal(150, Money.money);
        Assert.True(old == null);
        Assert.Equal((1, new Vector3(-40, 1.5f, 10)), (Coop.KletkaData.Lvl, Coop.transform.position));
    }

    /// <summary>
    /// EggChance 100 makes the hen lay for sure. After 11 s, food and water have each dropped from
    /// 20 to 19. The price follows the RuleTests rule: weight × 30, doubled when clean, 0 when
    /// broken.
    /// </summary>
    [Fact]
    public void HensEatDrinkAndLayPricedEggs()
    {
        Open("Game");
        Scenes.Data.Hens[0].EggChance = 100;
        HenInCoop();
        Do("wait 11");
        Assert.Equal((19f, 19f), (Coop.CurFoodVol, Coop.CurWaterVol));
        Assert.True(Until(() => Find<Egg>() != null, 25));
        var egg = Find<Egg>();
        Assert.Equal(egg.isIntegrity ? egg.Weight * 30 * (egg.isDirty ? 1 : 2) : 0, egg.EggCost);
        Assert.True(egg.EggCost > 0);
        Assert.Equal(new Vector3(-40, 1.6f, 7), egg.transform.position);
    }

    /// <summary>
    /// Without an umbrella, rain puts a -20 debuff on the coop. Once the coop has an umbrella, the
    /// debuff stays at 0 in later rain and the umbrella is shown.
    /// </summary>
    [Fact]
    public void RainPenalisesACoopWithoutUmbrellaShowsOneAndLightningGivesEveryHenAnExtraRoll()
    {
        Open("Game");
        var weather = Find<Wether>();
        Assert.True(Until(() => weather.isRain, 300));
        Assert.True(weather.Rain.isPlaying && weather.RainSound.isPlaying);
        Assert.Equal("CloudySky", RenderSettings.skybox.name);
        Assert.Equal(-20, Coop.WetherDebaf);

        Scenes.Data.Hens[0].EggChance = 100;
        Do("press OpenShop", "press BuyUmbrella", "press CloseShop", "click", "click");
        HenInCoop();
        int before = 0;
        // The assignment inside the condition records the egg count at every check that finds no
        // lightning. A count is never below 0, so that part never ends the wait. When lightning
        // shows, the check stops early and before keeps the last count, which must then grow by
        // exactly one.
        Assert.True(Until(() => weather.Lightnings.Any(l => l.activeSelf) || (before = UnityEngine.Object.FindObjectsOfType<Egg>().Length) < 0, 60));
        Assert.Equal(before + 1, UnityEngine.Object.FindObjectsOfType<Egg>().Length);
        Assert.True(Until(() => !weather.isRain, 60));
        Assert.Equal(0, Coop.WetherDebaf);
        Assert.True(Until(() => weather.isRain, 300));
        Assert.True(Named("Umbrella").activeSelf);
        Assert.Equal(0, Coop.WetherDebaf);
    }

    /// <summary>
    /// The second hen kind is set to hatch in 20 s. Its egg is picked up, carried right and put
    /// into the incubator, whose Progress slider takes 20 as its maximum.
    /// </summary>
    [Fact]
    public void AnEggHatchesIntoItsHenInTheIncubator()
    {
        Open("Game");
        Scenes.Data.Hens[1].eggData.SecForHatching = 20;
        EggLaid(1);
        Do("click", "hold D 1.2", "click", "click");
        var incubator = Find<Incubator>();
        Assert.Equal((true, 20f), (incubator.isHatching, Find<Slider>("Progress").maxValue));
        Do("wait 10");
        Assert.Equal("10 / 20", Text("TimeText"));
        // After saving to slot 1, a new incubator is expected, yet its 10 of 20 seconds carry
        // over. The last 10.1 s finish hatching and remove the slider. The hen appears at (-34,
        // 1.6, 8), and a click can pick it up.
        Do("key Escape", "press Saves", "press Save1", "wait 0.1", "press Resume");
        Assert.NotSame(incubator, Find<Incubator>());
        Assert.Equal((20f, 10f), (Find<Slider>("Progress").maxValue, Find<Slider>("Progress").value), new Near());
        Do("wait 10.1");
        Assert.Null(Find<Slider>("Progress"));
        var hen = UnityEngine.Object.FindObjectsOfType<Colections>().Last(c => c.data == Scenes.Data.Hens[1]);
        Assert.Equal(new Vector3(-34, 1.6f, 8), hen.transform.position);
        Do("click");
        Assert.Same(hen, Inventory.Colections[0]);
    }

    /// <summary>
    /// 200 is the starting 300 less the 100 hen. Walking back for 1 s into the selling point must
    /// add exactly this one egg's price, clear its slot, hide SellSign and start the two selling
    /// tips.
    /// </summary>
    [Fact]
    public void WalkingIntoTheSellingPointSellsEveryEggWithTwoTipsAtTheFirstVisit()
    {
        Open("Game");
        EggLaid();
        Do("click");
        int price = ((Egg)Inventory.Colections[0]).EggCost;
        Do("hold S 1");
        Assert.Equal(200 + price, Money.money);
        Assert.Null(Inventory.Colections[0]);
        Assert.False(Named("SellSign").activeSelf);
        Assert.Equal("Here you sell your eggs.", Text("TipText"));
        Do("click", "click");
        Assert.Equal("A clean, heavy egg brings more money.", Text("TipText"));
    }

    /// <summary>
    /// The egg is picked up and the player walks back for 0.4 s, which is not far enough to sell.
    /// The money and position changes made after saving are expected to be undone by Load1: 200
    /// money and z near -2.
    /// </summary>
    [Fact]
    public void ASlotSavesAndLoadsTheGameIsDeletedAndAnEmptySlotStartsANewGame()
    {
        Open("Game");
        EggLaid();
        Do("click", "hold S 0.4");
        var egg = (Egg)Inventory.Colections[0];
        Coop.CurFoodVol = 7;
        Do("key Escape", "press Save1", "wait 0.1");
        Assert.True(new[] { "/Inventory1.json", "/Game1.json", "/Screenshot1.png" }.All(f => File.Exists(Data + f)));
        var preview = Find<Save>().Image[0].texture;

        Money.money = 5;
        Player.position = new Vector3(0, 1, 0);
        Do("press Saves", "press Load1", "wait 0.1");
        Assert.Equal((200, -2f), (Money.money, Player.position.z), new Near());
        var loaded = (Egg)Inventory.Colections[0];
        Assert.Equal((3, 0, egg.EggCost, egg.Weight), (loaded.Type, loaded.Lvl, loaded.EggCost, loaded.Weight));
        // The loaded egg must point to the same EggData asset as the hen, not a copy.
        Assert.Same(Scenes.Data.Hens[0].eggData, loaded.data);
        Assert.Equal((7f, Scenes.Data.Hens[0]), (Coop.CurFoodVol, Coop.chikenDatas[0]));
        Assert.NotNull(Coop.lifeChiken[0]);
        var save = Find<Save>();
        Assert.NotEqual("", save.Texts[0].text);
        // The preview is expected to be the 1280-wide screenshot, at the resolution the base class
        // sets.
        Assert.Equal((1280, Color.white), (save.Image[0].texture.width, save.Image[0].color));
        // The texture shown before loading must be destroyed, which == null detects for a Unity
        // object.
        Assert.True(preview == null);

        Do("press Saves", "press Save2", "wait 0.1", "press Saves", "press Delete2");
        Assert.False(File.Exists(Data + "/Game2.json") || File.Exists(Data + "/Screenshot2.png"));
        // After Delete2, slot 1's preview stays opaque while slot 2's turns fully transparent.
        Assert.Equal((1f, 0f), (save.Image[0].color.a, save.Image[1].color.a));

        // An empty slot starts a new game with no coop, 300 money and an empty inventory, and
        // writes its Game3.json at once.
        Do("press Load3", "wait 0.1");
        Assert.Null(Coop);
        Assert.Equal(300, Money.money);
        Assert.All(Inventory.Colections, Assert.Null);
        Assert.True(File.Exists(Data + "/Game3.json"));
    }

    /// <summary>
    /// No save exists after 59 s, and one exists in slot 1 once 60 s have passed.
    /// </summary>
    [Fact]
    public void TheGameIsSavedEveryMinuteOfPlay()
    {
        Open("Game");
        Do("wait 59");
        Assert.False(File.Exists(Data + "/Game1.json"));
        Do("wait 1.1");
        Assert.True(File.Exists(Data + "/Game1.json"));
    }
}

/// <summary>
/// Two float pairs count as equal when each item differs by less than 0.1.
/// </summary>
class Near : System.Collections.Generic.IEqualityComparer<(float, float)>
{
    public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 0.1f && System.Math.Abs(a.Item2 - b.Item2) < 0.1f;
    /// <summary>
    /// The hash is constant, so every pair falls in one bucket and only Equals decides.
    /// </summary>
    public int GetHashCode((float, float) a) => 0;
}
