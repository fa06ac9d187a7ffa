/*
 * Drives a statistics screen: it counts every placed building by its numeric type code, then fills
 * dozens of TextMeshPro labels with per-type levels, per-building output, building counts and
 * totals read from StatsManager and GUI. It also keeps an auto-replace button and checkmark in
 * step with StatsManager. Control runs Awake (fetch sibling components), then Start (load
 * localized format strings, count buildings, subscribe to language changes), then
 * UpdateBuildingsAmount, then UpdateTexts. UpdateBuildingsAmount is the only shown path that
 * rewrites the labels. Every number shown passes through IntegerSystem, which scales it down by
 * powers of a thousand and appends a suffix.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Requires GUI, StatsManager and ResearchGUI on the same GameObject, because Awake finds them with
/// GetComponent. Every label field must also be assigned in the inspector: UpdateTexts writes them
/// in a fixed order, so an unassigned one throws and leaves every later label unwritten.
/// </summary>
public class StatsPanel : MonoBehaviour {

    /// <summary>
    /// Supplies per-type stats, octopusOfficeBonus and the autoReplacing flag. It is read on every
    /// label refresh and every frame in Update.
    /// </summary>
    StatsManager statsManager;
    ResearchGUI researchGUI;
    GUI gui;
    /// <summary>
    /// Update rewrites its interactable state every frame, so a change made to it anywhere else
    /// lasts at most one frame.
    /// </summary>
    public Button autoreplaceButton;
    /// <summary>
    /// Shown or hidden every frame to mirror statsManager.autoReplacing, so it is never set
    /// directly on a click.
    /// </summary>
    public GameObject checkmark;

    //// Stats Texts ////
    //Wind Turbine
    public TextMeshProUGUI wTProdLvlTxt;
    public TextMeshProUGUI wTLifeTimeLvlTxt;
    public TextMeshProUGUI wTProdTxt;
    public TextMeshProUGUI wTLifeTxt;
    public TextMeshProUGUI wTAmoTxt;
    public TextMeshProUGUI wTAllProdTxt;

    //Solar panel
    public TextMeshProUGUI sPProdLvlTxt;
    public TextMeshProUGUI sPLifeTimeLvlTxt;
    public TextMeshProUGUI sPProdTxt;
    public TextMeshProUGUI sPLifeTxt;
    public TextMeshProUGUI sPAmoTxt;
    public TextMeshProUGUI sPAllProdTxt;

    //Coal Burner
    public TextMeshProUGUI cBProdLvlTxt;
    public TextMeshProUGUI cBLifeTimeLvlTxt;
    public TextMeshProUGUI cBProdTxt;
    public TextMeshProUGUI cBLifeTxt;
    public TextMeshProUGUI cBAmoTxt;
    public TextMeshProUGUI cBAllProdTxt;

    //Gas Burner
    public TextMeshProUGUI gBProdLvlTxt;
    public TextMeshProUGUI gBLifeTimeLvlTxt;
    public TextMeshProUGUI gBProdTxt;
    public TextMeshProUGUI gBLifeTxt;
    public TextMeshProUGUI gBAmoTxt;
    public TextMeshProUGUI gBAllProdTxt;

    //Nuclear Reactor
    public TextMeshProUGUI nRProdLvlTxt;
    public TextMeshProUGUI nRLifeTimeLvlTxt;
    public TextMeshProUGUI nRProdTxt;
    public TextMeshProUGUI nRLifeTxt;
    public TextMeshProUGUI nRAmoTxt;
    public TextMeshProUGUI nRAllProdTxt;

    //ThermoNuclear Reactor
    public TextMeshProUGUI tNProdLvlTxt;
    public TextMeshProUGUI tNLifeTimeLvlTxt;
    public TextMeshProUGUI tNProdTxt;
    public TextMeshProUGUI tNLifeTxt;
    public TextMeshProUGUI tNAmoTxt;
    public TextMeshProUGUI tNAllProdTxt;

    //Fusion Reactor
    public TextMeshProUGUI fRProdLvlTxt;
    public TextMeshProUGUI fRLifeTimeLvlTxt;
    public TextMeshProUGUI fRProdTxt;
    public TextMeshProUGUI fRLifeTxt;
    public TextMeshProUGUI fRAmoTxt;
    public TextMeshProUGUI fRAllProdTxt;

    //Tokamak
    public TextMeshProUGUI tokProdLvlTxt;
    public TextMeshProUGUI tokLifeTimeLvlTxt;
    public TextMeshProUGUI tokProdTxt;
    public TextMeshProUGUI tokLifeTxt;
    public TextMeshProUGUI tokAmoTxt;
    public TextMeshProUGUI tokAllProdTxt;

    //Stellarator
    public TextMeshProUGUI stProdLvlTxt;
    public TextMeshProUGUI stLifeTimeLvlTxt;
    public TextMeshProUGUI stProdTxt;
    public TextMeshProUGUI stLifeTxt;
    public TextMeshProUGUI stAmoTxt;
    public TextMeshProUGUI stAllProdTxt;

    //UFO Reactor
    public TextMeshProUGUI ufoProdLvlTxt;
    public TextMeshProUGUI ufoLifeTimeLvlTxt;
    public TextMeshProUGUI ufoProdTxt;
    public TextMeshProUGUI ufoLifeTxt;
    public TextMeshProUGUI ufoAmoTxt;
    public TextMeshProUGUI ufoAllProdTxt;

    //ARC Reactor
    public TextMeshProUGUI arcProdLvlTxt;
    public TextMeshProUGUI arcLifeTimeLvlTxt;
    public TextMeshProUGUI arcProdTxt;
    public TextMeshProUGUI arcLifeTxt;
    public TextMeshProUGUI arcAmoTxt;
    public TextMeshProUGUI arcAllProdTxt;
    

    //Research Center
    public TextMeshProUGUI rCenLvlTxt;
    public TextMeshProUGUI rCenProd;
    public TextMeshProUGUI rCenAmoTxt;
    public TextMeshProUGUI rCenAllProdTxt;

    //Research Center 2
    public TextMeshProUGUI rCen2LvlTxt;
    public TextMeshProUGUI rCen2Prod;
    public TextMeshProUGUI rCen2AmoTxt;
    public TextMeshProUGUI rCen2AllProdTxt;

    //Battery
    public TextMeshProUGUI batLvlTxt;
    /// <summary>
    /// Capacity of one battery; the matching total label shows count times Capacity, without the
    /// fixed 100 that the overall capacity label adds.
    /// </summary>
    public TextMeshProUGUI batCapacityTxt;
    public TextMeshProUGUI batAmoTxt;
    public TextMeshProUGUI batAllProdTxt;

    //Office1
    public TextMeshProUGUI off1LvlTxt;
    /// <summary>
    /// The Conv label shows the sells of one office with octopusOfficeBonus already applied as a
    /// percentage on top of powerConversion.
    /// </summary>
    public TextMeshProUGUI off1ConvTxt;
    public TextMeshProUGUI off1AmoTxt;
    public TextMeshProUGUI off1AllProdTxt;

    //Office2
    public TextMeshProUGUI off2LvlTxt;
    public TextMeshProUGUI off2ConvTxt;
    public TextMeshProUGUI off2AmoTxt;
    public TextMeshProUGUI off2AllProdTxt;

    //Office3
    public TextMeshProUGUI off3LvlTxt;
    public TextMeshProUGUI off3ConvTxt;
    public TextMeshProUGUI off3AmoTxt;
    public TextMeshProUGUI off3AllProdTxt;

    //Office4
    public TextMeshProUGUI off4LvlTxt;
    public TextMeshProUGUI off4ConvTxt;
    public TextMeshProUGUI off4AmoTxt;
    public TextMeshProUGUI off4AllProdTxt;

    //Office5
    public TextMeshProUGUI off5LvlTxt;
    public TextMeshProUGUI off5ConvTxt;
    public TextMeshProUGUI off5AmoTxt;
    public TextMeshProUGUI off5AllProdTxt;

    //Office6
    public TextMeshProUGUI off6LvlTxt;
    public TextMeshProUGUI off6ConvTxt;
    public TextMeshProUGUI off6AmoTxt;
    public TextMeshProUGUI off6AllProdTxt;

    //Office7
    public TextMeshProUGUI off7LvlTxt;
    public TextMeshProUGUI off7ConvTxt;
    public TextMeshProUGUI off7AmoTxt;
    public TextMeshProUGUI off7AllProdTxt;

    //Generator 1
    public TextMeshProUGUI gen1ConversionLvlTxt;
    /// <summary>
    /// Generators show productionlvl as an effectiveness level, LifeTimelvl as a max-heat level,
    /// heatConversion as conversion and heatCapacitance as max heat.
    /// </summary>
    public TextMeshProUGUI gen1MaxHeatLvlTxt;
    public TextMeshProUGUI gen1ConversionTxt;
    public TextMeshProUGUI gen1MaxHeatTxt;
    public TextMeshProUGUI gen1AmoTxt;
    public TextMeshProUGUI gen1AllProdTxt;

    //Generator 2
    public TextMeshProUGUI gen2ConversionLvlTxt;
    public TextMeshProUGUI gen2MaxHeatLvlTxt;
    public TextMeshProUGUI gen2ConversionTxt;
    public TextMeshProUGUI gen2MaxHeatTxt;
    public TextMeshProUGUI gen2AmoTxt;
    public TextMeshProUGUI gen2AllProdTxt;

    //Generator 3
    public TextMeshProUGUI gen3ConversionLvlTxt;
    public TextMeshProUGUI gen3MaxHeatLvlTxt;
    public TextMeshProUGUI gen3ConversionTxt;
    public TextMeshProUGUI gen3MaxHeatTxt;
    public TextMeshProUGUI gen3AmoTxt;
    public TextMeshProUGUI gen3AllProdTxt;

    //Generator 4
    public TextMeshProUGUI gen4ConversionLvlTxt;
    public TextMeshProUGUI gen4MaxHeatLvlTxt;
    public TextMeshProUGUI gen4ConversionTxt;
    public TextMeshProUGUI gen4MaxHeatTxt;
    public TextMeshProUGUI gen4AmoTxt;
    public TextMeshProUGUI gen4AllProdTxt;

    //ALL
    public TextMeshProUGUI allProdTxt;
    public TextMeshProUGUI allBuildsTxt;
    public TextMeshProUGUI allSellsTxt;
    public TextMeshProUGUI allConvTxt;
    public TextMeshProUGUI allCapTxt;
    /// <summary>
    /// Scratch suffix for IntegerSystem. It is reset at the start of every call, so its value only
    /// means something inside one call.
    /// </summary>
    string textToDisplay;
    /// <summary>
    /// Scratch scaled value for IntegerSystem. It starts each call equal to the input, so unscaled
    /// numbers pass through unchanged.
    /// </summary>
    double tempDouble;

    //amount of buildings
    public int windTurbinesAmt;
	public int solarPanelAmt;
	public int coalBurnerAmt;
	public int gasBurnerAmt;
	public int nuclearReactorAmt;
	public int thermoNuclearAmt;
	public int fusionAmt;
	public int tokamakAmt;
	public int stellaratorAmt;
	public int ufoReactorAmt;
	public int arcReactorAmt;
	public int smallGenAmt;
	public int medGenAmt;
	public int bigGenAmt;
	public int thebiggestGenAmt;
	public int resCenAmt;
	public int bigResCenAmt;
	public int office1Amt;
	public int office2Amt;
	public int office3Amt;
	public int office4Amt;
	public int office5Amt;
	public int office6Amt;
	public int office7Amt;
	public int batteriesAmt;

    //Strings
    string STRING_STATS_TOTALPOWER;
    string STRING_STATS_TOTAL_MONEYGAIN;
    string STRING_STATS_YOUHAVE_BUILDINS;
    string STRING_STATS_TOTALCONVERTION;
    string STRING_STATS_TOTALCAPACITY;
    string STRING_STATS_PRODUCTIONLVL;
    string STRING_STATS_LIFETIMELVL;
    string STRING_STATS_PRODUCTION;
    string STRING_STATS_LIFETIME;
    string STRING_STATS_TOTALPRODUCTION;
    string STRING_STATS_LVL;
    string STRING_STATS_CAPACITY;
    string STRING_STATS_SELLS;
    string STRING_STATS_TOTALSELLS;
    string STRING_STATS_EFECTIVENESSLVL;
    string STRING_STATS_MAXHEATLVL;
    string STRING_BUILD_CONVERTS;
    string STRING_STATS_MAXHEAT;

    /// <summary>
    /// Caches sibling components once. Unity runs Awake before Start and before the first Update,
    /// so Update and UpdateTexts can use these references directly.
    /// </summary>
    void Awake () {
		gui = GetComponent<GUI> ();
		statsManager = GetComponent<StatsManager> ();
		researchGUI = GetComponent<ResearchGUI> ();
	}

	/// <summary>
	/// The localized patterns must load before the first count, because UpdateBuildingsAmount ends
	/// in UpdateTexts, which formats with them. Reversing the first two calls would throw on the
	/// null patterns.
	/// </summary>
	void Start(){
		SetupLocalizationTexts();
		UpdateBuildingsAmount ();
		// Reloads the patterns whenever the language changes. The labels keep the old wording
		// until UpdateBuildingsAmount next runs, because SetupLocalizationTexts does not call
		// UpdateTexts.
		StatsManager.languageManager.OnChangeLanguage += SetupLocalizationTexts;
	}

	/// <summary>
	/// Unsubscribes through LanguageManager.Instance, guarded by HasInstance, so the handler is not
	/// removed when no language manager instance exists.
	/// </summary>
	void OnDestroy(){
		if (SmartLocalization.LanguageManager.HasInstance)
			SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= SetupLocalizationTexts;
	}
    /// <summary>
    /// The optional parameter matches the OnChangeLanguage handler signature while still letting
    /// Start call it with no argument. The passed manager is ignored, and every key is read through
    /// StatsManager.languageManager. Each value is uppercased before storing, so the whole panel
    /// renders its wording in capitals.
    /// </summary>
    void SetupLocalizationTexts(SmartLocalization.LanguageManager languageManager = null)
    {
        STRING_STATS_TOTALPOWER = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALPOWER").ToUpper();
        STRING_STATS_TOTAL_MONEYGAIN = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTAL_MONEYGAIN").ToUpper();
        STRING_STATS_YOUHAVE_BUILDINS = StatsManager.languageManager.GetTextValue("STRING_STATS_YOUHAVE_BUILDINS").ToUpper();
        STRING_STATS_TOTALCONVERTION = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALCONVERTION").ToUpper();
        STRING_STATS_TOTALCAPACITY = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALCAPACITY").ToUpper();
        STRING_STATS_PRODUCTIONLVL = StatsManager.languageManager.GetTextValue("STRING_STATS_PRODUCTIONLVL").ToUpper();
        STRING_STATS_LIFETIMELVL = StatsManager.languageManager.GetTextValue("STRING_STATS_LIFETIMELVL").ToUpper();
        STRING_STATS_PRODUCTION = StatsManager.languageManager.GetTextValue("STRING_STATS_PRODUCTION").ToUpper();
        STRING_STATS_LIFETIME = StatsManager.languageManager.GetTextValue("STRING_STATS_LIFETIME").ToUpper();
        STRING_STATS_TOTALPRODUCTION = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALPRODUCTION").ToUpper();
        STRING_STATS_LVL = StatsManager.languageManager.GetTextValue("STRING_STATS_LVL").ToUpper();
        STRING_STATS_CAPACITY = StatsManager.languageManager.GetTextValue("STRING_STATS_CAPACITY").ToUpper();
        STRING_STATS_SELLS = StatsManager.languageManager.GetTextValue("STRING_STATS_SELLS").ToUpper();
        STRING_STATS_TOTALSELLS = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALSELLS").ToUpper();
        STRING_STATS_EFECTIVENESSLVL = StatsManager.languageManager.GetTextValue("STRING_STATS_EFECTIVENESSLVL").ToUpper();
        STRING_STATS_MAXHEATLVL = StatsManager.languageManager.GetTextValue("STRING_STATS_MAXHEATLVL").ToUpper();
        STRING_BUILD_CONVERTS = StatsManager.languageManager.GetTextValue("STRING_BUILD_CONVERTS").ToUpper();
        STRING_STATS_MAXHEAT = StatsManager.languageManager.GetTextValue("STRING_STATS_MAXHEAT").ToUpper();
    }

    /// <summary>
    /// Runs every frame and touches only the auto-replace controls; the statistic labels are not
    /// refreshed here.
    /// </summary>
    void Update(){
		// A zero at index 3 of unlockedTech keeps the button non-interactable; any other value
		// enables it. This is re-checked each frame, so the button unlocks on the first frame
		// after that entry changes.
		if (researchGUI.unlockedTech[3] == 0) {
			autoreplaceButton.interactable = false;
		} else {
			autoreplaceButton.interactable = true;
		}

		// The checkmark mirrors the flag rather than the click. A change to autoReplacing from any
		// script shows up here on the next frame.
		if (statsManager.autoReplacing) {
			checkmark.SetActive (true);
		} else {
			checkmark.SetActive (false);
		}
    }

	/// <summary>
	/// Flips the shared flag on StatsManager. Calling it twice returns to the start state, and the
	/// checkmark follows on the next Update.
	/// </summary>
	public void AutoReplaceSwitcher(){
		statsManager.autoReplacing = !statsManager.autoReplacing;
	}

    /// <summary>
    /// Writes every label from the current counts and StatsManager values. It reads only the amount
    /// fields set by UpdateBuildingsAmount, so it must run after a recount to show current numbers.
    /// </summary>
    void UpdateTexts()
    {
        // Sums only the types UpdateBuildingsAmount recognises, so buildings with unlisted type
        // codes are not in this total. For example, 3 turbines, 2 offices and 1 battery give 6,
        // shown as "6".
        int totalbuilds = windTurbinesAmt + solarPanelAmt + coalBurnerAmt + gasBurnerAmt + nuclearReactorAmt + thermoNuclearAmt + fusionAmt + tokamakAmt + stellaratorAmt + ufoReactorAmt + arcReactorAmt + smallGenAmt + medGenAmt + bigGenAmt + thebiggestGenAmt + resCenAmt + bigResCenAmt + office1Amt + office2Amt + office3Amt + office4Amt + office5Amt + office6Amt + office7Amt + batteriesAmt;

        // Total power and money come straight from GUI rather than being summed here, so they
        // reflect whatever GUI last computed.
        allProdTxt.text = string.Format(STRING_STATS_TOTALPOWER, IntegerSystem(gui.currentPowerGain, true));
        allSellsTxt.text = string.Format(STRING_STATS_TOTAL_MONEYGAIN, IntegerSystem(gui.currentMoneyGain, true));
        allBuildsTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(totalbuilds, false));
        // Adds count times heatConversion over all four generator sizes. For example, 2 small at
        // 10 and 1 medium at 50 give 70, shown as "70.00".
        allConvTxt.text = string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem((smallGenAmt * statsManager.smallGenerator.heatConversion) + (medGenAmt * statsManager.mediumGenerator.heatConversion) + (bigGenAmt * statsManager.bigGenerator.heatConversion) + (thebiggestGenAmt * statsManager.theBiggestGenerator.heatConversion), true));
        // Adds a fixed 100 to the batteries' combined capacity. For example, 3 batteries at
        // Capacity 500 give 1600, shown as "1.60k".
        allCapTxt.text = string.Format(STRING_STATS_TOTALCAPACITY, IntegerSystem((batteriesAmt*statsManager.battery.Capacity)+100d, true));

        //WIND TURBINE
        wTProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.windTurbine.productionlvl, true));
        wTLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.windTurbine.LifeTimelvl, true));
        // The wind turbine's per-building production comes from powerProduction, while every other
        // generating type below reads heatProduction.
        wTProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.windTurbine.powerProduction, true));
        wTLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.windTurbine.lifeTime, true));
        wTAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(windTurbinesAmt, false));
        // Total equals count times the output of one building. For example, 12 turbines at 150
        // give 1800, shown as "1.80k".
        wTAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(windTurbinesAmt * statsManager.windTurbine.powerProduction, true));

        //SOLAR PANEL
        sPProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.solarPanel.productionlvl, true));
        sPLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.solarPanel.LifeTimelvl, true));
        // From here on, production figures come from heatProduction.
        sPProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.solarPanel.heatProduction, true));
        sPLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.solarPanel.lifeTime, true));
        sPAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(solarPanelAmt, false));
        sPAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(solarPanelAmt * statsManager.solarPanel.heatProduction, true));

        //COAL BURNER
        cBProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.coalBurner.productionlvl, true));
        cBLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.coalBurner.LifeTimelvl, true));
        cBProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.coalBurner.heatProduction,true));
        cBLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.coalBurner.lifeTime, true));
        cBAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(coalBurnerAmt, false));
        cBAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(coalBurnerAmt * statsManager.coalBurner.heatProduction, true));

        //GAS BURNER
        gBProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.gasBurner.productionlvl, true));
        gBLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.gasBurner.LifeTimelvl, true));
        gBProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.gasBurner.heatProduction,true));
        gBLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.gasBurner.lifeTime, true));
        gBAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(gasBurnerAmt, false));
        gBAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(gasBurnerAmt * statsManager.gasBurner.heatProduction,true));

        //NUCLEAR REACTOR
        nRProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.nuclearReactor.productionlvl, true));
        nRLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.nuclearReactor.LifeTimelvl, true));
        nRProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.nuclearReactor.heatProduction, true));
        nRLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.nuclearReactor.lifeTime, true));
        nRAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(nuclearReactorAmt, false));
        nRAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(nuclearReactorAmt * statsManager.nuclearReactor.heatProduction,true));

        //FUSION REACTOR
        fRProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.fusionReactor.productionlvl,true));
        fRLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.fusionReactor.LifeTimelvl,true));
        fRProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.fusionReactor.heatProduction,true));
        fRLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.fusionReactor.lifeTime, true));
        fRAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(fusionAmt, false));
        fRAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(fusionAmt * statsManager.fusionReactor.heatProduction,true));

        //ThermoNuclear REACTOR
        tNProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.thermoNuclear.productionlvl, true));
        tNLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.thermoNuclear.LifeTimelvl, true));
        tNProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.thermoNuclear.heatProduction,true));
        tNLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.thermoNuclear.lifeTime, true));
        tNAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(thermoNuclearAmt, false));
        tNAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(thermoNuclearAmt * statsManager.thermoNuclear.heatProduction,true));

        //TOKAMAK
        tokProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.tokamak.productionlvl,true));
        tokLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.tokamak.LifeTimelvl,true));
        tokProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.tokamak.heatProduction,true));
        tokLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.tokamak.lifeTime,true));
        tokAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(tokamakAmt, false));
        tokAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(tokamakAmt * statsManager.tokamak.heatProduction,true));

        //STELLARATOR
        stProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.stellarator.productionlvl,true));
        stLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.stellarator.LifeTimelvl,true));
        stProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.stellarator.heatProduction,true));
        stLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.stellarator.lifeTime,true));
        stAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(stellaratorAmt, false));
        stAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(stellaratorAmt * statsManager.stellarator.heatProduction,true));

        //UFO REACTOR
        ufoProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.ufoReactor.productionlvl,true));
        ufoLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.ufoReactor.LifeTimelvl,true));
        ufoProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.ufoReactor.heatProduction,true));
        ufoLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.ufoReactor.lifeTime,true));
        ufoAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(ufoReactorAmt, false));
        ufoAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(ufoReactorAmt * statsManager.ufoReactor.heatProduction,true));

        //ARC REACTOR
        arcProdLvlTxt.text = string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(statsManager.arcReactor.productionlvl, true));
        arcLifeTimeLvlTxt.text = string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(statsManager.arcReactor.LifeTimelvl,true));
        arcProdTxt.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.arcReactor.heatProduction,true));
        arcLifeTxt.text = string.Format(STRING_STATS_LIFETIME, IntegerSystem(statsManager.arcReactor.lifeTime,true));
        arcAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(arcReactorAmt, false));
        arcAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(arcReactorAmt * statsManager.arcReactor.heatProduction,true));

        //RESEARCH CENTER
        rCenLvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.smallResearchCenter.productionlvl, true));
        rCenProd.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.smallResearchCenter.resPointsProduction,true));
        rCenAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(resCenAmt, false));
        rCenAllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(resCenAmt * statsManager.smallResearchCenter.resPointsProduction,true));

        //RESEARCH CENTER 2
        rCen2LvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.smallResearchCenter.productionlvl,true));
        // Per-building output and total for the second research center come from
        // bigResearchCenter.
        rCen2Prod.text = string.Format(STRING_STATS_PRODUCTION, IntegerSystem(statsManager.bigResearchCenter.resPointsProduction,true));
        rCen2AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(bigResCenAmt, false));
        rCen2AllProdTxt.text = string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(bigResCenAmt * statsManager.bigResearchCenter.resPointsProduction,true));

        //BATTERY
        batLvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.battery.productionlvl,true));
        batCapacityTxt.text = string.Format(STRING_STATS_CAPACITY, IntegerSystem(statsManager.battery.Capacity,true));
        batAmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(batteriesAmt, false));
        // Uses the total-capacity pattern, but only count times Capacity, so it stays 100 below
        // allCapTxt whenever both are current.
        batAllProdTxt.text = string.Format(STRING_STATS_TOTALCAPACITY, IntegerSystem(batteriesAmt * statsManager.battery.Capacity,true));

        //OFFICE 1
        off1LvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.office1.productionlvl,true));
        // Per-office sells equal powerConversion times (1 + octopusOfficeBonus / 100). For
        // example, 200 with a bonus of 25 gives 200 + 50 = 250, shown as "250.00". Dividing by the
        // float literal 100f keeps the fraction instead of truncating it to zero, as integer
        // division by 100 would for an integer bonus.
        off1ConvTxt.text = string.Format(STRING_STATS_SELLS, IntegerSystem(statsManager.office1.powerConversion + (statsManager.office1.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));
        off1AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office1Amt, false));
        // Total sells equal count times the boosted per-office value. For example, 4 offices at
        // 200 with bonus 25 give 800 + 200 = 1000, shown as "1.00k".
        off1AllProdTxt.text = string.Format(STRING_STATS_TOTALSELLS, IntegerSystem((office1Amt * statsManager.office1.powerConversion) + (office1Amt * statsManager.office1.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));

        //OFFICE 2
        off2LvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.office2.productionlvl,true));
        // Office 2 through office 7 repeat the office 1 formula with their own StatsManager entry
        // and count.
        off2ConvTxt.text = string.Format(STRING_STATS_SELLS, IntegerSystem(statsManager.office2.powerConversion + (statsManager.office2.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));
        off2AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office2Amt, false));
        off2AllProdTxt.text = string.Format(STRING_STATS_TOTALSELLS, IntegerSystem((office2Amt * statsManager.office2.powerConversion) + (office2Amt * statsManager.office2.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));

        //OFFICE 3
        off3LvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.office3.productionlvl,true));
        off3ConvTxt.text = string.Format(STRING_STATS_SELLS, IntegerSystem(statsManager.office3.powerConversion + (statsManager.office3.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));
        off3AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office3Amt, false));
        off3AllProdTxt.text = string.Format(STRING_STATS_TOTALSELLS, IntegerSystem((office3Amt * statsManager.office3.powerConversion) + (office3Amt * statsManager.office3.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));

        //OFFICE 4
        off4LvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.office4.productionlvl,true));
        off4ConvTxt.text = string.Format(STRING_STATS_SELLS, IntegerSystem(statsManager.office4.powerConversion + (statsManager.office4.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));
        off4AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office4Amt, false));
        off4AllProdTxt.text = string.Format(STRING_STATS_TOTALSELLS, IntegerSystem((office4Amt * statsManager.office4.powerConversion) + (office4Amt * statsManager.office4.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));

        //OFFICE 5
        off5LvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.office5.productionlvl,true));
        off5ConvTxt.text = string.Format(STRING_STATS_SELLS, IntegerSystem(statsManager.office5.powerConversion + (statsManager.office5.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));
        off5AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office5Amt, false));
        off5AllProdTxt.text = string.Format(STRING_STATS_TOTALSELLS, IntegerSystem((office5Amt * statsManager.office5.powerConversion) + (office5Amt * statsManager.office5.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));

        //OFFICE 6
        off6LvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.office6.productionlvl,true));
        // Office 6 and office 7 counts come from type codes 22 and 23, not from the run of codes
        // that office 1 through office 5 use.
        off6ConvTxt.text = string.Format(STRING_STATS_SELLS, IntegerSystem(statsManager.office6.powerConversion + (statsManager.office6.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));
        off6AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office6Amt, false));
        off6AllProdTxt.text = string.Format(STRING_STATS_TOTALSELLS, IntegerSystem((office6Amt * statsManager.office6.powerConversion) + (office6Amt * statsManager.office6.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));

        //OFFICE 7
        off7LvlTxt.text = string.Format(STRING_STATS_LVL, IntegerSystem(statsManager.office7.productionlvl,true));
        off7ConvTxt.text = string.Format(STRING_STATS_SELLS, IntegerSystem(statsManager.office7.powerConversion + (statsManager.office7.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));
        off7AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office7Amt, false));
        off7AllProdTxt.text = string.Format(STRING_STATS_TOTALSELLS, IntegerSystem((office7Amt * statsManager.office7.powerConversion) + (office7Amt * statsManager.office7.powerConversion * (statsManager.octopusOfficeBonus / 100f)),true));

        //GEN 1
        gen1ConversionLvlTxt.text = string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(statsManager.smallGenerator.productionlvl,true));
        gen1MaxHeatLvlTxt.text = string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(statsManager.smallGenerator.LifeTimelvl,true));
        gen1ConversionTxt.text = string.Format(STRING_BUILD_CONVERTS, IntegerSystem(statsManager.smallGenerator.heatConversion,true));
        // Max heat is heatCapacitance for one generator and is not multiplied by the count
        // anywhere on the panel.
        gen1MaxHeatTxt.text = string.Format(STRING_STATS_MAXHEAT, IntegerSystem(statsManager.smallGenerator.heatCapacitance,true));
        gen1AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(smallGenAmt, false));
        // This per-size total is the same term that allConvTxt adds across all four sizes.
        gen1AllProdTxt.text = string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(smallGenAmt * statsManager.smallGenerator.heatConversion,true));

        //GEN 2
        gen2ConversionLvlTxt.text = string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(statsManager.mediumGenerator.productionlvl,true));
        gen2MaxHeatLvlTxt.text = string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(statsManager.mediumGenerator.LifeTimelvl,true));
        gen2ConversionTxt.text = string.Format(STRING_BUILD_CONVERTS, IntegerSystem(statsManager.mediumGenerator.heatConversion,true));
        gen2MaxHeatTxt.text = string.Format(STRING_STATS_MAXHEAT, IntegerSystem(statsManager.mediumGenerator.heatCapacitance,true));
        gen2AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(medGenAmt, false));
        gen2AllProdTxt.text = string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(medGenAmt * statsManager.mediumGenerator.heatConversion,true));

        //GEN 3
        gen3ConversionLvlTxt.text = string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(statsManager.bigGenerator.productionlvl,true));
        gen3MaxHeatLvlTxt.text = string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(statsManager.bigGenerator.LifeTimelvl,true));
        gen3ConversionTxt.text = string.Format(STRING_BUILD_CONVERTS, IntegerSystem(statsManager.bigGenerator.heatConversion,true));
        gen3MaxHeatTxt.text = string.Format(STRING_STATS_MAXHEAT, IntegerSystem(statsManager.bigGenerator.heatCapacitance,true));
        gen3AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(bigGenAmt, false));
        gen3AllProdTxt.text = string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(bigGenAmt * statsManager.bigGenerator.heatConversion,true));

        //GEN 4
        gen4ConversionLvlTxt.text = string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(statsManager.theBiggestGenerator.productionlvl,true));
        gen4MaxHeatLvlTxt.text = string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(statsManager.theBiggestGenerator.LifeTimelvl,true));
        gen4ConversionTxt.text = string.Format(STRING_BUILD_CONVERTS, IntegerSystem(statsManager.theBiggestGenerator.heatConversion,true));
        gen4MaxHeatTxt.text = string.Format(STRING_STATS_MAXHEAT, IntegerSystem(statsManager.theBiggestGenerator.heatCapacitance,true));
        gen4AmoTxt.text = string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(thebiggestGenAmt, false));
        gen4AllProdTxt.text = string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(thebiggestGenAmt * statsManager.theBiggestGenerator.heatConversion,true));

    }

    //Get amount of all buildings
    public void UpdateBuildingsAmount(){
		//reset
		windTurbinesAmt = 0;
		// Recounts every type from zero on each call, so repeated calls never accumulate. The call
		// then refreshes all labels, which makes this public method the one to call after
		// buildings change.
		solarPanelAmt = 0; 
		coalBurnerAmt = 0;
		gasBurnerAmt = 0;
		nuclearReactorAmt = 0;
		thermoNuclearAmt = 0;
		fusionAmt = 0;
		tokamakAmt = 0;
		stellaratorAmt = 0;
		ufoReactorAmt = 0;
		arcReactorAmt = 0;
		smallGenAmt = 0;
		medGenAmt = 0;
		bigGenAmt = 0;
		thebiggestGenAmt = 0;
		resCenAmt = 0;
		bigResCenAmt = 0;
		office1Amt = 0;
		office2Amt = 0;
		office3Amt = 0;
		office4Amt = 0;
		office5Amt = 0;
		office6Amt = 0;
		office7Amt = 0;
		batteriesAmt = 0;
		// Counts whatever GameData.data.buildingsScripts holds at the moment of the call. Each
		// entry adds one to exactly one counter, or to none if its code is unlisted.
		foreach (Building buildScript in GameData.data.buildingsScripts) {
			// Type codes are not contiguous: 9 and 11 have no case, and office 6, office 7 and the
			// biggest generator sit at 22, 23 and 24. A new type needs a new case here, a counter,
			// and a term in totalbuilds.
			switch(buildScript.buildingType){
			case 0:          //WIND TURBINE 
				windTurbinesAmt ++;
				break;
			case 1:         //OFFICE1
				office1Amt ++;
				break;
            case 2:          //OFFICE2
				office2Amt ++;
				break;
            case 3:         //OFFICE3
				office3Amt ++;
				break;
            case 4:          //OFFICE4
				office4Amt ++;
				break;
            case 5:         //OFFICE5
				office5Amt ++;
				break;
            case 6:       //RESEARCH CENTER
				resCenAmt ++;
				break;
            case 7:      //RESEARCH CENTER 2
				bigResCenAmt ++;
				break;
            case 8:        //BATTERY
				batteriesAmt ++;
				break;
            case 10:       //COAL BURNER
				coalBurnerAmt ++;
				break;
            case 12:        //GAS BURNER
				gasBurnerAmt ++;
				break;
            case 13:        //SMALL GEN
				smallGenAmt ++;
				break;
            case 14:       //MEDIUM GEN
				medGenAmt ++;
				break;
            case 15:      //BIG GEN
				bigGenAmt ++;
				break;
            case 16:    //NUCLEAR REACTOR
				nuclearReactorAmt ++;
				break;
            case 17:    //THERMONUCLEAR REACTOR
				thermoNuclearAmt ++;
				break;
            case 18:    //FUSION REACTOR
				fusionAmt ++;
				break;
            case 19:    //TOKAMAK
				tokamakAmt ++;
				break;
            case 20:   //STELLARATOR
				stellaratorAmt ++;
				break;
            case 21:   //SOLAR PANEL
				solarPanelAmt ++;
				break;
            case 22:    //OFFICE6
				office6Amt ++;
				break;
            case 23:    //OFFICE7
				office7Amt ++;
				break;
            case 24:    //THE BIGGEST GEN
				thebiggestGenAmt ++;
				break;
            case 25:    //UFO REACTOR
				ufoReactorAmt ++;
				break;
            case 26:    //ARC REACTOR
				arcReactorAmt ++;
				break;
            // Unlisted codes, including 9, 11 and anything above 26 or below 0, are silently
            // skipped and affect no label.
            default:
				break;
			}
		}
		// Refreshes labels only after every counter is final, so no label shows a partial count.
		UpdateTexts ();
	}

	/// <summary>
	/// Formats a number by dividing it by the largest matching power of a thousand and appending a
	/// suffix. With round set to true it shows two decimals; with false it uses the plain default
	/// ToString. Each branch covers one range that is a thousand times wider than the one before,
	/// so exactly one branch matches any finite number of at least 1000.
	/// </summary>
	public string IntegerSystem(double number, bool round){
        // Values that match no branch keep their original magnitude and get no suffix. This covers
        // everything up to 999, negatives (a negative total shows in full, e.g. "-1500.00"), and
        // NaN.
        tempDouble = number;
        textToDisplay = string.Empty;
        // The first five ranges test "greater than" one below the threshold, so a fraction just
        // under 1000 still counts as thousands. For example, 999.5 becomes 0.9995, shown as
        // "1.00k" when rounded.
        if (number > 999 && number < 1e6)
        {
            tempDouble = number / 1000;
            textToDisplay = "k";
        }
        else if (number > 999999 && number < 1e9)
        {
            // For example, 2,500,000 divided by 1,000,000 gives 2.5, shown as "2.50M" when rounded
            // or "2.5M" when not.
            tempDouble = number / 1000000;
            textToDisplay = "M";
        }
        else if (number > 999999999 && number < 1e12)
        {
            tempDouble = number / 1000000000;
            textToDisplay = "B";
        }
        else if (number > 999999999999 && number < 1e15)
        {
            // Divisors from here on are written as exponents, so 3.4e13 becomes 34, shown as
            // "34.00T".
            tempDouble = number / 1e12;
            textToDisplay = "T";
        }
        else if (number > 999999999999999 && number < 1e18)
        {
            // Past T, suffixes become two letters, starting at AA for 1e15. For example, 7e16
            // shows as "70.00AA".
            tempDouble = number / 1e15;
            textToDisplay = "AA";
        }
        else if (number >= 1e18 && number < 1e21)
        {
            tempDouble = number / 1e18;
            textToDisplay = "AB";
        }
        else if (number >= 1e21 && number < 1e24)
        {
            tempDouble = number / 1e21;
            textToDisplay = "AC";
        }
        else if (number >= 1e24 && number < 1e27)
        {
            tempDouble = number / 1e24;
            textToDisplay = "AD";
        }
        else if (number >= 1e27 && number < 1e30)
        {
            tempDouble = number / 1e27;
            textToDisplay = "AE";
        }
        else if (number >= 1e30 && number < 1e33)
        {
            tempDouble = number / 1e30;
            textToDisplay = "AF";
        }
        else if (number >= 1e33 && number < 1e36)
        {
            tempDouble = number / 1e33;
            textToDisplay = "AG";
        }
        else if (number >= 1e36 && number < 1e39)
        {
            tempDouble = number / 1e36;
            textToDisplay = "AH";
        }
        else if (number >= 1e39 && number < 1e42)
        {
            tempDouble = number / 1e39;
            textToDisplay = "AI";
        }
        else if (number >= 1e42 && number < 1e45)
        {
            tempDouble = number / 1e42;
            textToDisplay = "AJ";
        }
        else if (number >= 1e45 && number < 1e48)
        {
            tempDouble = number / 1e45;
            textToDisplay = "AK";
        }
        else if (number >= 1e48 && number < 1e51)
        {
            tempDouble = number / 1e48;
            textToDisplay = "AL";
        }
        else if (number >= 1e51 && number < 1e54)
        {
            tempDouble = number / 1e51;
            textToDisplay = "AM";
        }
        else if (number >= 1e54 && number < 1e57)
        {
            tempDouble = number / 1e54;
            textToDisplay = "AN";
        }
        else if (number >= 1e57 && number < 1e60)
        {
            tempDouble = number / 1e57;
            textToDisplay = "AO";
        }
        else if (number >= 1e60 && number < 1e63)
        {
            tempDouble = number / 1e60;
            textToDisplay = "AP";
        }
        else if (number >= 1e63 && number < 1e66)
        {
            tempDouble = number / 1e63;
            textToDisplay = "AQ";
        }
        else if (number >= 1e66 && number < 1e69)
        {
            tempDouble = number / 1e66;
            textToDisplay = "AR";
        }
        else if (number >= 1e69 && number < 1e72)
        {
            tempDouble = number / 1e69;
            textToDisplay = "AS";
        }
        else if (number >= 1e72)
        {
            // Because the value is set to 0 while the marker is still appended, these numbers show
            // as "0.00TOO MUCH" when rounded and "0TOO MUCH" when not.
            tempDouble = 0;
            textToDisplay = "TOO MUCH";
        }

        // The rounding choice only changes how the scaled value prints; the range and suffix are
        // already fixed above.
        if (round)
        {
            // "f2" always gives exactly two decimals, rounding half away from zero in the usual
            // .NET way, with the current culture's decimal separator. For example, 1.2345 with
            // suffix "k" becomes "1.23k".
            return tempDouble.ToString("f2") + textToDisplay;
        }
        else
        {
            // The default double formatting prints no trailing zeros and uses the current culture.
            // So 5 buildings show as "5" and 1500 buildings as "1.5k".
            return tempDouble.ToString() + textToDisplay;
        }
        
    }
}
