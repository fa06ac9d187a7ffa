// Jobs 1-9 (start, gift, build, produce, renew, sell, delete, research, upgrade) played through the
// host, then the rules they rest on: number texts, offline earnings, power sales and heat.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the game's economy through host command lines and checks the numbers it leaves in
/// StatsManager, the HUD texts and the save. Each test starts from the fresh game GameTest
/// launches, seeds money, research steps or saved keys directly, then drives clicks, taps and
/// waits. Build, Given and Away wrap the sequences most tests repeat. A reload comes either from
/// Restart on the same data folder or from Away, which rewrites the saved date between End and
/// Start so the next start sees time pass. Cells are addressed by grid coordinates, and At reads
/// what BuildingSystem holds for a cell.
/// </summary>
public class EconomyTests : GameTest
{
    /// <summary>
    /// Looks the cell up in buildingsPos by its Vector2; an empty cell reads as null, which the
    /// asserts test with ==.
    /// </summary>
    static Building At(int x, int y) { return Get<BuildingSystem>().buildingsPos[new Vector2(x, y)]; }

    /// <summary>Build mode, building `type`, a tap on each (x, y) pair of `cells`, confirm.</summary>
    void Build(int type, params int[] cells)
    {
        // The leading one-second wait lets a building be chosen again after an earlier Build; if
        // money does not cover one building, ChooseBuilding is refused and build mode stays off,
        // as Job03 shows.
        Run("wait 1", "click GUI.BuildMode", "click BuildGUI.ChooseBuilding " + type);
        // Cells come as flat x, y pairs stepping by two, so Build(0, 1, 1, 2, 1) taps (1, 1) and
        // then (2, 1); callers pass an even count.
        for (int i = 0; i < cells.Length; i += 2)
            Run("tap " + cells[i] + " " + cells[i + 1]);
        // The charge is the building's price times the frames marked, and placing also saves at
        // once, which Job07 reads back.
        Run("click BuildingSystem.PlaceBuilding");
    }

    /// <summary>Research steps given, not bought (the job under test is not research).</summary>
    static void Given(params int[] steps)
    {
        // Writes 1 into unlockedTech for each step without paying the research price, so money and
        // research points stay as the test set them; each step must be a valid index.
        foreach (int s in steps)
            Get<ResearchGUI>().unlockedTech[s] = 1;
    }

    /// <summary>The app quits, `seconds` pass (the saved date is moved back), saved keys are edited, and it starts again.</summary>
    void Away(double seconds, params string[] savedKeyValues)
    {
        // End comes first so that the date and keys written next are the ones Start reads;
        // Away(3600) puts the date one hour back, which the start reads as a secondsDifference of
        // 3600 to 3601.
        Game.End();
        PlayerPrefs.SetString("DateString", DateTime.Now.AddSeconds(-seconds).ToBinary().ToString());
        // savedKeyValues alternates key and value: "MoneyGain", "8", "ResearchGain", "2" writes
        // two keys, each stored as a string.
        for (int i = 0; i < savedKeyValues.Length; i += 2)
            PlayerPrefs.SetString(savedKeyValues[i], savedKeyValues[i + 1]);
        Game.Start(DataFolder);
    }

    [Fact]
    public void Job01_Start_LoadsSaveWithOfflineEarningsAtQuarterRate()
    {
        Assert.Equal("en", StatsManager.languageManager.CurrentlyLoadedCulture.languageCode);
        // A fresh game has no money, and the HUD writes it with two decimals.
        Assert.Equal("0.00", Get<GUI>().moneyText.text);
        // The Tesla offer timer starts between 60 and 90 s, which Job12 waits out.
        Assert.InRange(Stats.teslaTimer, 60f, 90f);
        Assert.False(WasPrinted("ChronoPanel SetTrigger Open"));    // no save: no offline panel
        Run("wait 1.5");
        // The first gift countdown has ended within this wait, which Job02 relies on.
        Assert.True(WasPrinted("Animator GiftImage SetBool GAvailable True"));   // the gift timer ran out

        // 50 pays for one office at (1, 1).
        Stats.money = 50;
        Build(1, 1, 1);
        Stats.tempPower = 200;                       // stored power the office sells at 5 a second
        Run("wait 3");
        // Three seconds of selling pass first, so saved is the balance the reload must start from.
        double saved = Stats.money;
        Away(3600);
        Assert.True(WasPrinted("Animator ChronoPanel SetTrigger Open"));
        Assert.IsType<Office1>(At(1, 1));
        Assert.InRange(Stats.secondsDifference, 3600, 3601);
        // Offline money is a quarter of the 5-a-second office rate per second away: 3600 s gives 5
        // × 3600 / 4 = 4500.
        double earned = 5 * Stats.secondsDifference / 4;
        Assert.Equal(saved + earned, Stats.money, 6);
        // The offline panel shows only the offline part, formatted as the HUD formats money.
        Assert.Equal(Get<GUI>().IntegerSystem(earned, true), Get<GUI>().chronoMoneyText.text);
        // AddChronoData closes the offline panel and clears chronoPanelOpen.
        Run("click StatsManager.AddChronoData");
        Assert.True(WasPrinted("Animator ChronoPanel SetTrigger Exit"));
        Assert.False(Stats.chronoPanelOpen);
    }

    [Fact]
    public void Job01_Start_LoadsOldFormatSave()
    {
        Game.End();
        PlayerPrefs.DeleteKey(GameData.NEW_SAVE_KEY);         // old format: no "newData"
        // The old save class is reached through reflection; passing true to CreateInstance lets a
        // non-public constructor be used.
        var type = typeof(GameData).Assembly.GetType("PlayerData");
        object data = Activator.CreateInstance(type, true);
        var pos = (int[,])type.GetField("buildingPos").GetValue(data);
        // Every cell of the 120 × 120 grid is set to -1 first; only the two cells filled below
        // hold building codes.
        for (int i = 0; i < 120; i++)
            for (int j = 0; j < 120; j++)
                pos[i, j] = -1;
        // Grid indexes are coordinates plus 60: cell (1, 1) is [61, 61] and cell (3, 1) is [63,
        // 61].
        pos[61, 61] = 0;                                       // a wind turbine on cell (1, 1), 2 s left
        ((double[,])type.GetField("buildingLifeTime").GetValue(data))[61, 61] = 2;
        pos[63, 61] = 1;                                       // an office on cell (3, 1)
        ((int[])type.GetField("unlockedTechs").GetValue(data))[1] = 1;
        // Both save files get the same data; the last block deletes the quit file to show that
        // gameData.dat alone still loads.
        foreach (string file in new[] { "gameData.dat", "gameDataQuit.dat" })
            Serializer.SavetoFile<object>(Path.Combine(DataFolder, file), data);

        Game.Start(DataFolder);
        // Lifetime 2 was saved; the range 1 to 2 allows for the time that passes during start.
        Assert.InRange(At(1, 1).GetComponent<WindTurbine>().lifetime, 1, 2);
        Assert.IsType<Office1>(At(3, 1));
        Assert.Equal(1, Get<ResearchGUI>().unlockedTech[1]);
        // The save made on Restart writes newData, so later loads no longer take the old-format
        // path.
        Restart();                                             // the next save carries it on in the new format
        Assert.True(PlayerPrefs.HasKey(GameData.NEW_SAVE_KEY));
        Assert.IsType<Office1>(At(3, 1));

        Game.End();                                            // only gameData.dat left: it still loads
        // The key is deleted again so the old-format branch is taken once more.
        PlayerPrefs.DeleteKey(GameData.NEW_SAVE_KEY);
        File.Delete(Path.Combine(DataFolder, "gameDataQuit.dat"));
        Game.Start(DataFolder);
        Assert.IsType<Office1>(At(3, 1));
    }

    [Fact]
    public void Job02_FreeGift_PaysPrizeThenCountsDownAgain()
    {
        // A tap right after opening is refused because the first countdown is still running.
        Run("click GiftSystem.OpenPanel", "click GiftSystem.TapOnGift");
        Assert.Equal(0, Stats.money);                          // refused: still counting down
        Run("wait 1", "click GiftSystem.TapOnGift");
        Assert.InRange(Stats.money, 150, 300);
        Run("wait 1");
        // The prize text appears after a second as "+" and the whole balance, since money was 0
        // before the gift.
        Assert.Equal("+" + Get<GUI>().IntegerSystem(Stats.money, true), Get<GiftSystem>().prizeTxt.text);
        Run("click GiftSystem.ClosePanel");
        // Closing the panel saves the new 120 s countdown under GiftSeconds.
        Assert.Equal(120f, PlayerPrefs.GetFloat("GiftSeconds"));   // saved with the new timer
        double prize = Stats.money;
        Run("click GiftSystem.OpenPanel", "click GiftSystem.ClosePanel");   // closed again at once: still one countdown
        // After 60 of the 120 s the tap pays nothing; 61 more seconds pass 120, and the next tap
        // pays.
        Run("wait 60", "click GiftSystem.OpenPanel", "click GiftSystem.TapOnGift");
        Assert.Equal(prize, Stats.money);
        Run("wait 61", "click GiftSystem.TapOnGift");
        Assert.True(Stats.money > prize);
    }

    [Fact]
    public void Job03_Build_MarksFramesAndChargesPriceTimesFrames()
    {
        var gui = Get<GUI>();
        // ChooseBuilding 1 with no money is refused and leaves build mode off.
        Run("click GUI.BuildMode", "click BuildGUI.ChooseBuilding 1");
        Assert.False(gui.buildMode);                           // refused: an office costs 50
        Stats.money = 60;
        // Tapping (3, 1) twice unmarks it, so two frames remain: 2 × 50 = 100 is the cost shown.
        Run("click BuildGUI.ChooseBuilding 1", "tap 1 1", "tap 2 1", "tap 3 1", "tap 3 1");
        Assert.Equal("BUILD COST: 100.00", Get<BuildingSystem>().buildCostText.text);
        // 60 is below 100, so nothing is placed and the money stays.
        Run("click BuildingSystem.PlaceBuilding");
        Assert.Equal("NOT ENOUGH MONEY!", Game.Message());
        Assert.True(At(1, 1) == null);
        Stats.money = 100;
        Run("click BuildingSystem.PlaceBuilding");
        // 100 − 2 × 50 leaves 0, and only the two marked cells get offices.
        Assert.Equal(0, Stats.money, 6);
        Assert.IsType<Office1>(At(1, 1));
        Assert.IsType<Office1>(At(2, 1));
        Assert.True(At(3, 1) == null);

        Stats.money = 1;
        // 1 money is enough to choose a wind turbine.
        Run("wait 1", "click GUI.BuildMode", "click BuildGUI.ChooseBuilding 0");
        // Clearing Printed makes the sound check below see only this tap.
        Printed.Clear();
        Run("tap 1 1");                                        // a built cell: error frame
        Assert.True(WasPrinted("Sound wrong"));
        // CancelBuild leaves build mode and removes every frame, the error frame and the one on
        // (4, 1) included.
        Run("tap 4 1", "click GUI.CancelBuild");
        Assert.False(gui.buildMode);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), r => r.gameObject.name == "Frame(Clone)");
    }

    [Fact]
    public void Job04_Produce_PowerMoneyAndResearchEachSecond()
    {
        Stats.money = 2000;
        // Steps 1 and 5 let buildings 6 and 8 be built here; Given skips their research price.
        Given(1, 5);
        // An office (1), a small research centre (6) and a battery (8) go down before the
        // turbines.
        Build(1, 3, 1);
        Build(6, 3, 2);
        Build(8, 4, 1);
        Build(0, 1, 1, 2, 1, 1, 2, 2, 2);                      // four wind turbines: 0.5 power a second each
        Run("wait 3");
        var gui = Get<GUI>();
        Assert.Equal("+2.00/s", gui.powerGainTxt.text);
        Assert.Equal("+2.00/s", gui.moneyGainTxt.text);        // the office sells all of it
        Assert.Equal("+1.00/s", gui.researchGainTxt.text);
        // Nothing is stored because the 2 a second made are all sold; the base cap is 200.
        Assert.Equal("0.00/300.00", gui.powerText.text);       // the battery adds 100 to the cap
    }

    [Fact]
    public void Job05_Renew_ByTapAndByAutoReplaceKeptOverRestarts()
    {
        // 1 money pays for one turbine and leaves none to renew it.
        Stats.money = 1;
        Build(0, 1, 1);
        // A turbine lives 5 s, so after 6 s it is spent.
        Run("wait 6");
        var turbine = (WindTurbine)At(1, 1);
        Assert.True(turbine.lifetime <= 0);
        // Tapping a spent building renews it; with 0 money the renewal is refused.
        Run("tap 1 1");
        Assert.Equal("NOT ENOUGH MONEY!", Game.Message());
        Stats.money = 10;
        Run("wait 2");
        Assert.True(turbine.lifetime <= 0);                    // auto-replace is on, but not research step 3
        // The renewal costs 1: money goes from 10 to 9 and lifetime back to 5.
        Run("tap 1 1");
        Assert.Equal(5, turbine.lifetime);
        Assert.Equal(9, Stats.money);

        Run("click StatsPanel.AutoReplaceSwitcher");           // refused: needs research step 3
        // Auto-replace starts on in a fresh game, and the refused switch leaves it so.
        Assert.True(Stats.autoReplacing);
        Given(3);
        // With step 3 given, this click turns auto-replace off.
        Run("wait 0.1", "click StatsPanel.AutoReplaceSwitcher", "wait 6");
        Assert.True(turbine.lifetime <= 0);                    // switched off: stays spent
        Restart();
        // The switch state is saved and survives the restart.
        Assert.False(Stats.autoReplacing);
        Run("wait 2");
        // While switched off, the spent turbine costs nothing over two seconds.
        Assert.Equal(9, Stats.money);
        Run("click StatsPanel.AutoReplaceSwitcher", "wait 2");
        Assert.Equal(8, Stats.money);                          // switched on: renews itself
        Assert.True(At(1, 1).lifetime > 0);
        Restart();
        Assert.True(Stats.autoReplacing);
    }

    [Fact]
    public void Job06_SellPower_TurnsStoredPowerIntoMoney()
    {
        // 4 money pays for four turbines, so money is 0 before selling and equals the stored power
        // after.
        Stats.money = 4;
        Build(0, 1, 1, 2, 1, 1, 2, 2, 2);
        Run("wait 2.5");
        double stored = Stats.tempPower;
        // With no office nothing is sold, so all power made is stored.
        Assert.Equal(6, stored);
        // SellPower moves all of tempPower into money, one for one, and empties it.
        Run("click GUI.SellPower");
        Assert.Equal(stored, Stats.money);
        Assert.Equal(0, Stats.tempPower);
        Assert.True(WasPrinted("Sound sell"));
    }

    [Fact]
    public void Job07_Delete_RemovesTappedBuildingAndSavesOnLeaving()
    {
        Stats.money = 50;
        Build(1, 1, 1);
        // Placing saves at once: the save holds exactly one building.
        Assert.Single(Serializer.LoadfromPlayerPrefs<NewPlayerData>(GameData.NEW_SAVE_KEY).buildingsSerializable);
        // In delete mode a tap removes the building and lowers the office count to 0.
        Run("click GUI.DeleteMode", "tap 1 1");
        Assert.True(At(1, 1) == null);
        Assert.Equal(0, Stats.office1Amount);
        Assert.True(WasPrinted("Sound delete"));
        // Leaving delete mode saves again, now with no buildings.
        Run("click GUI.DeleteMode");
        Assert.Empty(Serializer.LoadfromPlayerPrefs<NewPlayerData>(GameData.NEW_SAVE_KEY).buildingsSerializable);

        Stats.money = 10;
        Build(0, 1, 1);                                        // the bonus reset removes every building
        Assert.Single(GameData.data.buildingsScripts);
        // The wait lets the removed objects be destroyed before the scene is searched.
        Run("click BuildingSystem.BonusResetBuildings", "wait 0.2");
        Assert.Empty(GameData.data.buildingsScripts);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameObject>(), o => o.name == "WindPlant_Tile(Clone)");
    }

    [Fact]
    public void Job08_Research_BuysStepsAndUnlocksWhatTheyGive()
    {
        var research = Get<ResearchGUI>();
        // BuildButton6 is the small research centre's build button, locked until step 1.
        var lockedCentre = Scene.Objects["BuildButton6"].GetComponent<Button>();
        Stats.money = 99;
        Run("click GUI.ResearchPanel", "click ResearchGUI.UnlockTech 1");
        Assert.Equal(0, research.unlockedTech[1]);             // refused: step 1 costs 100 money
        Assert.False(lockedCentre.interactable);
        Stats.money = 100;
        Run("click ResearchGUI.UnlockTech 1");
        Assert.Equal(1, research.unlockedTech[1]);
        Assert.Equal(0, Stats.money);
        // A bought step's button leaves the research list.
        Assert.DoesNotContain(research.buttons, b => b.gameObject.name == "Research1");
        Assert.True(lockedCentre.interactable);                // small research centre unlocked

        // autoReplacing is cleared first so that buying step 3 can be seen turning it on.
        Stats.autoReplacing = false;
        Run("click ResearchGUI.UnlockTech 3");
        Assert.Equal(0, research.unlockedTech[3]);             // refused: 300 research points
        Stats.researchPoints = 300;
        Run("click ResearchGUI.UnlockTech 3");
        Assert.Equal(1, research.unlockedTech[3]);
        Assert.Equal(0, Stats.researchPoints);
        Assert.True(Stats.autoReplacing);
        // With two steps bought, 29 buttons remain, and a restart rebuilds the list with the same
        // count.
        Assert.Equal(29, research.buttons.Count);
        Restart();
        Assert.Equal(29, Get<ResearchGUI>().buttons.Count);
    }

    [Fact]
    public void Job09_Upgrade_RaisesLevelsByTheFormulas()
    {
        var upgrades = Get<UpgradeGUI>();
        Stats.money = 100;
        Run("click GUI.UpgradePanel");
        Assert.Equal("LEVEL: 0", upgrades.productionLvlTexts[0].text);
        // The wind turbine's production upgrade costs 250 at level 0.
        Assert.Equal("250.00", upgrades.productionPriceTexts[0].text);
        Run("click UpgradeGUI.UpgradeProduction 0");
        Assert.Equal("NOT ENOUGH MONEY!", Game.Message());
        Assert.Equal(0, Stats.windTurbine.productionlvl);
        // 265 is 250 for production plus 15 for lifetime, which leaves 0.
        Stats.money = 265;
        Run("click UpgradeGUI.UpgradeProduction 0", "click UpgradeGUI.UpgradeLifeTime 0");
        Assert.Equal(0, Stats.money, 3);
        Assert.Equal(0.75, Stats.windTurbine.powerProduction, 6);     // 0.5 x 1.5
        Assert.Equal(10, Stats.windTurbine.lifeTime);                  // 5 x 2
        Assert.Equal("LEVEL: 1", upgrades.productionLvlTexts[0].text);
        Assert.Equal("700.00", upgrades.productionPriceTexts[0].text); // 250 x 2.8
        Assert.Equal("180.00", upgrades.lifeTimePriceTexts[0].text);   // 15 x 12
    }

    [Fact]
    public void Save_TokamakHalfSpentComesBackHalfSpent()
    {
        // Money is set far above any price, so cost never blocks these builds.
        Stats.money = 1e30;
        // Steps 24 and 28 let buildings 24 and 19 be built.
        Given(24, 28);
        Build(24, 2, 1);                                       // the biggest generator beside it
        Build(19, 1, 1);
        // The lifetime is written directly rather than waiting 300 s.
        At(1, 1).lifetime = 300;                               // half of its 600 s
        Restart();
        var tokamak = At(1, 1).GetComponent<Tokamak>();
        // Up to 2 s may pass over the restart.
        Assert.InRange(tokamak.lifetime, 298, 300);
        // The bar's x scale is lifetime over its full 600 s: 300 / 600 = 0.5.
        Assert.InRange(tokamak.lifeBar.transform.localScale.x, 0.49f, 0.51f);
    }

    [Fact]
    public void Produce_FusionLifeBarShrinksWithItsLifetime()
    {
        Stats.money = 1e30;
        Given(21, 28);
        for (int i = 0; i < 10; i++)                            // generators' max heat x 2^10, to bear the reactor
            Run("click UpgradeGUI.UpgradeLifeTime 11");
        Build(24, 2, 1);
        Build(18, 1, 1);
        // Ten seconds pass, so about 590 s remain and the bar stands just under full; the ranges
        // allow for timing.
        Run("wait 10");
        var reactor = At(1, 1).GetComponent<FusionReactor>();
        Assert.InRange(reactor.lifetime, 585, 595);
        Assert.InRange(reactor.lifeBar.transform.localScale.x, 0.97f, 0.995f);
    }

    [Theory]
    [InlineData(999d, "999.00")]
    [InlineData(1000d, "1.00k")]
    [InlineData(1e6, "1.00M")]
    [InlineData(999e18, "999.00AB")]
    [InlineData(1e21, "1.00AC")]
    [InlineData(2e72, "0.00TOO MUCH")]
    public void Rule_IntegerSystemSuffixBoundaries(double number, string text)
    {
        // Values below 1000 print with two decimals and no suffix; each further factor of 1000
        // takes the next suffix, so 999e18 is the last value with AB and 1e21 the first with AC,
        // and past the last suffix the text is 0.00TOO MUCH.
        Assert.Equal(text, Get<GUI>().IntegerSystem(number, true));
    }

    [Theory]
    [InlineData(43200, 43200)]           // half a day: credited at a quarter rate
    [InlineData(3 * 86400, 86400)]       // three days: capped at one day
    public void Rule_OfflineEarningsQuarterRateCappedAtOneDay(int away, int credited)
    {
        // MoneyGain and ResearchGain are written as the per-second rates the reload credits.
        Away(away, "MoneyGain", "8", "ResearchGain", "2");
        // The credit is the time away, capped at 86400, divided by 4: three days give 8 × 86400 /
        // 4 = 172800 money, and half a day gives 8 × 43200 / 4 = 86400.
        Assert.Equal(8.0 * credited / 4, Stats.money, 6);
        Assert.Equal(2.0 * credited / 4, Stats.researchPoints, 6);
        Assert.Equal(Get<GUI>().IntegerSystem(8.0 * credited / 4, true), Get<GUI>().chronoMoneyText.text);
        // The time text shows whole days, then the remaining hours: 259200 s reads "3d 0h" and
        // 43200 s reads "0d 12h".
        Assert.StartsWith("YOU WERE OFFLINE FOR " + away / 86400 + "d " + away % 86400 / 3600 + "h", Get<GUI>().chronoTimeText.text);
    }

    [Fact]
    public void Rule_OfficesSellUpToTheirConversionAndStorageIsCapped()
    {
        Stats.money = 200;
        Given(5);
        Build(1, 1, 1, 2, 1);                                  // two offices: 10 a second
        Build(8, 3, 1, 4, 1);                                  // two batteries: cap 200 + 2 x 100
        // Money is reset after building so that each second's sale is read on its own.
        Stats.money = 0;
        Stats.tempPower = 1000;
        Run("wait 1");
        Assert.Equal(10, Stats.money);                         // sold 10, the rest clipped to the cap
        Assert.Equal(400, Stats.tempPower);
        Assert.Equal("400.00/400.00", Get<GUI>().powerText.text);
        // office3's conversion is kept to check that RecalculateBuildings leaves it unchanged.
        double office3 = Stats.office3.powerConversion;
        Stats.RecalculateBuildings();                          // a loaded game's offices sell as a new game's
        Assert.Equal(office3, Stats.office3.powerConversion);
        Run("wait 1");
        Assert.Equal(20, Stats.money);
        // In the next second 10 more are sold: 400 − 10 = 390.
        Assert.Equal(390, Stats.tempPower);
        Stats.tempPower = 4;
        Run("wait 1");
        Assert.Equal(24, Stats.money);                         // less than the conversion: all of it sold
        Assert.Equal(0, Stats.tempPower);
    }

    [Fact]
    public void Rule_HeatSplitsBetweenGeneratorsAndOverheatExplodes()
    {
        Stats.money = 1e6;
        Given(4, 8);
        Build(13, 1, 1, 3, 1, 2, 4);                           // small generators: convert 10, hold 100
        Build(21, 2, 1);                                       // solar plant between two: 10 heat, 5 each
        Run("wait 3");
        // The power gain is the heat converted, 5 + 5 from the two generators beside the plant.
        Assert.Equal("+10.00/s", Get<GUI>().powerGainTxt.text);
        Printed.Clear();
        Build(10, 2, 3);                                       // coal burner: 680 heat into one generator
        Run("wait 2");
        Assert.True(WasPrinted("Sound explosion"));
        Assert.True(At(2, 4) == null);                         // the generator overheated
        Assert.True(At(2, 3) == null);                         // then the burner had none left
        // The two generators beside the solar plant, away from the burner, are still standing.
        Assert.True(At(1, 1) != null);
        Assert.True(At(3, 1) != null);
    }
}
