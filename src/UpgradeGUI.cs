/*
 * Sells production and lifetime upgrades for the building types held by the StatsManager on the
 * same object, and redraws their level and price labels. Awake builds two index lists, and UI
 * buttons pass an index into one of them. UpgradeTexts walks both lists and fills the matching
 * label lists by the same index. A successful purchase ends in Upgraded, which recalculates,
 * refreshes this panel, the build panel and the money text, and then saves.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Upgrade panel: shows the level and price of each upgrade and buys production and lifetime
/// levels. The button argument indexes the lists below; the text lists follow the same order.
/// </summary>
public class UpgradeGUI : MonoBehaviour
{
    /// <summary>
    /// Filled from sibling components in Awake, so UpgradeTexts and the purchase methods must not
    /// run before Awake.
    /// </summary>
    StatsManager statsManager;
    SavingScript savingScript;
    BuildGUI buildGUI;
    GUI gui;

    /// <summary>
    /// Each label list is indexed in step with its upgrade list. The production lists need at least
    /// 15 entries and the lifetime lists at least 12, or UpgradeTexts throws an out-of-range error.
    /// </summary>
    public List<TextMeshProUGUI> productionLvlTexts;
    public List<TextMeshProUGUI> productionPriceTexts;
    public List<TextMeshProUGUI> lifeTimeLvlTexts;
    public List<TextMeshProUGUI> lifeTimePriceTexts;

    /// <summary>
    /// Generators, offices and research centres share the level of smallGenerator, office1 and
    /// smallResearchCenter, so only those carry an upgrade.
    /// </summary>
    List<StatsManager.BuildingType> productionUpgrades;
    List<StatsManager.BuildingType> lifeTimeUpgrades;

    void Awake()
    {
        statsManager = GetComponent<StatsManager>();
        savingScript = GetComponent<SavingScript>();
        buildGUI = GetComponent<BuildGUI>();
        gui = GetComponent<GUI>();

        // The order here fixes which index each button must send: index 0 is windTurbine and index
        // 11 is smallGenerator.
        lifeTimeUpgrades = new List<StatsManager.BuildingType> { statsManager.windTurbine, statsManager.solarPanel, statsManager.coalBurner, statsManager.gasBurner, statsManager.nuclearReactor, statsManager.thermoNuclear, statsManager.fusionReactor, statsManager.tokamak, statsManager.stellarator, statsManager.ufoReactor, statsManager.arcReactor, statsManager.smallGenerator };
        // The copy keeps the 12 lifetime entries at indexes 0 to 11, and the initializer then
        // appends three more. UpgradeProduction(0) and UpgradeLifeTime(0) both act on windTurbine,
        // while production index 12 is office1, 13 is smallResearchCenter and 14 is battery.
        productionUpgrades = new List<StatsManager.BuildingType>(lifeTimeUpgrades) { statsManager.office1, statsManager.smallResearchCenter, statsManager.battery };
    }

    public void UpgradeTexts()
    {
        // The localized text is used as a composite format string, so the level is inserted where
        // it has a {0} item.
        string lvl = StatsManager.languageManager.GetTextValue("STRING_STATS_LVL").ToUpper();

        for (int i = 0; i < productionUpgrades.Count; i++)
        {
            productionLvlTexts[i].text = string.Format(lvl, productionUpgrades[i].productionlvl);
            productionPriceTexts[i].text = gui.IntegerSystem(productionUpgrades[i].upgradeProductionPrice, true);
        }
        for (int i = 0; i < lifeTimeUpgrades.Count; i++)
        {
            lifeTimeLvlTexts[i].text = string.Format(lvl, lifeTimeUpgrades[i].LifeTimelvl);
            lifeTimePriceTexts[i].text = gui.IntegerSystem(lifeTimeUpgrades[i].upgradeLifeTimePrice, true);
        }
    }

    public void UpgradeProduction(int number)
    {
        // An index outside the list throws here, before any money is taken.
        StatsManager.BuildingType building = productionUpgrades[number];
        // The comparison is >=, so an exact amount is enough: with money 100 and price 100 the
        // upgrade is bought and money becomes 0.
        if (statsManager.money >= building.upgradeProductionPrice)
        {
            statsManager.money -= building.upgradeProductionPrice;
            building.productionlvl++;
            Upgraded();
        }
        else
        {
            // On failure nothing changes and nothing is saved; only the message coroutine runs.
            StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
        }
    }

    public void UpgradeLifeTime(int number)
    {
        StatsManager.BuildingType building = lifeTimeUpgrades[number];
        if (statsManager.money >= building.upgradeLifeTimePrice)
        {
            statsManager.money -= building.upgradeLifeTimePrice;
            building.LifeTimelvl++;
            Upgraded();
        }
        else
        {
            StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
        }
    }

    void Upgraded()
    {
        // Recalculation comes first so the texts refreshed next read the new levels and prices,
        // and saving comes last so it stores the updated state.
        statsManager.RecalculateBuildings();
        UpgradeTexts();
        buildGUI.UpdateAllTexts();
        gui.UpdateTexts("MoneyText");
        savingScript.SaveAllData();
    }
}
