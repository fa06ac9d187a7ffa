/*
 * Holds the economy state of the game (building stats, power, money, research points and bonuses)
 * and turns stored power into money once per second. Awake sets the prestige multiplier, gathers
 * the sibling components, resets every building to its base stats and sets up the language. Start
 * then either restores a save (offline earnings from the elapsed time, then a recalculation of
 * stats from levels) or marks a fresh start, and it launches the conversion coroutine. Production
 * comes in through AddPower and AddResearchPoints, and Update recomputes the capacity and the
 * conversion rate every frame. Stats persist through SavingScript under keys built from each
 * building's name plus a suffix, so SaveData and LoadData must use matching keys.
 */
using GameAnalyticsSDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;

public class StatsManager : MonoBehaviour
{
    //Language
    public static LanguageManager languageManager = null;
    /// <summary>
    /// Static flag set to true once Start has either finished loading a save or found no save at
    /// all; it is never set back to false here.
    /// </summary>
    public static bool STATS_LOADED = false;

    /// <summary>
    /// Cultures supported by the localization manager, in the order NextLanguage and
    /// PreviousLanguage cycle through them.
    /// </summary>
    public List<SmartCultureInfo> languagesList;
    /// <summary>
    /// SavingScript key holding the chosen language code; an empty value marks the first launch.
    /// </summary>
    const string DEFAULT_LANGUAGE_KEY = "default_language";


    /// <summary>
    /// Base record for every building: a display and save-key name, two upgrade levels, a purchase
    /// price and the two upgrade prices that UpgradePrices derives from the levels.
    /// </summary>
    public class BuildingType
    {
        public string name;
        /// <summary>
        /// Upgrade levels; they are what gets persisted, and RecalculateBuildings rebuilds the stat
        /// values from them.
        /// </summary>
        public int LifeTimelvl, productionlvl;
        public double price, upgradeProductionPrice, upgradeLifeTimePrice;
    }

    /// <summary>
    /// Building that carries a resource output rate; coal mine and gas tank use it.
    /// </summary>
    public class ResourcesProducer : BuildingType
    {
        public double resourcesProduction;
    }

    /// <summary>
    /// Building with power output, heat output and a lifetime, all scaled by level in
    /// RecalculateBuildings.
    /// </summary>
    public class PowerPlant : BuildingType
    {
        public double powerProduction, heatProduction, lifeTime;
    }

    /// <summary>
    /// Building with a conversion rate and a heat capacity; every generator's stats are derived
    /// from smallGenerator's levels.
    /// </summary>
    public class Generator : BuildingType
    {
        public double heatConversion, heatCapacitance;
    }

    /// <summary>
    /// Building that carries a research point rate.
    /// </summary>
    public class ResearchCenter : BuildingType
    {
        public double resPointsProduction;
    }

    /// <summary>
    /// Building whose powerConversion feeds the per-second power-to-money rate computed in Update.
    /// </summary>
    public class Office : BuildingType
    {
        public double powerConversion;
    }

    /// <summary>
    /// Building whose Capacity, times batteryAmount, raises the power cap in Update.
    /// </summary>
    public class Battery : BuildingType
    {
        public double Capacity;
    }

    /// <summary>
    /// One shared instance per plant type; the plants list built in Awake holds these same
    /// references, so changes made through either are the same object.
    /// </summary>
    public PowerPlant
        windTurbine = new PowerPlant(),
        solarPanel = new PowerPlant(),
        coalBurner = new PowerPlant(),
        gasBurner = new PowerPlant(),
        nuclearReactor = new PowerPlant(),
        thermoNuclear = new PowerPlant(), // NEW PLANT
        fusionReactor = new PowerPlant(),
        tokamak = new PowerPlant(),
        stellarator = new PowerPlant(), // NEW PLANT
        ufoReactor = new PowerPlant(), // NEW PLANT
        arcReactor = new PowerPlant(); // NEW PLANT

    public Generator
        smallGenerator = new Generator(),
        mediumGenerator = new Generator(),
        bigGenerator = new Generator(),
        theBiggestGenerator = new Generator();

    public ResearchCenter
        smallResearchCenter = new ResearchCenter(),
        bigResearchCenter = new ResearchCenter();

    public Office
        office1 = new Office(),
        office2 = new Office(),
        office3 = new Office(),
        office4 = new Office(),
        office5 = new Office(),
        office6 = new Office(), // NEW OFFICE
        office7 = new Office(); // NEW OFFICE

    public ResourcesProducer
        coalMine = new ResourcesProducer(),
        gasTank = new ResourcesProducer();

    public Battery
        battery = new Battery();

    /// <summary>
    /// pwrCapacitance is rewritten every frame by Update, so its initializer and the loaded value
    /// only last until the first Update.
    /// </summary>
    public double power, tempPower, money, staticMoney, staticPower, researchPoints, powerConvertion, pwrCapacitance = 100;
    public int batteryAmount;
    /// <summary>
    /// Number of each office type owned; Update multiplies each count by that office's
    /// powerConversion.
    /// </summary>
    public int office1Amount, office2Amount, office3Amount, office4Amount, office5Amount, office6Amount,office7Amount;    
    public int octopusLvl;
    /// <summary>
    /// Per-tick gains saved by the last session, read back in LoadData to credit offline earnings.
    /// </summary>
    public double lastgameMoneyGain, lastgamePowerGain, lastgameResearchGain;
    /// <summary>
    /// Whole seconds since the saved timestamp, set by LoadTime; it can be negative if the clock
    /// went back.
    /// </summary>
    public float secondsDifference;
    [HideInInspector]
    public float prestidgeMultiplier = 1;
    public float moreProductionTimer;
    [HideInInspector]
    public float moneyCoef = 1, octopusBonus, bannerBonus = 1;
    public float teslaTimer = 0;
    /// <summary>
    /// Percentage boost to office conversion, so 20 means +20%.
    /// </summary>
    public float octopusOfficeBonus;
    /// <summary>
    /// Full elapsed time span kept alongside the flattened secondsDifference.
    /// </summary>
    public TimeSpan normalTimeDifference;


    public GameObject chronoPanel;
    [HideInInspector]
    public bool chronoPanelOpen = true;
    [HideInInspector]
    public bool soundMuted, destroyWarning, autoReplacing = true;


    /// <summary>
    /// Fixed lists over the building instances, used so that SaveData and LoadData can walk them by
    /// index; keys come from names, not positions.
    /// </summary>
    List<PowerPlant> plants;
    List<Generator> generators;
    List<Office> offices;


    GUI gui;
    UpgradeGUI upgradeGUI;
    BuildingSystem buildingSystem;
    SavingScript savingScript;
    ADS_Manager adsManager;
    BuildGUI buildGUI;
    GiftSystem giftSystem;
    Octopus octopus; // NEW OCTOPUS FRIEND

    public Animator chronoPanelAnim;
    private DateTime currentDate;
    private DateTime oldDate;


    /// <summary>
    /// Loads the saved language, or on first launch stores and applies the device culture. Any
    /// exception is reported to GameAnalytics as critical and English is tried instead, with a
    /// second report if that also throws. It needs savingScript, which is why Awake calls it last.
    /// </summary>
    private void SetUpLanguage()
    {

        try
        {
            languageManager = LanguageManager.Instance;  
            languagesList = languageManager.GetSupportedLanguages();
            // Subscribed here and removed in OnDestroy so the singleton does not keep calling back
            // into a destroyed component.
            languageManager.OnChangeLanguage += OnLanguageChanged;

            if (String.IsNullOrEmpty(savingScript.LoadString(DEFAULT_LANGUAGE_KEY)))
            {
                //First set up
                SmartCultureInfo deviceLanguage = languageManager.GetDeviceCultureIfSupported();
                savingScript.SaveString(DEFAULT_LANGUAGE_KEY, deviceLanguage.languageCode);
                languageManager.ChangeLanguage(deviceLanguage.languageCode);

            }
            else
            {
                // Looks up the saved code in the supported list; if no entry matches,
                // FirstOrDefault yields null and the access throws, which lands in the catch and
                // its English fallback.
                languageManager.ChangeLanguage(languagesList.Where(l => l.languageCode == savingScript.LoadString(DEFAULT_LANGUAGE_KEY)).FirstOrDefault().languageCode);
            }
        }
        catch (Exception e)
        {
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, "error loading language"+e.Message);
            try 
            {
                LanguageManager.Instance.ChangeLanguage("en");
            }
            catch(Exception)
            {
                // The report carries the message of the first exception, not the one caught here.
                GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, "error loading default en languageH" + e.Message);
            }

           
        }
       
 
    }

    /// <summary>
    /// Moves to the next supported language with wrap-around and persists the choice. Example with
    /// 3 languages: current index 2 is at the end, so index becomes -1 and language 0 is chosen; an
    /// unknown current culture gives FindIndex -1 and also picks language 0.
    /// </summary>
    public void NextLanguage()
    {
        var index = languagesList.FindIndex(l => l.languageCode == languageManager.CurrentlyLoadedCulture.languageCode);

        if (index >= languagesList.Count - 1)
        {
            index = -1;
        }
        languageManager.ChangeLanguage(languagesList[index + 1].languageCode);
        savingScript.SaveString(DEFAULT_LANGUAGE_KEY, languagesList[index + 1].languageCode);

    }

    /// <summary>
    /// Moves to the previous language with wrap-around and persists it. Index 0, or -1 when the
    /// current culture is not in the list, is replaced by Count, so the last language is chosen.
    /// </summary>
    public void PreviousLanguage()
    {
        var index = languagesList.FindIndex(l => l.languageCode == languageManager.CurrentlyLoadedCulture.languageCode);

        if (index <= 0)
        {
            index = languagesList.Count;
        }

        languageManager.ChangeLanguage(languagesList[index - 1].languageCode);
        savingScript.SaveString(DEFAULT_LANGUAGE_KEY, languagesList[index - 1].languageCode);

    }

    void OnLanguageChanged(LanguageManager languageManager)
    {
        Debug.Log("on language changed to " + languageManager.CurrentlyLoadedCulture.languageCode);
    }

    void OnDestroy()
    {
        // Checking HasInstance first means Instance is only read when a manager already exists.
        if (LanguageManager.HasInstance)
            LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
    }


    /// <summary>
    /// Runs before Start: the prestige multiplier must be set before DeclareBuildings, because the
    /// base stats are multiplied by it.
    /// </summary>
    void Awake()
    {

        prestidgeMultiplier = Mathf.Pow(4, PlayerPrefs.GetInt("prestidge", 0));

        // A pending prestige load raises the stored prestige count by one and recomputes the
        // multiplier, for example 1 becomes 2, giving 16. The flag is read again in Start to
        // choose the reset load path.
        if (PlayerPrefs.GetInt("prestidge_load") == 1)
        {
            PlayerPrefs.SetInt("prestidge", PlayerPrefs.GetInt("prestidge", 0) + 1);
            prestidgeMultiplier = Mathf.Pow(4, PlayerPrefs.GetInt("prestidge", 0));

        }

        gui = GetComponent<GUI>();
        upgradeGUI = GetComponent<UpgradeGUI>();
        buildingSystem = GetComponent<BuildingSystem>();
        savingScript = GetComponent<SavingScript>();
        adsManager = GetComponent<ADS_Manager>();
        buildGUI = GetComponent<BuildGUI>();
        giftSystem = GetComponent<GiftSystem>();
        octopus = GetComponent<Octopus>();
        // chronoPanel must be assigned in the inspector, otherwise this lookup throws.
        chronoPanelAnim = chronoPanel.GetComponent<Animator>();

        // Sets names, base stats and zero levels; the names must exist before any save or load
        // because they form the storage keys.
        DeclareBuildings();

        // The order here is the order SaveData and LoadData walk; the keys do not depend on it.
        plants = new List<PowerPlant> { windTurbine, solarPanel, coalBurner, gasBurner, nuclearReactor, thermoNuclear, fusionReactor, tokamak, stellarator, arcReactor, ufoReactor  };
        generators = new List<Generator> { smallGenerator, mediumGenerator, bigGenerator, theBiggestGenerator };
        offices = new List<Office> { office1, office2, office3, office4, office5, office6, office7 };
        SetUpLanguage();
    }

    /// <summary>
    /// A saved timestamp means a previous session exists. A prestige load keeps only the settings,
    /// while a normal load computes the elapsed time first because LoadData uses secondsDifference.
    /// Either way, RecalculateBuildings then rebuilds stats from the loaded levels.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.HasKey("DateString"))
        {
            if (PlayerPrefs.GetInt("prestidge_load", 0) == 1)
                LoadResetData();
            else
            {
                LoadTime();
                LoadData();
            }
            RecalculateBuildings();
        }
        else
            STATS_LOADED = true;

        // Started once with no stop condition, so it runs for the life of this component.
        StartCoroutine(ConvertTempPowertoPower());

    }
    /// <summary>
    /// Recomputes capacity and conversion every frame so purchases and bonus changes take effect at
    /// once.
    /// </summary>
    void Update()
    {
        // Example: 3 batteries with Capacity 100 give 200 + 300 = 500.
        pwrCapacitance = 200 + batteryAmount*battery.Capacity;

        // Only the counts of the seven offices matter here. Example: 2 of office1 at 5 each gives
        // 10; an octopusOfficeBonus of 20 makes it 12; a bannerBonus of 1 doubles it to 24.
        powerConvertion = office1Amount * office1.powerConversion + office2Amount * office2.powerConversion + office3Amount * office3.powerConversion + office4Amount * office4.powerConversion + office5Amount * office5.powerConversion + office6Amount*office6.powerConversion + office7Amount * office7.powerConversion;
        powerConvertion = powerConvertion + powerConvertion * (octopusOfficeBonus / 100);
        powerConvertion += powerConvertion * bannerBonus;

        

        // powerRed remembers the current color, so ChangeTextColor is only called when the
        // power-at-cap state flips, not every frame.
        if (power >= pwrCapacitance)
        {
            if(powerRed == false)
            {
                gui.ChangeTextColor("PowerText", Color.red);
                powerRed = true;
            }
            
        }
            
        else if (powerRed == true)
        {
            gui.ChangeTextColor("PowerText", Color.white);
            powerRed = false;
        }
          

    }

    bool powerRed;

    /// <summary>
    /// Closes the offline-earnings panel: refreshes the three counters, plays the exit animation
    /// and shows the bottom banner. The timer is reduced by the time spent away, because that time
    /// has already been counted.
    /// </summary>
    public void AddChronoData()
    {
        gui.UpdateTexts("PowerText");
        gui.UpdateTexts("MoneyText");
        gui.UpdateTexts("ResearchText");
        chronoPanelAnim.SetTrigger("Exit");

        moreProductionTimer -= secondsDifference;
        chronoPanelOpen = false;
        adsManager.ShowBottomBanner();
    }

    /// <summary>
    /// Writes every persisted value through SavingScript. Each key added here needs a matching read
    /// in LoadData, and the per-building keys are name plus suffix, for example
    /// WindTurbine_ProductionLvl.
    /// </summary>
    public void SaveData()
    {
        savingScript.SaveDouble("Power", power);
        savingScript.SaveDouble("Money", money);
        savingScript.SaveDouble("ResPoints", researchPoints);
        savingScript.SaveDouble("PwrCapacitance", pwrCapacitance);

        for (int i = 0; i < plants.Count; i++) //WATCH OUT GC
        {
            savingScript.SaveInt(plants[i].name + "_LifeTimeLvl", plants[i].LifeTimelvl);
            savingScript.SaveInt(plants[i].name + "_ProductionLvl", plants[i].productionlvl);

            savingScript.SaveDouble(plants[i].name + "_LifeTime", plants[i].lifeTime);
            savingScript.SaveDouble(plants[i].name + "_PowerProduction", plants[i].powerProduction);
            savingScript.SaveDouble(plants[i].name + "_HeatProduction", plants[i].heatProduction);

        }

        for (int i = 0; i < generators.Count; i++)
        {
            savingScript.SaveInt(generators[i].name + "_LifeTimeLvl", generators[i].LifeTimelvl);
            savingScript.SaveInt(generators[i].name + "_ProductionLvl", generators[i].productionlvl);

            // Generators store heatConversion under the _PowerProduction suffix and
            // heatCapacitance under _HeatProduction; LoadData reads them back under the same keys.
            savingScript.SaveDouble(generators[i].name + "_PowerProduction", generators[i].heatConversion);
            savingScript.SaveDouble(generators[i].name + "_HeatProduction", generators[i].heatCapacitance);
        }




        savingScript.SaveInt("smallResearchCenter_ProductionLvl", smallResearchCenter.productionlvl);
        savingScript.SaveDouble("smallResearchCenter_ResPointsProduction", smallResearchCenter.resPointsProduction);

        savingScript.SaveInt("bigResearchCenter_ProductionLvl", bigResearchCenter.productionlvl);
        savingScript.SaveDouble("bigResearchCenter_ResPointsProduction", bigResearchCenter.resPointsProduction);

        for (int i = 0; i < offices.Count; i++)
        {
            savingScript.SaveInt(offices[i].name + "_ProductionLvl", offices[i].productionlvl);
            savingScript.SaveDouble(offices[i].name + "_PowerConversion", offices[i].powerConversion);
        }

        savingScript.SaveInt("coalMine_ProductionLvl", coalMine.productionlvl);
        savingScript.SaveDouble("coalMine_ResProduction", coalMine.resourcesProduction);

        savingScript.SaveInt("gasTank_ProductionLvl", gasTank.productionlvl);
        savingScript.SaveDouble("gasTank_ResProduction", gasTank.resourcesProduction);


        savingScript.SaveInt(battery.name + "_ProductionLvl", battery.productionlvl);
        savingScript.SaveDouble(battery.name + "_Capacity", battery.Capacity);




        // May not write MoneyGain immediately; see SaveCurrentMoneyGain.
        SaveCurrentMoneyGain();
        savingScript.SaveDouble("PowerGain", gui.currentPowerGain);
        savingScript.SaveDouble("ResearchGain", gui.currentResearchGain);
        savingScript.SaveFloat("MoreProductionTimer", moreProductionTimer);
        savingScript.SaveFloat("MoneyCoef", moneyCoef);

        savingScript.SaveFloat("TeslaTimer", teslaTimer);
        savingScript.SaveFloat("OctopusBonus", octopusBonus);
        savingScript.SaveFloat("BannerBonus", bannerBonus);

        // Booleans are stored as 1 or 0.
        savingScript.SaveInt("AutoReplaceSwitcher", (autoReplacing ? 1 : 0));

        savingScript.SaveInt("MuteSound", (soundMuted ? 1 : 0));


        savingScript.SaveFloat("GiftSeconds", giftSystem.timer);
        savingScript.SaveFloat("OctopusSeconds", octopus.octTimer);

        savingScript.SaveInt("OctopusLVL", octopusLvl);

    }

    /// <summary>
    /// Saves the current money gain, but when offices 1 to 5 exist and the gain still reads zero it
    /// retries every second until a positive value arrives. CancelInvoke first keeps repeated calls
    /// from stacking several pending retries.
    /// </summary>
    void SaveCurrentMoneyGain()
    {
        CancelInvoke("SaveCurrentMoneyGain");

        if ((office1Amount + office2Amount + office3Amount + office4Amount + office5Amount == 0) || (gui.currentMoneyGain > 0))
            savingScript.SaveDouble("MoneyGain", gui.currentMoneyGain);
        else
            Invoke("SaveCurrentMoneyGain", 1);

    }

    /// <summary>
    /// Restores everything SaveData wrote, credits the earnings of the time away using
    /// secondsDifference from LoadTime, refreshes the upgrade prices and texts, and finally sets
    /// STATS_LOADED. RecalculateBuildings, run after this by Start, overwrites the loaded stat
    /// values with ones derived from the levels.
    /// </summary>
    public void LoadData()
    {
        power = savingScript.LoadDouble("Power");
        money = savingScript.LoadDouble("Money");
        researchPoints = savingScript.LoadDouble("ResPoints");
        pwrCapacitance = savingScript.LoadDouble("PwrCapacitance");

        if (researchPoints < 0)
            researchPoints = 0;




        for (int i = 0; i < plants.Count; i++) //WATCH OUT GC
        {
            plants[i].LifeTimelvl = savingScript.LoadInt(plants[i].name + "_LifeTimeLvl");
            plants[i].productionlvl = savingScript.LoadInt(plants[i].name + "_ProductionLvl");

            plants[i].lifeTime = savingScript.LoadDouble(plants[i].name + "_LifeTime");
            plants[i].powerProduction = savingScript.LoadDouble(plants[i].name + "_PowerProduction");
            plants[i].heatProduction = savingScript.LoadDouble(plants[i].name + "_HeatProduction");

        }



        for (int i = 0; i < generators.Count; i++)
        {
            generators[i].LifeTimelvl = savingScript.LoadInt(generators[i].name + "_LifeTimeLvl");
            generators[i].productionlvl = savingScript.LoadInt(generators[i].name + "_ProductionLvl");

            generators[i].heatConversion = savingScript.LoadDouble(generators[i].name + "_PowerProduction");
            generators[i].heatCapacitance = savingScript.LoadDouble(generators[i].name + "_HeatProduction");
        }


        smallResearchCenter.productionlvl = savingScript.LoadInt("smallResearchCenter_ProductionLvl");
        smallResearchCenter.resPointsProduction = savingScript.LoadDouble("smallResearchCenter_ResPointsProduction");

        bigResearchCenter.productionlvl = savingScript.LoadInt("bigResearchCenter_ProductionLvl");
        bigResearchCenter.resPointsProduction = savingScript.LoadDouble("bigResearchCenter_ResPointsProduction");

        for (int i = 0; i < offices.Count; i++)
        {
            offices[i].productionlvl = savingScript.LoadInt(offices[i].name + "_ProductionLvl");
            offices[i].powerConversion = savingScript.LoadDouble(offices[i].name + "_PowerConversion");
        }

        coalMine.productionlvl = savingScript.LoadInt("coalMine_ProductionLvl");
        coalMine.resourcesProduction = savingScript.LoadDouble("coalMine_ResProduction");

        gasTank.productionlvl = savingScript.LoadInt("gasTank_ProductionLvl");
        gasTank.resourcesProduction = savingScript.LoadDouble("gasTank_ResProduction");

        battery.productionlvl = savingScript.LoadInt(battery.name + "_ProductionLvl");
        battery.Capacity = savingScript.LoadDouble(battery.name + "_Capacity");



        lastgameMoneyGain = savingScript.LoadDouble("MoneyGain");
        lastgamePowerGain = savingScript.LoadDouble("PowerGain");
        lastgameResearchGain = savingScript.LoadDouble("ResearchGain");
        moreProductionTimer = savingScript.LoadFloat("MoreProductionTimer");
        moneyCoef = savingScript.LoadFloat("MoneyCoef");
        teslaTimer = savingScript.LoadFloat("TeslaTimer");

        octopusBonus = savingScript.LoadFloat("OctopusBonus");
        bannerBonus = savingScript.LoadFloat("BannerBonus");

        // These two settings are read straight from PlayerPrefs with a default of 0, so a missing
        // key means off.
        if (PlayerPrefs.GetInt("AutoReplaceSwitcher") == 0)
            autoReplacing = false;
        else
            autoReplacing = true;

        if (PlayerPrefs.GetInt("MuteSound") == 0)
            soundMuted = false;
        else
            soundMuted = true;


        giftSystem.timer = savingScript.LoadFloat("GiftSeconds");
        octopus.octTimer = savingScript.LoadFloat("OctopusSeconds");

        octopusLvl = savingScript.LoadInt("OctopusLVL");

        // The offline seconds are taken off the octopus timer, truncated to whole seconds.
        octopus.octTimer = octopus.octTimer - (int)(secondsDifference);

        if (researchPoints < 0)
            researchPoints = 0;

        // OBIERANIE PRZYCHODU ZA WYJŚCIE
        if (secondsDifference > 0 ) //to czsami przychodzi ujemny więc on nie liczy potem przychodu
        {
            // Money and research count at most one day away, at one gain per 4 seconds. Example: a
            // gain of 8 after 3600 s adds 8 × 900 = 7200; after two days the credit is capped at 8
            // × 21600.
            if (secondsDifference <= 86400)
            {
                money = money + lastgameMoneyGain * (secondsDifference / 4);
                if (lastgameResearchGain > 0)
                {
                    researchPoints = researchPoints + lastgameResearchGain * (secondsDifference / 4); 
                }
            }
            else
            {
                money = money + lastgameMoneyGain * (86400 / 4);
                if (lastgameResearchGain > 0) {
                    researchPoints = researchPoints + lastgameResearchGain * (86400/ 4); 
                }
            }
                

            // Offline power is not capped by the one day limit but by capacity: if the offline
            // amount alone reaches pwrCapacitance, power is set to the cap; otherwise the amount
            // is added.
            if (lastgamePowerGain * secondsDifference / 4 >= pwrCapacitance)
            {
                power = pwrCapacitance;
            }
            else if (lastgamePowerGain * secondsDifference / 4 < pwrCapacitance)
            {
                power += lastgamePowerGain * secondsDifference / 4;
            }
        }
        // Stored power is held in tempPower, which the conversion loop copies into power.
        tempPower = power;
        // Research points are clamped at zero before use, again after the offline credit.
        if (researchPoints < 0)
            researchPoints = 0;



        UpdateUpgradePrices();
        upgradeGUI.UpgradeTexts();


        StatsManager.STATS_LOADED = true;

    }


    /// <summary>
    /// Load path after a prestige: only the two settings survive, so the buildings keep the base
    /// stats DeclareBuildings set in Awake. Prices and texts are refreshed and the ready flag is
    /// set.
    /// </summary>
    public void LoadResetData()
    {
        if (PlayerPrefs.GetInt("AutoReplaceSwitcher") == 0)
            autoReplacing = false;
        else
            autoReplacing = true;

        if (PlayerPrefs.GetInt("MuteSound") == 0)
            soundMuted = false;
        else
            soundMuted = true;

        UpdateUpgradePrices();
        upgradeGUI.UpgradeTexts();
        StatsManager.STATS_LOADED = true;

    }


    /// <summary>
    /// Puts every building back to level zero and base stats, scaled by the current prestige
    /// multiplier, then refreshes prices and both upgrade and build texts.
    /// </summary>
    public void ResetBuildingsLVLs()
    {
        DeclareBuildings();

        UpdateUpgradePrices();
        upgradeGUI.UpgradeTexts();
        buildGUI.UpdateAllTexts();

    }


    /// <summary>
    /// Computes the time away from the saved binary DateTime. Example: 1 day, 2 hours, 3 minutes
    /// and 4 seconds gives 86400 + 7200 + 180 + 4 = 93784. Leftover milliseconds are dropped, and a
    /// clock set back yields a negative value that LoadData ignores.
    /// </summary>
    public void LoadTime()
    {
        currentDate = System.DateTime.Now;
        if (PlayerPrefs.HasKey("DateString"))
        {

            // DateString holds the DateTime.ToBinary value as a decimal string; a non-numeric
            // string makes Convert throw.
            long temp = Convert.ToInt64(PlayerPrefs.GetString("DateString"));
            oldDate = DateTime.FromBinary(temp);

            var difference = currentDate.Subtract(oldDate);

            normalTimeDifference = difference;
            secondsDifference = (difference.Seconds + difference.Minutes * 60 + difference.Hours * 3600 + difference.Days * 86400);
        }
        else
            secondsDifference = 0;


    }


    /// <summary>
    /// Adds reactor output scaled by 1 plus all three bonuses. Example: 10 with moneyCoef 1,
    /// octopusBonus 0 and bannerBonus 1 gives 10 + 10 × 2 = 30. staticPower gets the same amount.
    /// </summary>
    public void AddPower(double reactorActualPower)
    {

        tempPower += reactorActualPower + reactorActualPower * (moneyCoef + octopusBonus + bannerBonus);
        staticPower += reactorActualPower + reactorActualPower * (moneyCoef + octopusBonus + bannerBonus);
    }



    /// <summary>
    /// Once per second, moves up to powerConvertion from tempPower into money, clamps what is left
    /// to capacity and copies it into power. Example: tempPower 50 with rate 20 adds 20 money and
    /// leaves 30; with rate 80 it adds all 50 and leaves 0.
    /// </summary>
    IEnumerator ConvertTempPowertoPower()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            if (powerConvertion < tempPower)
            {
                money += powerConvertion;
                staticMoney += powerConvertion;
                tempPower -= powerConvertion;
            }
            else
            {
                money += tempPower;
                staticMoney += tempPower;
                tempPower = 0;
            }

            // The cap is applied after conversion, so power produced above capacity can still be
            // sold within the same second.
            if (tempPower > pwrCapacitance)
                tempPower = pwrCapacitance;




            // power is only a mirror of tempPower, which is why LoadData copies power back into
            // tempPower after the offline credit.
            power = tempPower;
            gui.UpdateTexts("PowerText");
            gui.UpdateTexts("MoneyText");
        }
    }



    /// <summary>
    /// Research is added directly, with no bonuses applied, and the counter is refreshed at once.
    /// </summary>
    public void AddResearchPoints(double actualResearchPoints)
    {
        researchPoints += actualResearchPoints;
        gui.UpdateTexts("ResearchText");
    }


    public void UpdateUpgradePrices()
    {
        UpgradePrices();
    }

    /// <summary>
    /// Resets every building to its base definition: names used as save keys, zero levels, purchase
    /// prices and base stats. Production values are multiplied by the prestige multiplier, except
    /// for smallGenerator, the research centers, the resource producers and the battery. It ends by
    /// refreshing the upgrade prices for the new levels.
    /// </summary>
    void DeclareBuildings()
    {
        windTurbine.name = "WindTurbine";
        windTurbine.LifeTimelvl = 0;
        windTurbine.productionlvl = 0;
        windTurbine.lifeTime = 5;
        windTurbine.powerProduction = 0.5 * prestidgeMultiplier;
        windTurbine.price = 1;
        windTurbine.heatProduction = 0;

        solarPanel.name = "SolarPanel";
        solarPanel.LifeTimelvl = 0;
        solarPanel.productionlvl = 0;
        solarPanel.lifeTime = 30;
        solarPanel.powerProduction = 0;
        solarPanel.price = 200;
        solarPanel.heatProduction = 10 * prestidgeMultiplier;

        coalBurner.name = "CoalBurner";
        coalBurner.LifeTimelvl = 0;
        coalBurner.productionlvl = 0;
        coalBurner.lifeTime = 300;
        coalBurner.powerProduction = 0;
        coalBurner.price = 155000;
        coalBurner.heatProduction = 680 * prestidgeMultiplier;

        gasBurner.name = "GasBurner";
        gasBurner.LifeTimelvl = 0;
        gasBurner.productionlvl = 0;
        gasBurner.lifeTime = 300;
        gasBurner.powerProduction = 0;
        gasBurner.price = 15000000;
        gasBurner.heatProduction = 50000 * prestidgeMultiplier;

        nuclearReactor.name = "NuclearReactor";
        nuclearReactor.LifeTimelvl = 0;
        nuclearReactor.productionlvl = 0;
        nuclearReactor.lifeTime = 600;
        nuclearReactor.powerProduction = 0;
        nuclearReactor.price = 600000000;
        nuclearReactor.heatProduction = 1.2E6 * prestidgeMultiplier;
        ///////////////////////////////////////
        thermoNuclear.name = "ThermoNuclear";
        thermoNuclear.LifeTimelvl = 0;
        thermoNuclear.productionlvl = 0;
        thermoNuclear.lifeTime = 600;
        thermoNuclear.powerProduction = 0;
        thermoNuclear.price = 25000000000;
        thermoNuclear.heatProduction = 5E7 * prestidgeMultiplier;
        //////////////////////////////////////
        fusionReactor.name = "FusionReactor";
        fusionReactor.LifeTimelvl = 0;
        fusionReactor.productionlvl = 0;
        fusionReactor.lifeTime = 600;
        fusionReactor.powerProduction = 0;
        fusionReactor.price = 855000000000;
        fusionReactor.heatProduction = 2.5E9 * prestidgeMultiplier;

        tokamak.name = "Tokamak";
        tokamak.LifeTimelvl = 0;
        tokamak.productionlvl = 0;
        tokamak.lifeTime = 600;
        tokamak.powerProduction = 0;
        tokamak.price = 75000000000000;
        tokamak.heatProduction = 1.5E11 * prestidgeMultiplier;
        //////////////////////////////////////
        stellarator.name = "Stellarator";
        stellarator.LifeTimelvl = 0;
        stellarator.productionlvl = 0;
        stellarator.lifeTime = 700;
        stellarator.powerProduction = 0;
        stellarator.price = 4.55E15;
        stellarator.heatProduction = 1E13 * prestidgeMultiplier;


        ufoReactor.name = "UFOReactor";
        ufoReactor.LifeTimelvl = 0;
        ufoReactor.productionlvl = 0;
        ufoReactor.lifeTime = 800;
        ufoReactor.powerProduction = 0;
        ufoReactor.price = 2.95E17;
        ufoReactor.heatProduction = 5E14 * prestidgeMultiplier;

        arcReactor.name = "ArcReactor";
        arcReactor.LifeTimelvl = 0;
        arcReactor.productionlvl = 0;
        arcReactor.lifeTime = 800;
        arcReactor.powerProduction = 0;
        arcReactor.price = 2.996E19;
        arcReactor.heatProduction = 5E16 * prestidgeMultiplier;

        smallGenerator.name = "SmallGenerator";
        smallGenerator.LifeTimelvl = 0;
        smallGenerator.productionlvl = 0;
        smallGenerator.price = 1000;
        smallGenerator.heatConversion = 10;
        smallGenerator.heatCapacitance = 100;

        mediumGenerator.name = "MediumGenerator";
        mediumGenerator.LifeTimelvl = 0;
        mediumGenerator.productionlvl = 0;
        mediumGenerator.price = 100000;
        mediumGenerator.heatConversion = 1000 * prestidgeMultiplier;
        mediumGenerator.heatCapacitance = 10000 * prestidgeMultiplier;

        bigGenerator.name = "BigGenerator";
        bigGenerator.LifeTimelvl = 0;
        bigGenerator.productionlvl = 0;
        bigGenerator.price = 100000000;
        bigGenerator.heatConversion = 100000 * prestidgeMultiplier;
        bigGenerator.heatCapacitance = 1000000 * prestidgeMultiplier;

        theBiggestGenerator.name = "TheBiggestGenerator";
        theBiggestGenerator.LifeTimelvl = 0;
        theBiggestGenerator.productionlvl = 0;
        theBiggestGenerator.price = 100000000000;
        theBiggestGenerator.heatConversion = 10000000 * prestidgeMultiplier;
        theBiggestGenerator.heatCapacitance = 100000000 * prestidgeMultiplier;

        smallResearchCenter.name = "SmallResearchCenter";
        smallResearchCenter.productionlvl = 0;
        smallResearchCenter.price = 1000;
        smallResearchCenter.resPointsProduction = 1;

        bigResearchCenter.name = "BigResearchCenter";
        bigResearchCenter.productionlvl = 0;
        bigResearchCenter.price = 10000000;
        bigResearchCenter.resPointsProduction = 100;

        office1.name = "Office1";
        office1.productionlvl = 0;
        office1.price = 50;
        office1.powerConversion = 5 * prestidgeMultiplier;

        office2.name = "Office2";
        office2.productionlvl = 0;
        office2.price = 150000;
        office2.powerConversion = 100 * prestidgeMultiplier;

        office3.name = "Office3";
        office3.productionlvl = 0;
        office3.price = 550000000;
        office3.powerConversion = 2500 * prestidgeMultiplier;

        office4.name = "Office4";
        office4.productionlvl = 0;
        office4.price = 15000000000;
        office4.powerConversion = 150000 * prestidgeMultiplier;

        office5.name = "Office5";
        office5.productionlvl = 0;
        office5.price = 10000000000000;
        office5.powerConversion = 2400000 * prestidgeMultiplier;

        office6.name = "Office6";
        office6.productionlvl = 0;
        office6.price = 50000000000000000;
        office6.powerConversion = 100000000 * prestidgeMultiplier;

        office7.name = "Office7";
        office7.productionlvl = 0;
        office7.price = 5.5E19;
        office7.powerConversion = 5E11 * prestidgeMultiplier;

        coalMine.name = "CoalMine";
        coalMine.productionlvl = 0;
        coalMine.price = 155000;
        coalMine.resourcesProduction = 3;

        gasTank.name = "GasTank";
        gasTank.productionlvl = 0;
        gasTank.price = 50000000;
        gasTank.resourcesProduction = 3;
        /////////////////////////////////
        battery.name = "Battery";
        battery.productionlvl = 0;
        battery.price = 50;
        battery.Capacity = 100;





        UpgradePrices();
    }


    /// <summary>
    /// Each upgrade price is base × factor^level. Example: office1 at production level 2 costs 1000
    /// × 4² = 16000; windTurbine at lifetime level 1 costs 15 × 12 = 180. Mathf.Pow works in float,
    /// so high levels lose precision or overflow to infinity.
    /// </summary>
    void UpgradePrices()
    {
        windTurbine.upgradeProductionPrice = 250 * Mathf.Pow(2.8f, windTurbine.productionlvl);
        windTurbine.upgradeLifeTimePrice = 15 * Mathf.Pow(12, windTurbine.LifeTimelvl);

        solarPanel.upgradeProductionPrice = 1000 * Mathf.Pow(3.165f, solarPanel.productionlvl);
        solarPanel.upgradeLifeTimePrice = 10000 * Mathf.Pow(3.165f, solarPanel.LifeTimelvl);

        coalBurner.upgradeProductionPrice = 125000 * Mathf.Pow(10, coalBurner.productionlvl);
        coalBurner.upgradeLifeTimePrice = 5000000 * Mathf.Pow(8, coalBurner.LifeTimelvl);

        gasBurner.upgradeProductionPrice = 40000000 * Mathf.Pow(2, gasBurner.productionlvl);
        gasBurner.upgradeLifeTimePrice = 250000000 * Mathf.Pow(8, gasBurner.LifeTimelvl);

        nuclearReactor.upgradeProductionPrice = 5000000000 * Mathf.Pow(2, nuclearReactor.productionlvl);
        nuclearReactor.upgradeLifeTimePrice = 5E10 * Mathf.Pow(8, nuclearReactor.LifeTimelvl);

        thermoNuclear.upgradeProductionPrice = 1E11 * Mathf.Pow(2.2f, thermoNuclear.productionlvl);
        thermoNuclear.upgradeLifeTimePrice = 5E11 * Mathf.Pow(8, thermoNuclear.LifeTimelvl);

        // This second pair for thermoNuclear overwrites the one above, so it is the factor 2 that
        // takes effect.
        thermoNuclear.upgradeProductionPrice = 1E11 * Mathf.Pow(2, thermoNuclear.productionlvl);
        thermoNuclear.upgradeLifeTimePrice = 5E11 * Mathf.Pow(8, thermoNuclear.LifeTimelvl);

        fusionReactor.upgradeProductionPrice = 1E14 * Mathf.Pow(2, fusionReactor.productionlvl);
        fusionReactor.upgradeLifeTimePrice = 5E14 * Mathf.Pow(8, fusionReactor.LifeTimelvl);

        tokamak.upgradeProductionPrice = 1E17 * Mathf.Pow(2, tokamak.productionlvl);
        tokamak.upgradeLifeTimePrice = 5E17 * Mathf.Pow(8, tokamak.LifeTimelvl);

        stellarator.upgradeProductionPrice = 1E20 * Mathf.Pow(1.78f, stellarator.productionlvl);
        stellarator.upgradeLifeTimePrice = 5E20 * Mathf.Pow(8, stellarator.LifeTimelvl);

        ufoReactor.upgradeProductionPrice = 5E22 * Mathf.Pow(1.78f, ufoReactor.productionlvl);
        ufoReactor.upgradeLifeTimePrice = 2.5E23 * Mathf.Pow(8, ufoReactor.LifeTimelvl);

        arcReactor.upgradeProductionPrice = 2E25 * Mathf.Pow(1.78f, arcReactor.productionlvl);
        arcReactor.upgradeLifeTimePrice = 1E26 * Mathf.Pow(8, arcReactor.LifeTimelvl);

        smallGenerator.upgradeProductionPrice = 400 * Mathf.Pow(1.5f, smallGenerator.productionlvl);
        smallGenerator.upgradeLifeTimePrice = 1000 * Mathf.Pow(3.7f, smallGenerator.LifeTimelvl);

        mediumGenerator.upgradeProductionPrice = 400 * Mathf.Pow(1.5f, mediumGenerator.productionlvl);
        mediumGenerator.upgradeLifeTimePrice = 1000 * Mathf.Pow(3.7f, mediumGenerator.LifeTimelvl);

        bigGenerator.upgradeProductionPrice = 400 * Mathf.Pow(1.5f, bigGenerator.productionlvl);
        bigGenerator.upgradeLifeTimePrice = 1000 * Mathf.Pow(3.7f, bigGenerator.LifeTimelvl);

        theBiggestGenerator.upgradeProductionPrice = 400 * Mathf.Pow(1.5f, theBiggestGenerator.productionlvl);
        theBiggestGenerator.upgradeLifeTimePrice = 1000 * Mathf.Pow(3.7f, theBiggestGenerator.LifeTimelvl);

        smallResearchCenter.upgradeProductionPrice = 25000 * Mathf.Pow(1.5f, smallResearchCenter.productionlvl);

        bigResearchCenter.upgradeProductionPrice = 25000 * Mathf.Pow(1.5f, bigResearchCenter.productionlvl);

        // Every office tier uses the same base and factor, so the prices differ only by each
        // office's own level.
        office1.upgradeProductionPrice = 1000 * Mathf.Pow(4, office1.productionlvl);

        office2.upgradeProductionPrice = 1000 * Mathf.Pow(4, office2.productionlvl);

        office3.upgradeProductionPrice = 1000 * Mathf.Pow(4, office3.productionlvl);

        office4.upgradeProductionPrice = 1000 * Mathf.Pow(4, office4.productionlvl);

        office5.upgradeProductionPrice = 1000 * Mathf.Pow(4, office5.productionlvl);

        office6.upgradeProductionPrice = 1000 * Mathf.Pow(4, office6.productionlvl);

        office7.upgradeProductionPrice = 1000 * Mathf.Pow(4, office7.productionlvl);

        coalMine.upgradeProductionPrice = 400 * Mathf.Pow(1.5f, coalMine.productionlvl);

        gasTank.upgradeProductionPrice = 400 * Mathf.Pow(1.5f, gasTank.productionlvl);
        
        battery.upgradeProductionPrice = 300 * Mathf.Pow(2, battery.productionlvl);
     
    }


 

    /// <summary>
    /// Resyncs the later-added buildings when office6 is at level zero or behind office1, or when
    /// the generator lifetime levels differ. office6 copies office1's level, for example level 2
    /// gives 1E8 × 2.25 × multiplier. The ufo and arc reactors return to base, theBiggestGenerator
    /// takes smallGenerator's levels, and the prices are refreshed.
    /// </summary>
    void CalculateNewBuildings() // if you will ever expand office 6 check if upgrades bought
    {
        if (office6.productionlvl == 0 || office6.productionlvl != office1.productionlvl || smallGenerator.LifeTimelvl != theBiggestGenerator.LifeTimelvl)
        {
            office6.name = "Office6";
            office6.productionlvl = office1.productionlvl;
            office6.price = 50000000000000000;
            office6.powerConversion = 100000000*Mathf.Pow(1.5f,office6.productionlvl) * prestidgeMultiplier;

            ufoReactor.name = "UFOReactor";
            ufoReactor.LifeTimelvl = 0;
            ufoReactor.productionlvl = 0;
            ufoReactor.lifeTime = 800;
            ufoReactor.powerProduction = 0;
            ufoReactor.price = 2.95E17;
            ufoReactor.heatProduction = 5E14 * prestidgeMultiplier;

            arcReactor.name = "ArcReactor";
            arcReactor.LifeTimelvl = 0;
            arcReactor.productionlvl = 0;
            arcReactor.lifeTime = 800;
            arcReactor.powerProduction = 0;
            arcReactor.price = 2.996E19;
            arcReactor.heatProduction = 5E16 * prestidgeMultiplier;

            theBiggestGenerator.name = "TheBiggestGenerator";
            theBiggestGenerator.LifeTimelvl = smallGenerator.LifeTimelvl;
            theBiggestGenerator.productionlvl = smallGenerator.productionlvl;
            theBiggestGenerator.price = 100000000000;
            theBiggestGenerator.heatConversion = 10000000 * Mathf.Pow(1.25f, theBiggestGenerator.productionlvl) * prestidgeMultiplier;
            theBiggestGenerator.heatCapacitance = 100000000 * Mathf.Pow(2, theBiggestGenerator.LifeTimelvl) * prestidgeMultiplier;
            UpgradePrices();
        }


        
    }

    /// <summary>
    /// Rebuilds every derived stat from the saved levels: lifetime = base × 2^LifeTimelvl, output =
    /// base × 1.5^productionlvl × prestige multiplier. Example: windTurbine at production level 2
    /// gives 0.5 × 2.25 = 1.125 before the multiplier. Prices are refreshed at the end.
    /// </summary>
    public void RecalculateBuildings()
    {

        windTurbine.name = "WindTurbine";
        windTurbine.lifeTime = 5 * Mathf.Pow(2, windTurbine.LifeTimelvl);
        windTurbine.powerProduction =  0.5 * Mathf.Pow(1.5f, windTurbine.productionlvl) * prestidgeMultiplier;

        solarPanel.name = "SolarPanel";
        solarPanel.lifeTime = 30 * Mathf.Pow(2, solarPanel.LifeTimelvl);
        solarPanel.heatProduction = 10 * Mathf.Pow(1.5f, solarPanel.productionlvl) * prestidgeMultiplier;

        coalBurner.name = "CoalBurner";
        coalBurner.lifeTime = 300 * Mathf.Pow(2, coalBurner.LifeTimelvl);
        coalBurner.heatProduction = 680 * Mathf.Pow(1.5f, coalBurner.productionlvl) * prestidgeMultiplier;

        gasBurner.name = "GasBurner";
        gasBurner.lifeTime = 300 * Mathf.Pow(2, gasBurner.LifeTimelvl);
        gasBurner.heatProduction = 50000 * Mathf.Pow(1.5f, gasBurner.productionlvl) * prestidgeMultiplier;

        nuclearReactor.name = "NuclearReactor";
        nuclearReactor.lifeTime = 600 * Mathf.Pow(2, nuclearReactor.LifeTimelvl);
        nuclearReactor.heatProduction = 1.2E6 * Mathf.Pow(1.5f, nuclearReactor.productionlvl) * prestidgeMultiplier;


        thermoNuclear.name = "ThermoNuclear";
        thermoNuclear.lifeTime = 600 * Mathf.Pow(2, thermoNuclear.LifeTimelvl);
        thermoNuclear.heatProduction = 5E7  * Mathf.Pow(1.5f, thermoNuclear.productionlvl) * prestidgeMultiplier;

        fusionReactor.name = "FusionReactor";
        fusionReactor.lifeTime = 600 * Mathf.Pow(2, fusionReactor.LifeTimelvl);
        fusionReactor.heatProduction = 2.5E9 * Mathf.Pow(1.5f, fusionReactor.productionlvl) * prestidgeMultiplier;

        tokamak.name = "Tokamak";
        tokamak.lifeTime = 600 * Mathf.Pow(2, tokamak.LifeTimelvl);
        tokamak.heatProduction = 1.5E11 * Mathf.Pow(1.5f, tokamak.productionlvl) * prestidgeMultiplier;

        stellarator.name = "Stellarator";
        stellarator.lifeTime = 700 * Mathf.Pow(2, stellarator.LifeTimelvl);
        stellarator.heatProduction = 1E13 * Mathf.Pow(1.5f, stellarator.productionlvl) * prestidgeMultiplier;

        ufoReactor.name = "UFOReactor";
        ufoReactor.lifeTime = 800 * Mathf.Pow(2, ufoReactor.LifeTimelvl);
        ufoReactor.heatProduction = 5E14 * Mathf.Pow(1.5f, ufoReactor.productionlvl) * prestidgeMultiplier;

        arcReactor.name = "ArcReactor";
        arcReactor.lifeTime = 800 * Mathf.Pow(2, arcReactor.LifeTimelvl);
        arcReactor.heatProduction = 5E16 * Mathf.Pow(1.5f, arcReactor.productionlvl) * prestidgeMultiplier;

        // All four generators scale with smallGenerator's levels: 1.25^productionlvl for
        // conversion and 2^LifeTimelvl for capacity, so only smallGenerator's levels affect
        // generator stats here.
        smallGenerator.name = "SmallGenerator";
        smallGenerator.heatConversion = 10 * Mathf.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
        smallGenerator.heatCapacitance = 100 * Mathf.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;

        mediumGenerator.name = "MediumGenerator";
        mediumGenerator.heatConversion = 1000 * Mathf.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
        mediumGenerator.heatCapacitance = 10000 * Mathf.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;

        bigGenerator.name = "BigGenerator";
        bigGenerator.heatConversion = 100000 * Mathf.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
        bigGenerator.heatCapacitance = 1000000 * Mathf.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;

        theBiggestGenerator.name = "TheBiggestGenerator";
        theBiggestGenerator.heatConversion = 10000000 * Mathf.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
        theBiggestGenerator.heatCapacitance = 100000000 * Mathf.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;

        // Every office tier scales with office1's production level, so each tier keeps a fixed
        // ratio to office1.
        office1.name = "Office1";
        office1.powerConversion = 5 * Mathf.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;

        office2.name = "Office2";
        office2.powerConversion = 100 * Mathf.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;

        office3.name = "Office3";
        office3.powerConversion = 2500 * Mathf.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;

        office4.name = "Office4";
        office4.powerConversion = 150000 * Mathf.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;

        office5.name = "Office5";
        office5.powerConversion = 2400000 * Mathf.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;

        office6.name = "Office6";
        office6.powerConversion = 100000000 * Mathf.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;

        office7.name = "Office7";
        office7.powerConversion = 5E11 * Mathf.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;

        // Both research centers follow smallResearchCenter's level at 1.25 per level, without the
        // prestige multiplier.
        smallResearchCenter.name = "SmallResearchCenter";
        smallResearchCenter.resPointsProduction = 1 * Mathf.Pow(1.25f, smallResearchCenter.productionlvl);

        bigResearchCenter.name = "BigResearchCenter";
        bigResearchCenter.resPointsProduction = 100 * Mathf.Pow(1.25f, smallResearchCenter.productionlvl);

        battery.name = "Battery";
        // Battery capacity grows 1.5× per level, for example level 2 gives 225, which Update then
        // multiplies by batteryAmount.
        battery.Capacity = 100 * Mathf.Pow(1.5f, battery.productionlvl);

        UpgradePrices();
    }
}
