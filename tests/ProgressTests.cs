// Jobs 10-17 of ../shared/JOBS.md (map areas, purchases, ads and banner, octopus, dragon, rate us,
// stats panel, panels and prestige), then the research button removal order they rest on.
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Drives the progress features through host commands and checks panels, texts and saved state: map
/// areas, in-app purchases, rewarded ads and the banner, the octopus and dragon offers, the rate-us
/// panel, the stats panel, the help and more panels, and prestige. Panels are checked by the
/// "Animator … SetTrigger …" lines the run prints, and scene objects by name through Scene.Objects.
/// A paid purchase goes straight to MyIAPManager.ProcessPurchase through Pay, while the store
/// buttons themselves print a not-paid line and grant nothing. Most tests then Restart to see that
/// what was bought survives a reload on the same data folder.
/// </summary>
public class ProgressTests : GameTest
{
    /// <summary>
    /// Reads activeInHierarchy, so an object under an inactive parent counts as hidden.
    /// </summary>
    static bool Active(string name) { return Scene.Objects[name].activeInHierarchy; }

    static string Text(string name) { return Scene.Objects[name].GetComponent<TMPro.TextMeshProUGUI>().text; }

    /// <summary>
    /// Looks for the printed animator line; some tests clear Printed first so that a check sees
    /// only triggers fired after that point.
    /// </summary>
    bool Triggered(string panel, string trigger) { return WasPrinted("Animator " + panel + " SetTrigger " + trigger); }

    /// <summary>The store answers paid: the purchase goes to MyIAPManager as the billing service hands it.</summary>
    static void Pay(string product)
    {
        // ProcessPurchase is called directly with a non-consumable product of that id, and the 0.2
        // s wait passes before the test reads the result.
        Get<MyIAPManager>().ProcessPurchase(new PurchaseEventArgs(new Product(product, ProductType.NonConsumable)));
        Game.Wait(0.2f);
    }

    void Build(int type, params (int x, int y)[] cells)
    {
        // Unlike the Build in EconomyTests, the one-second wait comes after placing, and cells are
        // (x, y) tuples.
        Run("click GUI.BuildMode", "click BuildGUI.ChooseBuilding " + type);
        foreach (var c in cells)
            Run("tap " + c.x + " " + c.y);
        Run("click BuildingSystem.PlaceBuilding", "wait 1");  // a building can be chosen again after 1 s
    }

    [Fact]
    public void Job10_MapAreas_BoughtWithMoneyBecomeBuildableAndStayAfterRestart()
    {
        var map = Get<MapUnlockSystem>();
        Stats.money = 999999;
        // Area 0 costs 1.00M money, with the store price shown beside it.
        Run("click MapUnlockSystem.UnlockArea 0");
        Assert.True(Triggered("UnlockAreaPanel", "Show"));
        Assert.Equal("1.00M", Text("UnlockPriceText"));
        Assert.Equal("$0,99", Text("MapIAPPriceText"));
        // 999999 is one short, so the purchase is refused and money and the area stay unchanged.
        Run("click MapUnlockSystem.UnlockAreaByMoney");
        Assert.Equal("NOT ENOUGH MONEY!", Game.Message());
        Assert.Equal(999999, Stats.money);
        Assert.Equal(0, map.unlockedAreas[0]);

        // the cover still blocks the area's cells: a tap there marks no frame
        Stats.money += 1000001;
        // Money is now 2000000; no turbine lands on (5, 1) because the cell is still covered, and
        // nothing is charged.
        Build(0, (5, 1));
        Assert.Null(Get<BuildingSystem>().buildingsPos[new Vector2(5, 1)]);

        Run("click MapUnlockSystem.UnlockArea 0", "click MapUnlockSystem.UnlockAreaByMoney");
        // Unlocking takes 1000000 and leaves exactly 1000000, which shows the failed build charged
        // nothing.
        Assert.Equal(1000000, Stats.money);
        Assert.Equal(1, map.unlockedAreas[0]);
        Assert.False(Active("Area0Cover"));
        Assert.True(Triggered("UnlockAreaPanel", "Hide"));
        Build(0, (5, 1));
        // The turbine on (5, 1) costs 1.
        Assert.Equal(999999, Stats.money);
        Assert.NotNull(Get<BuildingSystem>().buildingsPos[new Vector2(5, 1)]);

        // The special area panel opens and closes on its own triggers.
        Run("click MapUnlockSystem.UnlockSpecialArea", "click MapUnlockSystem.ExitSpecialAreaPanel");
        Assert.True(Triggered("UnlockSpecialAreaPanel", "Show"));
        Assert.True(Triggered("UnlockSpecialAreaPanel", "Hide"));

        Restart();
        // Only area 0's flag is saved as bought, so area 1 keeps its cover.
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 }, Get<MapUnlockSystem>().unlockedAreas);
        Assert.False(Active("Area0Cover"));
        Assert.True(Active("Area1Cover"));
        Assert.NotNull(Get<BuildingSystem>().buildingsPos[new Vector2(5, 1)]);

        Stats.money = 5e60;                                    // the special area paid with money closes its own panel
        Printed.Clear();
        Run("click MapUnlockSystem.UnlockSpecialArea", "click MapUnlockSystem.UnlockAreaByMoney");
        // The special area is index 8 of unlockedAreas.
        Assert.Equal(1, Get<MapUnlockSystem>().unlockedAreas[8]);
        Assert.True(Triggered("UnlockSpecialAreaPanel", "Hide"));
        Assert.False(Triggered("UnlockAreaPanel", "Hide"));
    }

    [Fact]
    public void Job11_Purchases_UnpaidGrantNothing_PaidGrantEachProduct()
    {
        var map = Get<MapUnlockSystem>();
        Run("click GUI.ResearchPanel", "click GUI.ResearchPanel");  // the research-points offer gets its amount
        double offer = Get<ResearchGUI>().resPointsIAP;
        Assert.True(offer > 0);
        // Each store button starts a purchase the store leaves unpaid, so nothing is granted.
        Run("click MapUnlockSystem.UnlockArea 1", "click MapUnlockSystem.UnlockAreaByIAP",
            "click MapUnlockSystem.UnlockSpecialArea", "click MapUnlockSystem.UnlockSpecialAreaIAP",
            "click Dragon.IAPButton", "click MyIAPManager.Buy_ResearchPoints", "click MyIAPManager.Buy_BonusWithoutReset");
        Assert.True(WasPrinted("purchase of MapPurchase1 not paid"));
        Assert.True(WasPrinted("purchase of RemoveBanner not paid"));
        Assert.All(map.unlockedAreas, a => Assert.Equal(0, a));
        Assert.True(GameData.data.bannerShow);
        Assert.Equal(0, Stats.researchPoints);
        Assert.Equal(0, GameData.data.offersInt);

        // Product ids map in order to area indexes 0 to 8, so area i opens when maps[i] is paid.
        var maps = new[] { "MapPurchase", "MapPurchase1", "MapPurchase2", "MapPurchase3", "MapPurchase4",
            "MapPurchase5", "MapPurchase6", "MapPurchase7", "SpecialMapPurchase" };
        for (int i = 0; i < maps.Length; i++)
        {
            Pay(maps[i]);
            Assert.Equal(1, map.unlockedAreas[i]);
            Assert.False(Active("Area" + i + "Cover"));
        }
        Pay("RemoveBanner");
        Assert.False(GameData.data.bannerShow);
        // Removing the banner also sets bannerBonus to 1.
        Assert.Equal(1, Stats.bannerBonus);
        Pay("resPointsPurchase");
        Assert.Equal(offer, Stats.researchPoints);
        Pay("Bonus_Without_Reset");
        Assert.Equal(1, GameData.data.offersInt);

        Restart();
        Assert.All(Get<MapUnlockSystem>().unlockedAreas, a => Assert.Equal(1, a));
        // purchasedMaps lists all nine products after the reload.
        Assert.Equal(Enumerable.Repeat(1, 9), Get<MyIAPManager>().purchasedMaps);
        Assert.False(GameData.data.bannerShow);
        Assert.Equal(offer, Stats.researchPoints);
        Assert.Equal(1, GameData.data.offersInt);
    }

    [Fact]
    public void Job12_RewardedAdsAndBanner_GrantRewards_CantShowWithoutAd_BannerUnderPanels()
    {
        Stats.money = 100;
        Stats.researchPoints = 500 + 50E3;
        // Step 1 takes the 100 money, and the research points pay 500 for step 2 and 50E3 for step
        // 7.
        Run("click ResearchGUI.UnlockTech 1", "click ResearchGUI.UnlockTech 2", "click ResearchGUI.UnlockTech 7");

        // the Tesla offer comes after its 60-90 s timer and pays 500 for a watched ad
        Run("wait 50");
        // At 50 s the timer, set between 60 and 90 s at start, has not run out; at 95 s it has.
        Assert.False(Triggered("TeslaPanel", "Show"));
        Run("wait 45");
        Assert.True(Triggered("TeslaPanel", "Show"));
        Run("click RewardedAdsController.TeslaPanelYes");
        // Step 1 left money at 0, so the 500 reward is the whole balance.
        Assert.Equal(500, Stats.money);
        Assert.Equal("+ 500.00", Game.Message());
        Assert.True(Triggered("TeslaPanel", "Hide"));
        // The next timer is set between 230 and 300 s.
        Assert.InRange(Stats.teslaTimer, 230, 300);

        // octopus ad: a level of office bonus for free
        Run("click Octopus.AdButton");
        // The octopus ad raises octopusLvl to 1 without spending money.
        Assert.Equal(1, Stats.octopusLvl);

        // the more-production offer (step 7, read at start)
        Restart();
        Assert.InRange(Stats.teslaTimer, 200, 300);            // the Tesla timer goes on after a restart
        // Step 7 was bought before the restart, and its icon shows once the game starts.
        Assert.True(Active("MoreProductionIcon"));
        Run("click RewardedAdsController.MoreProductionIcon", "click RewardedAdsController.MoreProductionPanelYes");
        Assert.True(Triggered("MoreProductionPanel", "Show"));
        // The accepted ad sets moneyCoef to 0.2 and starts a timer of about 14400 s, which the 2 s
        // wait then lowers.
        Assert.Equal(0.2f, Stats.moneyCoef);
        Assert.True(Active("MoneyCoefIcon"));
        Run("wait 2");
        Assert.InRange(Stats.moreProductionTimer, 14396, 14399);

        // AdAvailable is static and shared by all tests, so the finally block puts it back even
        // when the assert fails.
        HZIncentivizedAd.AdAvailable = false;
        try
        {
            Run("click RewardedAdsController.TeslaPanelYes");
            Assert.Equal("ERROR! CAN'T SHOW AD", Game.Message());
        }
        finally { HZIncentivizedAd.AdAvailable = true; }

        Printed.Clear();
        // Opening a panel hides the banner, and closing it shows the banner again at the bottom.
        Run("click GUI.HelpPanel");
        Assert.True(WasPrinted("Heyzap: banner hidden"));
        Assert.False(WasPrinted("Heyzap: banner shown"));
        Run("click GUI.HelpPanel");
        Assert.True(WasPrinted("Heyzap: banner shown (bottom)"));
    }

    [Fact]
    public void Job13_Octopus_YesButtonBuysOfficeBonusLevel_ThenCoolsDown900s()
    {
        var octopus = Get<Octopus>();
        // The offer button stays hidden until step 2 is bought and appears within 1.5 s after.
        Assert.False(Active("OctopusNewOfferButton"));
        Stats.researchPoints = 500;
        Run("click ResearchGUI.UnlockTech 2", "wait 1.5");
        Assert.True(Active("OctopusNewOfferButton"));

        Run("click Octopus.ShowOffer");
        Assert.True(Triggered("OctopusOfferPanel", "Show"));
        // The first level costs 1.00k money.
        Assert.Equal("1.00k$", Text("OctopusPriceText"));
        Stats.money = 999;
        // 999 is refused: level and money are unchanged.
        Run("click Octopus.YesButton");
        Assert.Equal(0, Stats.octopusLvl);
        Assert.Equal(999, Stats.money);

        Stats.money = 1000;
        Run("click Octopus.YesButton");
        Assert.Equal(0, Stats.money);
        Assert.Equal(1, Stats.octopusLvl);
        // Each level adds 5% office bonus, and the next price is 4.00k.
        Assert.Equal(5, Stats.octopusOfficeBonus);
        Assert.Equal("OFFICE BONUS: +5%", Text("OctopusBonusText"));
        Assert.Equal("4.00k$", Text("OctopusPriceText"));
        // Buying starts a 900 s cooldown: after 898 s the timer reads 00 : 02, and 2.5 s more make
        // both buttons usable.
        Assert.False(octopus.yesButton.interactable);

        Run("wait 898");
        Assert.False(octopus.yesButton.interactable);
        Assert.Equal("00 : 02", Text("OctopusTimerText"));
        Run("wait 2.5");
        Assert.True(octopus.yesButton.interactable);
        Assert.True(octopus.adButton.interactable);
    }

    [Fact]
    public void Job14_Dragon_OfferWhileBannerShows_TapWithoutOfferShowsNoOfferFor3s()
    {
        Run("wait 0.5");
        // While the banner shows, the dragon's new-offer panel is up 0.5 s after start.
        Assert.True(Active("DragonNewOfferPanel"));
        Run("click Dragon.ShowOffer");
        Assert.True(Triggered("DragonOfferPanel", "Show"));
        // A tap at (-7, 16) while an offer exists does not open the no-offer panel.
        Run("tap -7 16");
        Assert.False(Active("DragonNoOfferPanel"));

        // Removing the banner takes the offer away.
        Pay("RemoveBanner");
        Assert.False(Active("DragonNewOfferPanel"));
        Run("click Dragon.ShowOffer", "tap -7 16", "show");  // the offer button is hidden with its panel
        // Printed was never cleared, so the single Show is the first one and the second ShowOffer
        // click did nothing.
        Assert.Single(Printed, l => l.Contains("SetTrigger Show") && l.Contains("DragonOfferPanel"));
        // The no-offer panel stays up for 3 s: it is still shown at 2.5 s and gone by 3.1 s.
        Assert.True(Active("DragonNoOfferPanel"));
        // The show command lists active objects with a "  (shown) " prefix.
        Assert.Contains(Printed, l => l.StartsWith("  (shown) ") && l.Contains("DragonNoOfferPanel"));
        Run("wait 2.5");
        Assert.True(Active("DragonNoOfferPanel"));
        Run("wait 0.6");
        Assert.False(Active("DragonNoOfferPanel"));
    }

    [Fact]
    public void Job15_RateUs_ShowsAfterDelay_RateOpensStoreAnimatesOctopus_NeverAsksAgain()
    {
        // The panel comes between 350 and 365 s of play.
        Run("wait 350");
        Assert.False(Triggered("RateUsPanel", "Show"));
        Run("wait 15");
        Assert.True(Triggered("RateUsPanel", "Show"));
        Assert.True(Get<GUI>().ratePanelOpen);

        // Rate opens the store link, and positions are compared after 4 s.
        Run("click RateUsPanel.Rate", "wait 4");
        Assert.True(WasPrinted("OpenURL " + GUI.appstoreLink));
        Assert.True(Triggered("RateUsPanel", "Hide"));
        Assert.Equal("NOM NOM\n NOM ...", Text("NomNomText"));
        var octopus = Scene.Objects["Octopus"].transform.position;
        // The camera must sit on the octopus to one decimal place.
        Assert.Equal(octopus.x, Camera.main.transform.position.x, 1);
        Assert.Equal(octopus.y, Camera.main.transform.position.y, 1);

        // Having rated is saved, so after a restart 400 s pass with no panel.
        Restart();
        Printed.Clear();
        Run("wait 400");
        Assert.False(Triggered("RateUsPanel", "Show"));
    }

    [Fact]
    public void Job16_StatsPanel_CountsBuildingsByTypeAndFillsTotals()
    {
        Stats.money = 100;
        // Two turbines and an office fit in 100 money.
        Build(0, (1, 1), (2, 1));
        Build(1, (3, 1));
        Get<ResearchGUI>().unlockedTech[22] = 1;               // opens the big research centre's build button
        Stats.money = 1e7;
        // Building 7, the big research centre, needs more money than is left.
        Build(7, (4, 1));
        Run("click GUI.StatsPanel");
        Assert.True(Triggered("StatsPanel", "Show"));
        var panel = Get<StatsPanel>();
        Assert.Equal(2, panel.windTurbinesAmt);
        Assert.Equal(1, panel.office1Amt);
        Assert.Equal("YOU HAVE: 2", panel.wTAmoTxt.text);
        Assert.Equal("YOU HAVE: 1", panel.off1AmoTxt.text);
        Assert.Equal("YOU HAVE: 4", panel.allBuildsTxt.text);
        // The totals are 2 × 0.5 = 1.00 turbine power, the one office's 5.00 sales and the big
        // centre's 100.00 research.
        Assert.Equal("TOTAL PRODUCTION: 1.00", panel.wTAllProdTxt.text);
        Assert.Equal("TOTAL SALES: 5.00", panel.off1AllProdTxt.text);
        Assert.Equal("TOTAL PRODUCTION: 100.00", panel.rCen2AllProdTxt.text);
    }

    [Fact]
    public void Job17_PanelsAndPrestige_ResetWithX4Production_KeepingPurchasedMaps()
    {
        var gui = Get<GUI>();
        Run("click GUI.HelpPanel");
        Assert.True(gui.helpPanelOpen && Triggered("HelpPanel", "Show"));
        Run("click GUI.HelpPanel");
        Assert.True(!gui.helpPanelOpen && Triggered("HelpPanel", "Hide"));

        Run("click GUI.MorePanel");
        Assert.Equal("X4 BONUS!", Text("MoreButtonPrestigeText"));
        Assert.True(Active("MorePanelPage1") && !Active("MorePanelPage2"));
        // The arrows switch between the two pages of the more panel.
        Run("click GUI.MorePanelRightArrow");
        Assert.True(!Active("MorePanelPage1") && Active("MorePanelPage2"));
        Run("click GUI.MorePanelLeftArrow");
        Assert.True(Active("MorePanelPage1") && !Active("MorePanelPage2"));
        // The second MorePanel click closes it, and ShowAndHideButtons toggles the Buttons object.
        Run("click GUI.MorePanel", "click GUI.ShowAndHideButtons");
        Assert.False(Active("Buttons"));
        Run("click GUI.ShowAndHideButtons");
        Assert.True(Active("Buttons"));
        // With the warning flag set, clicking its panel clears the flag and hides the panel.
        Stats.destroyWarning = true;
        Run("click GUI.DestroyWarningPanel");
        Assert.False(Stats.destroyWarning);
        Assert.True(Triggered("DestroyWarningPanel", "Hide"));

        // 2000100 pays for two turbines and area 0's 1000000 and leaves money above 0.
        Stats.money = 2000100;
        Build(0, (1, 1), (2, 1));
        Run("click MapUnlockSystem.UnlockArea 0", "click MapUnlockSystem.UnlockAreaByMoney");
        // Area 2 is paid for in the store and area 0 with money; prestige keeps only the paid one.
        Pay("MapPurchase2");
        Run("wait 1");
        double gainBefore = gui.currentPowerGain, windBefore = Stats.windTurbine.powerProduction, officeBefore = Stats.office1.powerConversion;
        // One second in, the gain is two turbines' production.
        Assert.Equal(2 * windBefore, gainBefore);
        Assert.True(Stats.money > 0 && GameData.data.buildingsScripts.Count == 2);

        Run("click GUI.PrestigePanelShow");
        Assert.True(Triggered("PrestigePanel", "Show"));
        // Prestige resets money and buildings, multiplies turbine production and office conversion
        // by 4, and moves the button text from X4 to X16.
        Run("click GUI.Prestige", "wait 1");
        Assert.Equal(0, Stats.money);
        Assert.Empty(GameData.data.buildingsScripts);
        Assert.Null(Get<BuildingSystem>().buildingsPos[new Vector2(1, 1)]);
        Assert.Equal(4 * windBefore, Stats.windTurbine.powerProduction);
        Assert.Equal(4 * officeBefore, Stats.office1.powerConversion);
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 0, 0, 0 }, Get<MapUnlockSystem>().unlockedAreas);
        Assert.False(Active("Area2Cover"));
        Run("click GUI.MorePanel");
        Assert.Equal("X16 BONUS!", Text("MoreButtonPrestigeText"));

        // the same two turbines built again make four times the power
        Stats.money = 2;
        // Two money pays for two turbines at 1 each.
        Build(0, (1, 1), (2, 1));
        Run("wait 1");
        Assert.Equal(4 * gainBefore, Get<GUI>().currentPowerGain);
    }

    /// <summary>ResearchGUI.DeleteButtonsOnStart pairs each bought step with its button slot (some
    /// neighbours swapped) and removes from the last slot down: after a restart exactly the bought
    /// steps' buttons are gone, and the others keep their order and are laid out again.</summary>
    [Fact]
    public void ResearchButtons_AfterRestart_ExactlyTheBoughtOnesAreRemoved_RestStayInOrder()
    {
        // Step 1 takes the 100 money, and the research points cover the other four steps.
        int[] bought = { 1, 3, 9, 12, 31 };
        Stats.money = 100;
        Stats.researchPoints = 1e16;
        foreach (int step in bought)
            Run("click ResearchGUI.UnlockTech " + step);

        // Buttons for bought steps are removed at start, so the check follows a restart.
        Restart();
        var research = Get<ResearchGUI>();
        // ResearchSlotTech lists the step of each slot in order; dropping the bought steps gives
        // the expected names in order.
        var expected = Scene.ResearchSlotTech.Where(s => !bought.Contains(s)).Select(s => "Research" + s).ToList();
        Assert.Equal(expected, research.buttons.Select(b => b.gameObject.name).ToList());
        foreach (int step in bought)
            Assert.True(Scene.Objects["Research" + step] == null);
        // The remaining buttons are laid out again: button i sits at y = yOffset × i + b0yOffset,
        // so the first sits at b0yOffset.
        for (int i = 0; i < research.buttons.Count; i++)
            Assert.Equal(research.yOffset * i + research.b0yOffset, research.buttons[i].GetComponent<RectTransform>().anchoredPosition.y);
    }
}
