/*
 * Drives the build menu: it fills the labels that describe each building's lifetime, heat, power,
 * research and sales figures, and lets a menu button put the game into build mode for a chosen
 * building index if the player can afford it. Start loads the localized strings, records each
 * building's price in a fixed order and fills every label; a language change reloads the strings
 * and refills the labels. ChooseBuilding checks money against that price list and blocks further
 * choices for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class BuildGUI : MonoBehaviour
{
    BuildingSystem buildingSystem;
    StatsManager statsManager;
    GUI gui;

    /// <summary>
    /// Index of the last accepted choice, in the order AddPricesToList adds prices; only
    /// ChooseBuilding sets it.
    /// </summary>
    public int buildingNumber;
    
    [Header("Headers")]
    public GameObject buildPanel;
    
    [Header("Textos de Headers")]
    public TextMeshProUGUI wTurbineLifeTimeText;
    public TextMeshProUGUI solarPanelLifeTimeTxt;

    public TextMeshProUGUI gen1MaxHeatTxt;
    public TextMeshProUGUI coalBurnerLifeTimeTxt;
    public TextMeshProUGUI gasBurnerLifeTimeTxt;

    public TextMeshProUGUI gen2MaxHeatTxt;
    public TextMeshProUGUI nuclearReactorLifeTimeTxt;

    public TextMeshProUGUI gen3MaxHeatText;
    public TextMeshProUGUI thermoLifeTimeTxt;
    public TextMeshProUGUI fusionLifeTimeTxt;
    public TextMeshProUGUI tokamakLifeTimeTxt;
    public TextMeshProUGUI stellaratorLifeTimeTxt;

    public TextMeshProUGUI gen4MaxHeatText;
    public TextMeshProUGUI ufoReactorLifeTimeTxt;
    public TextMeshProUGUI arcReactorLifeTimeTxt;

    [Header("Textos de Descripcion")]
    public TextMeshProUGUI wTurbineDesc;
    public TextMeshProUGUI solarPanelDesc;

    public TextMeshProUGUI gen1Desc;
    public TextMeshProUGUI coalBUrnerDesc;
    public TextMeshProUGUI gasBurnerDesc;

    public TextMeshProUGUI gen2Desc;
    public TextMeshProUGUI nuclearReactorDesc;

    public TextMeshProUGUI gen3Desc;
    public TextMeshProUGUI thermoDesc;
    public TextMeshProUGUI fusionDesc;
    public TextMeshProUGUI tokamakDesc;
    public TextMeshProUGUI stellaratorDesc;

    public TextMeshProUGUI ufoReactorDesc;
    public TextMeshProUGUI arcReactorDesc;
    public TextMeshProUGUI office1Desc;
    public TextMeshProUGUI office2Desc;
    public TextMeshProUGUI office3Desc;
    public TextMeshProUGUI office4Desc;
    public TextMeshProUGUI office5Desc;
    public TextMeshProUGUI office6Desc;
    public TextMeshProUGUI office7Desc;
    public TextMeshProUGUI gen4Desc;

    public TextMeshProUGUI smallResCenterDesc;
    public TextMeshProUGUI bigResCenterDesc;
    public TextMeshProUGUI batteryDesc;

    /// <summary>
    /// Prices copied once in Start; each entry's position is the building index ChooseBuilding
    /// receives.
    /// </summary>
    List<double> buildingsPrices;

    /// <summary>
    /// Stays set for one second after a choice, so repeated button presses cannot re-enter build
    /// mode.
    /// </summary>
    bool cantChooseBuilidng;

    #region Strings
	    /// <summary>
	    /// Uppercased localized texts; all but the lifetime string serve as format strings with one
	    /// numeric argument in UpdateAllTexts.
	    /// </summary>
	    string STRING_BUILD_PRODUCESPOWER;

	    string STRING_BUILD_PRODUCESRESEARCH;

	    string STRING_BUILD_SELLS;

	    string STRING_BUILD_PRODUCESHEAT;

	    string STRING_BUILD_CONVERTS;

	    string STRING_BUILD_INCREASESPOWER;

	    string STRING_BUILD_LIFETIME;
        
	    string STRING_STATS_MAXHEAT;    
    #endregion
    
    void Start()
    {
        buildingSystem = GetComponent<BuildingSystem>();
        statsManager = GetComponent<StatsManager>();

        gui = Camera.main.GetComponent<GUI>();

        buildingsPrices = new List<double>();

        // Strings must be loaded before any label is formatted, and prices must be listed before
        // ChooseBuilding can run, since it indexes the list.
        SetupLocalizedText();
        AddPricesToList();
        UpdateAllTexts();

        // From here on, each language change reloads the strings and refills every label through
        // SetupLocalizedText.
        StatsManager.languageManager.OnChangeLanguage += SetupLocalizedText;
    }

    void OnDestroy()
    {
        // Unsubscribes only while a LanguageManager instance still exists, so teardown does not
        // reach for a missing manager.
        if (LanguageManager.HasInstance)
            LanguageManager.Instance.OnChangeLanguage -= SetupLocalizedText;
    }

    /// <summary>
    /// The optional parameter lets this match the language-change event and also be called with no
    /// argument. The texts are read from StatsManager.languageManager, not from the argument. It
    /// ends by refilling all labels, so a language switch shows at once.
    /// </summary>
    void SetupLocalizedText(LanguageManager languageManager = null){
        STRING_BUILD_PRODUCESPOWER = StatsManager.languageManager.GetTextValue("STRING_BUILD_PRODUCESPOWER").ToUpper();

		STRING_BUILD_PRODUCESRESEARCH = StatsManager.languageManager.GetTextValue("STRING_BUILD_PRODUCESRESEARCH").ToUpper();

		STRING_BUILD_SELLS = StatsManager.languageManager.GetTextValue("STRING_BUILD_SELLS").ToUpper();

		STRING_BUILD_PRODUCESHEAT = StatsManager.languageManager.GetTextValue("STRING_BUILD_PRODUCESHEAT").ToUpper();

		STRING_BUILD_CONVERTS = StatsManager.languageManager.GetTextValue("STRING_BUILD_CONVERTS").ToUpper();

		STRING_BUILD_INCREASESPOWER = StatsManager.languageManager.GetTextValue("STRING_BUILD_INCREASESPOWER").ToUpper();

		STRING_BUILD_LIFETIME = StatsManager.languageManager.GetTextValue("STRING_BUILD_LIFETIME").ToUpper();

		STRING_STATS_MAXHEAT = StatsManager.languageManager.GetTextValue("STRING_STATS_MAXHEAT").ToUpper();        

        UpdateAllTexts();
    }

    public void ChooseBuilding(int bNumber)
    {
        // Accepts money within 0.1 of the price, so a price of 100 accepts 99.95. Money is not
        // deducted here, and bNumber must be a valid index into buildingsPrices or the list access
        // throws.
        if (statsManager.money >= buildingsPrices[bNumber] - 0.1f && cantChooseBuilidng == false)
        {
            cantChooseBuilidng = true;
            // Only the coroutine clears the flag again, one second later.
            StartCoroutine(ButtonBlockingCoroutine());
            gui.buildMode = true;
            buildingNumber = bNumber;
            // Closes the build panel through its animator and marks it closed in the GUI state.
            gui.buildPanelAnim.SetTrigger("Hide");
            gui.buildPanelOpen = false;
        }
    }

    IEnumerator ButtonBlockingCoroutine(){
        yield return new WaitForSeconds(1);
        cantChooseBuilidng = false;
    }
    /// <summary>
    /// The order here defines the building index: 0 windTurbine, 1 to 5 office1 to office5, 6
    /// smallResearchCenter, 7 bigResearchCenter, 8 battery, 9 coalMine, 10 coalBurner, 11 gasTank,
    /// 12 gasBurner, 13 to 15 small, medium and big generators, 16 nuclearReactor, 17 to 20
    /// thermoNuclear, fusionReactor, tokamak and stellarator, 21 solarPanel, 22 and 23 office6 and
    /// office7, 24 theBiggestGenerator, 25 ufoReactor, 26 arcReactor. Inserting an entry shifts
    /// every later index.
    /// </summary>
    void AddPricesToList()
    {
        buildingsPrices.Add(statsManager.windTurbine.price);

        buildingsPrices.Add(statsManager.office1.price);
        buildingsPrices.Add(statsManager.office2.price);
        buildingsPrices.Add(statsManager.office3.price);
        buildingsPrices.Add(statsManager.office4.price);
        buildingsPrices.Add(statsManager.office5.price);

        buildingsPrices.Add(statsManager.smallResearchCenter.price);
        buildingsPrices.Add(statsManager.bigResearchCenter.price);

        buildingsPrices.Add(statsManager.battery.price);

        buildingsPrices.Add(statsManager.coalMine.price);
        buildingsPrices.Add(statsManager.coalBurner.price);

        buildingsPrices.Add(statsManager.gasTank.price);
        buildingsPrices.Add(statsManager.gasBurner.price);

        buildingsPrices.Add(statsManager.smallGenerator.price);
        buildingsPrices.Add(statsManager.mediumGenerator.price);
        buildingsPrices.Add(statsManager.bigGenerator.price);

        buildingsPrices.Add(statsManager.nuclearReactor.price);

        buildingsPrices.Add(statsManager.thermoNuclear.price);
        buildingsPrices.Add(statsManager.fusionReactor.price);
        buildingsPrices.Add(statsManager.tokamak.price);
        buildingsPrices.Add(statsManager.stellarator.price);

        buildingsPrices.Add(statsManager.solarPanel.price);

        buildingsPrices.Add(statsManager.office6.price);
        buildingsPrices.Add(statsManager.office7.price);

        buildingsPrices.Add(statsManager.theBiggestGenerator.price);

        buildingsPrices.Add(statsManager.ufoReactor.price);
        
        buildingsPrices.Add(statsManager.arcReactor.price);

    }

    void UpdateLifeTimeText(TextMeshProUGUI lifetimeText, double lifeTime)
    {
        // Concatenates instead of formatting, so the lifetime string needs no placeholder; the
        // number follows a colon and a space.
        lifetimeText.text = STRING_BUILD_LIFETIME + ": " + gui.IntegerSystem(lifeTime, false);
    }

    void UpdateMaxHeatText(TextMeshProUGUI maxHeatText, double maxHeat)
    {
        // The max-heat string is the format string, with the number from gui.IntegerSystem as its
        // single argument.
        maxHeatText.text = string.Format(STRING_STATS_MAXHEAT, gui.IntegerSystem(maxHeat, true));

    }

    /// <summary>
    /// Rewrites every lifetime, max-heat and description label from the current StatsManager
    /// values. It runs at Start and after each language change, and it reads the cached strings, so
    /// SetupLocalizedText must have run first.
    /// </summary>
    public void UpdateAllTexts()
    {
        //Texto Lifetime
        UpdateLifeTimeText(wTurbineLifeTimeText, statsManager.windTurbine.lifeTime);
        UpdateLifeTimeText(solarPanelLifeTimeTxt, statsManager.solarPanel.lifeTime);

        //Texto Max Heat
        UpdateMaxHeatText(gen1MaxHeatTxt, statsManager.smallGenerator.heatCapacitance);
        UpdateLifeTimeText(coalBurnerLifeTimeTxt, statsManager.coalBurner.lifeTime);
        UpdateLifeTimeText(gasBurnerLifeTimeTxt, statsManager.gasBurner.lifeTime);

        UpdateMaxHeatText(gen2MaxHeatTxt, statsManager.mediumGenerator.heatCapacitance);
        UpdateLifeTimeText(nuclearReactorLifeTimeTxt, statsManager.nuclearReactor.lifeTime);

        UpdateMaxHeatText(gen3MaxHeatText, statsManager.bigGenerator.heatCapacitance);
        UpdateLifeTimeText(thermoLifeTimeTxt, statsManager.thermoNuclear.lifeTime);
        UpdateLifeTimeText(fusionLifeTimeTxt, statsManager.fusionReactor.lifeTime);
        UpdateLifeTimeText(tokamakLifeTimeTxt, statsManager.tokamak.lifeTime);
        UpdateLifeTimeText(stellaratorLifeTimeTxt, statsManager.stellarator.lifeTime);

        UpdateMaxHeatText(gen4MaxHeatText, statsManager.theBiggestGenerator.heatCapacitance);
        UpdateLifeTimeText(ufoReactorLifeTimeTxt, statsManager.ufoReactor.lifeTime);
        UpdateLifeTimeText(arcReactorLifeTimeTxt, statsManager.arcReactor.lifeTime);


        //TEXTO EXTRA
        wTurbineDesc.text = string.Format(STRING_BUILD_PRODUCESPOWER, gui.IntegerSystem(statsManager.windTurbine.powerProduction, true));
        smallResCenterDesc.text = string.Format(STRING_BUILD_PRODUCESRESEARCH, gui.IntegerSystem(statsManager.smallResearchCenter.resPointsProduction, true));
        bigResCenterDesc.text = string.Format(STRING_BUILD_PRODUCESRESEARCH, gui.IntegerSystem(statsManager.bigResearchCenter.resPointsProduction, true));

        office1Desc.text = string.Format(STRING_BUILD_SELLS, gui.IntegerSystem(statsManager.office1.powerConversion, true));
        office2Desc.text = string.Format(STRING_BUILD_SELLS, gui.IntegerSystem(statsManager.office2.powerConversion, true));
        office3Desc.text = string.Format(STRING_BUILD_SELLS, gui.IntegerSystem(statsManager.office3.powerConversion, true));
        office4Desc.text = string.Format(STRING_BUILD_SELLS, gui.IntegerSystem(statsManager.office4.powerConversion, true));
        office5Desc.text = string.Format(STRING_BUILD_SELLS, gui.IntegerSystem(statsManager.office5.powerConversion, true));
        office6Desc.text = string.Format(STRING_BUILD_SELLS, gui.IntegerSystem(statsManager.office6.powerConversion, true));
        office7Desc.text = string.Format(STRING_BUILD_SELLS, gui.IntegerSystem(statsManager.office7.powerConversion, true));

        solarPanelDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.solarPanel.heatProduction, true));
        coalBUrnerDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.coalBurner.heatProduction, true));
        gasBurnerDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.gasBurner.heatProduction, true));
        nuclearReactorDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.nuclearReactor.heatProduction, true));
        thermoDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.thermoNuclear.heatProduction, true));
        fusionDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.fusionReactor.heatProduction, true));
        tokamakDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.tokamak.heatProduction, true));
        stellaratorDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.stellarator.heatProduction, true));
        ufoReactorDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.ufoReactor.heatProduction, true));
        arcReactorDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, gui.IntegerSystem(statsManager.arcReactor.heatProduction, true));

        gen1Desc.text = string.Format(STRING_BUILD_CONVERTS, gui.IntegerSystem(statsManager.smallGenerator.heatConversion, true));
        gen2Desc.text = string.Format(STRING_BUILD_CONVERTS, gui.IntegerSystem(statsManager.mediumGenerator.heatConversion, true));
        gen3Desc.text = string.Format(STRING_BUILD_CONVERTS, gui.IntegerSystem(statsManager.bigGenerator.heatConversion, true));
        gen4Desc.text = string.Format(STRING_BUILD_CONVERTS, gui.IntegerSystem(statsManager.theBiggestGenerator.heatConversion, true));
        batteryDesc.text = string.Format(STRING_BUILD_INCREASESPOWER, gui.IntegerSystem(statsManager.battery.Capacity, true));
    }

}
