/*
 * Checks single game rules, mostly by calling components directly: egg pricing and random draws,
 * coop capacity, refused items, a full inventory, upgrade costs, refused inventory files and
 * localization keys, slot deletion, starvation and lightning. Most tests open the Game scene from
 * the base class's fresh start with 300 money.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// A whole, clean egg of weight 3 costs 3 × 30 × 2 = 180, and that value is written to
    /// EggData.Cost. A dirty one costs 90, and a broken one 0, while EggCost is expected to keep
    /// 90.
    /// </summary>
    [Fact]
    public void AnEggIsPricedByWeightAndDirtAndABrokenOneIsWorthNothing()
    {
        var egg = Engine.Prefab("Egg").AddComponent<Egg>();
        egg.EggData = ScriptableObject.CreateInstance<EggData>();
        egg.isIntegrity = true;
        egg.Weight = 3;
        Assert.Equal((180, 180), (egg.InitializeCost(), egg.EggData.Cost));
        egg.isDirty = true;
        Assert.Equal(90, egg.InitializeCost());
        egg.isIntegrity = false;
        Assert.Equal((0, 90), (egg.InitializeCost(), egg.EggCost));

        // For type 2, the drawn egg is expected to be clean and whole with a weight of 3 or 4, so
        // its cost is weight × 60.
        egg.EggData.type = 2;
        var other = Engine.Prefab("Egg").AddComponent<Egg>();
        other.EggData = egg.EggData;
        egg.RandomizeData(other);
        Assert.Equal((false, true), (other.isDirty, other.isIntegrity));
        Assert.Equal(other.Weight * 60, other.EggCost);
        Assert.InRange(other.Weight, 3, 4);

        // Over 100 draws of type 0, exactly four distinct pairs of weight and dirt are expected.
        egg.EggData.type = 0;
        var drawn = Enumerable.Range(0, 100).Select(_ => egg.RandomizeData(egg)).Select(e => (e.Weight, e.isDirty)).ToList();
        Assert.Equal(4, drawn.Distinct().Count());
    }

    /// <summary>
    /// AddWater returns what does not fit: 15 + 10 fills to 20 and gives back 5, while 10 + 4 fits
    /// wholly and gives back 0.
    /// </summary>
    [Fact]
    public void WaterFillsACoopUpToItsCapacityAndTheRestIsGivenBack()
    {
        Open("Game");
        Coop.CurWaterVol = 15;
        Assert.Equal((5f, 20f), (Coop.AddWater(10), Coop.CurWaterVol));
        Coop.CurWaterVol = 10;
        Assert.Equal((0f, 14f), (Coop.AddWater(4), Coop.CurWaterVol));
    }

    /// <summary>
    /// Four hens cost 400 of the 1000. Each is offered to the coop in turn, but only three are
    /// taken, and the fourth stays in slot 2. A food item given at 15 fills the coop to 20 and sets
    /// FoodBonus to 10. The incubator refuses food and leaves it selected.
    /// </summary>
    [Fact]
    public void AFullCoopFoodAtCapacityAndAnythingButAnEggInTheIncubatorAreRefused()
    {
        Open("Game");
        Money.money = 1000;
        for (int i = 0; i < 4; i++)
            Do("press OpenShop", "press BuyHen", "press CloseShop");
        Do("click", "click", "key Alpha1", "click", "key Alpha2", "click", "key Alpha3", "click");
        Assert.Equal(3, Coop.chikenDatas.Count(c => c != null));
        Assert.NotNull(Inventory.Colections[2]);

        Do("press OpenShop", "press BuyFood", "press CloseShop", "click");
        Assert.NotNull(Inventory.ChooseData);
        Coop.CurFoodVol = 15;
        Do("click");
        Assert.Null(Inventory.ChooseData);
        Assert.Equal((20f, 10), (Coop.CurFoodVol, Coop.FoodBonus));

        Do("press OpenShop", "press BuyFood", "press CloseShop", "hold D 1.2", "click", "click");
        Assert.Null(Find<Incubator>().Egg);
        Assert.NotNull(Inventory.ChooseData);
    }

    /// <summary>
    /// Eleven purchases cost only 200 and leave ten items, so ten are bought at 20 each. The
    /// eleventh, with every slot taken, charges nothing and creates no object.
    /// </summary>
    [Fact]
    public void AFullInventoryChargesNothingAndLeavesNoObjectBehind()
    {
        Open("Game");
        Money.money = 1000;
        Do("press OpenShop");
        for (int i = 0; i < 11; i++)
            Do("press BuyFood");
        Assert.Equal(800, Money.money);
        Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<Colections>().Length);
    }

    /// <summary>
    /// With 149 the upgrade is refused, so level 1 costs 150. With 1000, reaching level 2 leaves
    /// 550: 150 plus 300 for the second step. The Upgrade button is gone at that last level.
    /// </summary>
    [Fact]
    public void AnUpgradeIsRefusedWithoutMoneyAndIsAbsentAtTheLastLevel()
    {
        Open("Game");
        Money.money = 149;
        Do("click", "key E", "wait 0.02");
        Assert.Equal((0, 149), (Coop.KletkaData.Lvl, Money.money));
        Money.money = 1000;
        Do("key E", "wait 0.02", "click", "press Upgrade", "wait 0.02", "click");
        Assert.Equal((2, 550), (Coop.KletkaData.Lvl, Money.money));
        Assert.Null(Find<UnityEngine.UI.Button>("Upgrade"));
    }

    /// <summary>
    /// A file whose $type names a type outside the inventory's own is expected to fail
    /// deserialization with JsonSerializationException.
    /// </summary>
    [Fact]
    public void AnInventoryFileNamingAForeignTypeIsRefused()
    {
        File.WriteAllText(Data + "/Bad.json", "{\"$type\":\"System.IO.FileInfo, System.Private.CoreLib\",\"inventory\":[]}");
        Assert.Throws<JsonSerializationException>(() => Saving.LoadInventory(new Colections[10], null, null, "/Bad.json"));
    }

    [Fact]
    public void AMissingLocalizationKeyThrows()
    {
        Open("Menu");
        var text = Find<LocalizationText>();
        text._localizationKey = "no such key";
        Assert.Throws<InvalidOperationException>(text.Localize);
    }

    /// <summary>
    /// Deleting the slot that is in play must empty the game back to a new start and remove both of
    /// its files.
    /// </summary>
    [Fact]
    public void DeletingTheLoadedSlotResetsTheGame()
    {
        Open("Game");
        Do("press OpenShop", "press BuyHen", "press CloseShop", "key Escape", "press Save1", "wait 0.1", "press Saves", "press Delete1", "wait 0.02");
        Assert.Null(Coop);
        Assert.Null(Find<Incubator>());
        Assert.All(Inventory.Colections, Assert.Null);
        Assert.Equal(300, Money.money);
        Assert.False(File.Exists(Data + "/Inventory1.json") || File.Exists(Data + "/Game1.json"));
    }

    /// <summary>
    /// With food and water at 0, the hen dies within 40 s and its data is cleared. The further 30 s
    /// wait lets the empty coop run more cycles, and any exception then fails the test on disposal.
    /// </summary>
    [Fact]
    public void AStarvingHenDies()
    {
        Open("Game");
        HenInCoop();
        Coop.CurFoodVol = 0;
        Coop.CurWaterVol = 0;
        Assert.True(Until(() => Coop.lifeChiken[0] == null, 40));
        Assert.Null(Coop.chikenDatas[0]);
        Do("wait 30");
    }

    /// <summary>
    /// Waits up to 900 s for the last lightning object to become active.
    /// </summary>
    [Fact]
    public void EveryLightningFlashes()
    {
        Open("Game");
        var weather = Find<Wether>();
        Assert.True(Until(() => weather.Lightnings.Last().activeSelf, 900));
    }
}
