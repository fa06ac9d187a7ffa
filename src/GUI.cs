/*
 * Drives the HUD from the main camera object: Awake caches sibling components and each panel's
 * Animator, and Start builds the text lookup, reads the lines of TextFile, fills the power, money
 * and research readouts, starts the per-second gain coroutine and opens either the
 * offline-earnings panel or, when prestidgeMultiplier is 0, the help panel. Each panel toggle
 * flips a public flag and fires its Animator's Show or Hide trigger, mostly also hiding or
 * restoring the HUD and bottom banner; other scripts read these flags. IntegerSystem formats every
 * number shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUI : MonoBehaviour {

    /// <summary>
    /// True while any of the twelve panel or mode flags is set; the offline-earnings panel is
    /// tracked in StatsManager.chronoPanelOpen and is not part of this check.
    /// </summary>
    public bool somePanelOpen { get { return buildPanelOpen || buildMode || deleteMode || upgradePanelOpen || researchPanelOpen || helpPanelOpen || morePanelOpen || statsPanelOpen || giftPanelOpen || ratePanelOpen || prestidgePanelOpen || teslaPanelOpen; } }

    public GameObject buildingsList_Panel;
    public GameObject buildModeButton;
    public GameObject ResearchButton;
    public GameObject UpgradeButton;
    public GameObject DeleteButton;
    public GameObject helpButton;
    public GameObject moreButton;
    public GameObject exitDeleteModeButton;
    public GameObject exitBuildModeButton;
    public GameObject statsButton;
    public GameObject upgradePanel;
    public GameObject researchPanel;
    public GameObject buildConfirmPanel;
    public GameObject helpPanel;
    public GameObject chronoPanel;
    public GameObject morePanel;
    public GameObject morePanel_p1;
    public GameObject morePanel_p2;   
    public GameObject statsPanel;
    public GameObject restorePurchasesButton;
    public GameObject showButtonsButton;
    public GameObject buttons;
    public GameObject sellButton;
    public GameObject giftPanel;
    public GameObject tutorialCanvas;
    public GameObject soundIcon;
    public GameObject destroyWarningPanel;
    public GameObject hudCanvas;
    public GameObject rateUsPanel;
    public GameObject prestigePanel;

    private BuildingSystem buildingSystem;
    private StatsManager statsManager;
    private UpgradeGUI upgradeGui;
    private ADS_Manager adsManager;
    private ResearchGUI researchGui;
    private SavingScript savingScript;
    private Sound sound;

    public bool buildPanelOpen = false;
    public bool buildMode = false;
    public bool deleteMode = false;
    public bool upgradePanelOpen = false;
    public bool researchPanelOpen = false;
    public bool helpPanelOpen = false;
    public bool morePanelOpen = false;
    public bool statsPanelOpen = false;
    public bool giftPanelOpen = false;
    public bool ratePanelOpen = false;
    public bool prestidgePanelOpen = false;
    public bool teslaPanelOpen = false;

    /// <summary>
    /// Scratch value written by IntegerSystem; being public, it still holds the scaled number from
    /// the latest call.
    /// </summary>
    public double tempDouble;

    /// <summary>
    /// Previous samples for UpdateGainTexts; they start at 0, so the first gain shown equals the
    /// whole current amount.
    /// </summary>
    public double lastMoney;
    public double lastPower;
    public double lastResearch;
    /// <summary>
    /// Latest one-second deltas; AddMoney and AddRes scale these to size their bonuses.
    /// </summary>
    public double currentMoneyGain;
    public double currentPowerGain;
    public double currentResearchGain;

    string textToDisplay;

    public TextMeshProUGUI powerGainTxt;
    public TextMeshProUGUI researchGainTxt;
    public TextMeshProUGUI moneyGainTxt;
    public TextMeshProUGUI messageText;
    public TextMeshProUGUI moreProductionTimerText;
    public TextMeshProUGUI chronoTimeText;
    public TextMeshProUGUI chronoMoneyText;
    public TextMeshProUGUI chronoResText;
    public TextMeshProUGUI chronoSpecialText;
    public TextMeshProUGUI tutorialText;
    public TextAsset TextFile;

    private List<string> startTextList;

    StatsPanel statsPanelScript;
    Image showButtonsImage;

    public Sprite showSprite;
    public Sprite hideSprite;

    /// <summary>
    /// Visible page of the More panel; only 0 and 1 are used.
    /// </summary>
    int morePanelPage = 0;

    /// <summary>
    /// Assigned in Awake from each panel's own Animator, so any Inspector value is replaced.
    /// </summary>
    public Animator statsPanelAnim;
    public Animator morePanelAnim;
    public Animator helpPanelAnim;
    public Animator researchPanelAnim;
    public Animator upgradePanelAnim;
    public Animator buildPanelAnim;
    public Animator hudCanvasAnim;
    public Animator destroyPanelAnim;
    public Animator rateUsPanelAnim;
    public Animator prestigePanelAnim;

    public TextMeshProUGUI moreButtonPrestidgeText;

    /// <summary>
    /// Mirrors whether the buttons container is shown; ShowAndHideButtons flips it after each
    /// toggle.
    /// </summary>
    public bool buttonsActive = true;

    public const string appstoreLink = "https://play.google.com/store/apps/details?id=com.example.reactor";

    void Awake()
    {
        // Start and every toggle use these cached references, so they rely on Awake having run
        // first, which Unity guarantees before Start.
        buildingSystem = GetComponent<BuildingSystem>();
        statsManager = GetComponent<StatsManager>();
        upgradeGui = GetComponent<UpgradeGUI>();
        researchGui = GetComponent<ResearchGUI>();
        adsManager = GetComponent<ADS_Manager>();
        savingScript = GetComponent<SavingScript>();
        sound = GetComponent<Sound>();
        statsPanelScript = GetComponent<StatsPanel>();
        showButtonsImage = showButtonsButton.GetComponent<Image>();

        statsPanelAnim = statsPanel.GetComponent<Animator>();
        morePanelAnim = morePanel.GetComponent<Animator>();
        helpPanelAnim = helpPanel.GetComponent<Animator>();
        researchPanelAnim = researchPanel.GetComponent<Animator>();
        upgradePanelAnim = upgradePanel.GetComponent<Animator>();
        buildPanelAnim = buildingsList_Panel.GetComponent<Animator>();
        hudCanvasAnim = hudCanvas.GetComponent<Animator>();
        destroyPanelAnim = destroyWarningPanel.GetComponent<Animator>();
        rateUsPanelAnim = rateUsPanel.GetComponent<Animator>();
        prestigePanelAnim = prestigePanel.GetComponent<Animator>();
    }

    void Start()
    {
        exitDeleteModeButton.SetActive(false);
        tutorialCanvas.SetActive(false);

        // The dictionary exists only from here on, so UpdateTexts or ChangeTextColor called before
        // Start would hit a null reference.
        uiTexts = new Dictionary<string, TextMeshProUGUI>();

        startTextList = new List<string>();
        // The lines must be loaded before UpdateChronoPanelTexts, at the end of Start, picks one
        // at random.
        readTextFileLines();
        AddTextsToDictionary();
        UpdateTexts("PowerText");
        UpdateTexts("MoneyText");
        UpdateTexts("ResearchText");

        StartCoroutine(UpdateGainTexts());

        messageText.gameObject.SetActive(false);

        showButtonsImage.sprite = showSprite;

        // A positive secondsDifference opens the offline-earnings panel; otherwise, with
        // prestidgeMultiplier at 0, the help panel opens and the HUD is hidden.
        if (statsManager.secondsDifference > 0)
        {
            statsManager.chronoPanelOpen = true;
            statsManager.chronoPanelAnim.SetTrigger("Open");
        }
        else
        {
            statsManager.chronoPanelOpen = false;

            if (statsManager.prestidgeMultiplier == 0)
            {
                helpPanelAnim.SetTrigger("Show");
                helpPanelOpen = true;
                HideButtons();
            }  
        }

        // The icon is visible while sound is on, matching MuteSound.
        if (statsManager.soundMuted == true)
        {
            soundIcon.SetActive(false);
        }
        else
        {
            soundIcon.SetActive(true);
        }

        UpdateChronoPanelTexts();
        RestorePurchasesButtonActive();
    }

    public void UpdateChronoPanelTexts()
    {
        // Offline gains use a quarter of the last recorded per-second rate, with elapsed time
        // capped at 86400 s. Example: money gain 100/s over 3600 s gives 100 × 3600 / 4 = 90000,
        // shown as 90.00k; 200000 s away is counted as 86400 s.
        if(statsManager.secondsDifference <= 86400)
        {
            if (statsManager.lastgameResearchGain >= 0)
            {
                chronoResText.text = IntegerSystem(statsManager.lastgameResearchGain * statsManager.secondsDifference / 4, true);
            }
            else
            {
                chronoResText.text = "FCK! ERROR...";
            }

            chronoMoneyText.text = IntegerSystem(statsManager.lastgameMoneyGain * statsManager.secondsDifference / 4, true);
        }

        else
        {
            if (statsManager.lastgameResearchGain >= 0)
            {
                chronoResText.text = IntegerSystem(statsManager.lastgameResearchGain * 86400 / 4, true);
            }
            else
            {
                chronoResText.text = "FCK! ERROR...";
            }

            chronoMoneyText.text = IntegerSystem(statsManager.lastgameMoneyGain * 86400 / 4, true);
        }

        // Elapsed time is printed from the Days, Hours, Minutes and Seconds parts of
        // normalTimeDifference, so unlike the earnings it is not capped at one day.
        chronoTimeText.text = StatsManager.languageManager.GetTextValue("STRING_CHRONO_YOU_WERE_OFFLINE").ToUpper() + " " + statsManager.normalTimeDifference.Days.ToString() + "d " + statsManager.normalTimeDifference.Hours.ToString() + "h " + statsManager.normalTimeDifference.Minutes.ToString() + "m " + statsManager.normalTimeDifference.Seconds.ToString() + "s";

        int randomStartText = UnityEngine.Random.Range(0, startTextList.Count - 1);

        if (startTextList[randomStartText] != null)
        {
            chronoSpecialText.text = "... " + startTextList[randomStartText];
        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Debug, string.Format("lchronoTextList out of range (counter = {0})", randomStartText));
        }
        
    }

    /// <summary>
    /// Keyboard shortcuts: R opens the rate panel, E erases every PlayerPrefs key.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
            RateUsPanelShow();

        if (Input.GetKeyDown(KeyCode.E))
            PlayerPrefs.DeleteAll();

        // Rebuilt every frame from moreProductionTimer in seconds; only hours, minutes and seconds
        // are printed, so 5400 s reads 1h 30m 0s.
        TimeSpan t = TimeSpan.FromSeconds(statsManager.moreProductionTimer);

        moreProductionTimerText.text = t.Hours.ToString() + "h " + t.Minutes.ToString() + "m " + t.Seconds.ToString() + "s";
    }

    /// <summary>
    /// Once a second each readout shows how much its total grew since the previous sample; money
    /// and power are sampled from staticMoney and staticPower, research from researchPoints. The
    /// wait uses scaled time.
    /// </summary>
    IEnumerator UpdateGainTexts()
    {
        while (true)
        {
            double currentMoney = statsManager.staticMoney;
            currentMoneyGain = currentMoney - lastMoney;
            moneyGainTxt.text = "+" + IntegerSystem(currentMoneyGain, true) + "/s";
            lastMoney = statsManager.staticMoney;

            double currentPower = statsManager.staticPower;
            currentPowerGain = currentPower - lastPower;
            powerGainTxt.text = "+" + IntegerSystem(currentPowerGain, true) + "/s";
            lastPower = statsManager.staticPower;

            double currentResearchPoints = statsManager.researchPoints;
            currentResearchGain = currentResearchPoints - lastResearch;
            researchGainTxt.text = "+" + IntegerSystem(currentResearchGain, true) + "/s";
            lastResearch = statsManager.researchPoints;

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Adds a fixed 1e27 plus the last per-second money gain times 1e11, that is, that many seconds
    /// of income at the measured rate.
    /// </summary>
    public void AddMoney()
    {
        statsManager.money += 1E+27;
        statsManager.money += currentMoneyGain * 100000000000;
    }

    /// <summary>
    /// Adds 1e19 research points plus 1000 times the last per-second research gain.
    /// </summary>
    public void AddRes()
    {
        statsManager.researchPoints += 10000000000000000000;
        statsManager.researchPoints += currentResearchGain * 1000;
    }

    /// <summary>
    /// The readouts are not refreshed here; the change shows at the next UpdateTexts call for each.
    /// </summary>
    public void ResetMoneyAndRes()
    {
        statsManager.money = 0;
        statsManager.researchPoints = 0;
    }

    /// <summary>
    /// The toggle icon shows hideSprite while the buttons are hidden and showSprite while they are
    /// shown.
    /// </summary>
    public void ShowAndHideButtons()
    {
        if (buttonsActive == true)
        {
            buttons.SetActive(false);
            showButtonsImage.sprite = hideSprite;
        }
        else
        {
            showButtonsImage.sprite = showSprite;
            buttons.SetActive(true);
        }

        buttonsActive = !buttonsActive;
    }

    /// <summary>
    /// Three states follow from the two flags: with neither set it opens the building list and
    /// hides the HUD; with only the panel open it closes it and restores the HUD and banner; in
    /// build mode it leaves the mode and leaves buildPanelOpen as it is. No method in this class
    /// sets buildMode to true.
    /// </summary>
    public void BuildMode()
    {
        if (!buildPanelOpen && !buildMode)
        {
            adsManager.HideBottomBanner();
            buildPanelAnim.SetTrigger("Show");
            buildPanelOpen = true;
            hudCanvasAnim.SetTrigger("HideBMode");

            tutorialText.text = StatsManager.languageManager.GetTextValue("STRING_TUTORIAL_BUILD").ToUpper();
            tutorialCanvas.SetActive(true);
        }

        else if (buildPanelOpen && !buildMode)
        {
            buildPanelAnim.SetTrigger("Hide");
            buildMode = false;
            buildPanelOpen = false;

            adsManager.ShowBottomBanner();
            hudCanvasAnim.SetTrigger("ShowBMode");
            tutorialCanvas.SetActive(false);
        }

        else if (buildMode)
        {
            buildMode = false;

            adsManager.ShowBottomBanner();
            hudCanvasAnim.SetTrigger("ShowBMode");
            tutorialCanvas.SetActive(false);
        }
    }

    /// <summary>
    /// Calls BuildingSystem.DeleteFramesIfExitBuildMode before clearing buildMode, then restores
    /// the HUD and bottom banner through ShowButtons.
    /// </summary>
    public void CancelBuild()
    {
            buildingSystem.DeleteFramesIfExitBuildMode();
            buildMode = false;
            tutorialCanvas.SetActive(false);
            ShowButtons();
    }

    /// <summary>
    /// Entering hides the banner and HUD and shows the delete hint; leaving reverses that and also
    /// writes all data through SavingScript.SaveAllData.
    /// </summary>
    public void DeleteMode()
    {
        if (!deleteMode)
        {
            deleteMode = !deleteMode;

            adsManager.HideBottomBanner();
            hudCanvasAnim.SetTrigger("HideDMode");

            tutorialText.text = StatsManager.languageManager.GetTextValue("STRING_TUTORIAL_DELETE").ToUpper();
            tutorialCanvas.SetActive(true);
        }

        else
        {
            deleteMode = !deleteMode;

            adsManager.ShowBottomBanner();
            savingScript.SaveAllData(); //moze nie potrzebne, ale lepiej duzo zapisywac
            hudCanvasAnim.SetTrigger("ShowDMode");

            tutorialCanvas.SetActive(false);
        }
    }

    /// <summary>
    /// Upgrade, research, help and stats panels share one pattern: opening hides the HUD and
    /// banner, fires Show, sets the flag and refreshes the panel's content; closing clears the
    /// flag, fires Hide and restores the HUD.
    /// </summary>
    public void UpgradePanel()
    {
        if (!upgradePanelOpen)
        {
            HideButtons();
            upgradePanelAnim.SetTrigger("Show");
            upgradePanelOpen = true;
            upgradeGui.UpgradeTexts();
        }
        else
        {
            upgradePanelOpen = false;
            upgradePanelAnim.SetTrigger("Hide");
            ShowButtons();
        } 
    }

    public void ResearchPanel()
    {
        if (!researchPanelOpen)
        {
            HideButtons();
            researchPanelAnim.SetTrigger("Show");
            researchPanelOpen = true;

            researchGui.UpdateIAPText();
        }
        else
        {
            researchPanelOpen = false;
            researchPanelAnim.SetTrigger("Hide");
            ShowButtons();
        }
    }

    public void HelpPanel()
    {
        if (!helpPanelOpen)
        {
            HideButtons();
            helpPanelAnim.SetTrigger("Show");
            helpPanelOpen = true;
        }
        else
        {
            helpPanelOpen = false;
            helpPanelAnim.SetTrigger("Hide");
            ShowButtons();
        }
    }

    public void MorePanel()
    {
        if (!morePanelOpen)
        {
            // Shows 4 raised to the saved prestidge count plus one, with 0 as the default count: 0
            // gives X4, 2 gives X64.
            moreButtonPrestidgeText.text = string.Format("X{0} BONUS!", (int)Mathf.Pow(4f, PlayerPrefs.GetInt("prestidge", 0) + 1));
            HideButtons();
            morePanelAnim.SetTrigger("Show");
            morePanelOpen = true;

            // Each opening starts on the first page.
            morePanelPage = 0;
            MorePanelSwitch();
        }
        else
        {
            morePanelOpen = false;
            morePanelAnim.SetTrigger("Hide");
            ShowButtons();
        }
    }

    /// <summary>
    /// With two pages both arrows wrap: right from page 1 goes to 0 and left from page 0 goes to 1,
    /// so either arrow toggles the page.
    /// </summary>
    public void MorePanelRightArrow()
    {
        if (morePanelPage < 1)
        {
            morePanelPage = morePanelPage + 1;

        }
        else
        {
            morePanelPage = morePanelPage - 1;
        }

        MorePanelSwitch();

    }

    public void MorePanelLeftArrow()
    {
        if (morePanelPage > 0)
        {
            morePanelPage = morePanelPage - 1;

        }
        else
        {
            morePanelPage = morePanelPage + 1;
        }

        MorePanelSwitch();
    }

    /// <summary>
    /// A page index other than 0 or 1 changes nothing and leaves both page objects as they are.
    /// </summary>
    void MorePanelSwitch()
    {
        switch (morePanelPage)
        {
            case 0:                 
                morePanel_p1.SetActive(true);
                morePanel_p2.SetActive(false);
                break;

            case 1:                 
                morePanel_p1.SetActive(false);
                morePanel_p2.SetActive(true);
                break;

        }

    }

    public void StatsPanel()
    {
        if (!statsPanelOpen)
        {
            HideButtons();
            statsPanelAnim.SetTrigger("Show");
            statsPanelScript.UpdateBuildingsAmount();
            statsPanelOpen = true;
        }
        else
        {
            statsPanelOpen = false;
            statsPanelAnim.SetTrigger("Hide");
            ShowButtons();
        }
    }

    /// <summary>
    /// Unlike the other panels, the rate and prestige panels do not hide the HUD or banner on show,
    /// yet their Hide methods call ShowBottomBanner.
    /// </summary>
    public void RateUsPanelShow()
    {
        rateUsPanelAnim.SetTrigger("Show");
        ratePanelOpen = true;
    }

    public void RateUsPanelHide()
    {
        ratePanelOpen = false;
        rateUsPanelAnim.SetTrigger("Hide");
        adsManager.ShowBottomBanner();
    }

    public void PrestigePanelShow()
    {
        prestigePanelAnim.SetTrigger("Show");
        prestidgePanelOpen = true;
    }

    /// <summary>
    /// Stores prestidge_load = 1 before loading scene 0; PlayerPrefs persists across the scene
    /// load, so the reloaded scene can read it.
    /// </summary>
    public void Prestige()
    {
        PlayerPrefs.SetInt("prestidge_load", 1);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void PrestigePanelHide()
    {
        prestidgePanelOpen = false;
        prestigePanelAnim.SetTrigger("Hide");
        adsManager.ShowBottomBanner();
    }

    /// <summary>
    /// HideButtons and ShowButtons always pair the HUD animation with hiding or showing the bottom
    /// banner.
    /// </summary>
    void HideButtons()
    {
        adsManager.HideBottomBanner();
        hudCanvasAnim.SetTrigger("Hide");
    }

    public void ShowButtons()
    {
        adsManager.ShowBottomBanner();
        hudCanvasAnim.SetTrigger("Show");
    }

    /// <summary>
    /// Converts all stored tempPower into money one to one, e.g. 500 power adds 500 money, then
    /// zeroes it and refreshes both readouts.
    /// </summary>
    public void SellPower()
    {
        sound.SellSound();
        statsManager.money += statsManager.tempPower;
        statsManager.tempPower = 0;

        UpdateTexts("PowerText");
        UpdateTexts("MoneyText");
    }

    /// <summary>
    /// Flips StatsManager.soundMuted and shows the icon only while sound is on.
    /// </summary>
    public void MuteSound()
    {
        statsManager.soundMuted = !statsManager.soundMuted;

        if (statsManager.soundMuted == true)
        {
            soundIcon.SetActive(false);
        }
        else
        {
            soundIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Clears StatsManager.destroyWarning and hides the warning panel.
    /// </summary>
    public void DestroyWarningPanel()
    {
        statsManager.destroyWarning = false;
        destroyPanelAnim.SetTrigger("Hide");
    }

    public void MailAZ()
    {
        Application.OpenURL("mailto:contact@studio.example");
    }

    public void TwitterAZ()
    {
        Application.OpenURL("http://twitter.com/example_dev");
    }

    public void TwitterLORVIVIO()
    {
        Application.OpenURL("https://twitter.com/example_studio");
    }

    public void Rate()
    {
        Application.OpenURL(appstoreLink);
    }

    ///////////////////////////// UPDATING TEXTS

    public TextMeshProUGUI powerText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI researchText;

    /// <summary>
    /// Maps the three readout names to their text objects; the keys must match the cases in
    /// UpdateTexts.
    /// </summary>
    Dictionary<string, TextMeshProUGUI> uiTexts;

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this must run only once, as Start does.
    /// </summary>
    private void AddTextsToDictionary()
    {
        uiTexts.Add("PowerText", powerText);
        uiTexts.Add("MoneyText", moneyText);
        uiTexts.Add("ResearchText", researchText);
    }

    /// <summary>
    /// Unknown names fall through the switch and change nothing; the power readout shows stored
    /// power over capacity, e.g. 1.50k/10.00k.
    /// </summary>
    public void UpdateTexts(string textName)
    {
        switch (textName)
        {
            case "PowerText":
                uiTexts[textName].text = IntegerSystem(statsManager.power, true) + "/" + IntegerSystem(statsManager.pwrCapacitance, true);
                break;
            case "MoneyText":
                uiTexts[textName].text = IntegerSystem(statsManager.money, true);
                break;
            case "ResearchText":
                uiTexts[textName].text = IntegerSystem(statsManager.researchPoints, true);
                break;
        }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for any name other than the three keys.
    /// </summary>
    public void ChangeTextColor(string textName, Color color)
    {
        uiTexts[textName].color = color;
    }

    /// <summary>
    /// Divides number into the range below 1000 and picks a suffix: k, M, B, T, then AA to AS
    /// stepping by a factor of 1000 each, and from 1e72 up TOO MUCH with value 0. Numbers up to
    /// 999, negatives included, get no suffix. The result is also left in tempDouble and
    /// textToDisplay. Example: 1234567 falls in the M range, 1234567 / 1000000 = 1.234567, printed
    /// as 1.23M.
    /// </summary>
    public string IntegerSystem(double number, bool round)
    {
        tempDouble = number;
        textToDisplay = string.Empty;

        if (number > 999 && number < 1000000)
        {
            tempDouble = number / 1000;
            textToDisplay = "k";
        }
        else if (number > 999999 && number < 1000000000)
        {
            tempDouble = number / 1000000;
            textToDisplay = "M";
        }
        else if (number > 999999999 && number < 1000000000000)
        {
            tempDouble = number / 1000000000;
            textToDisplay = "B";
        }
        else if (number > 999999999999 && number < 1000000000000000)
        {
            tempDouble = number / 1000000000000;
            textToDisplay = "T";
        }
        else if (number > 999999999999999 && number < 1000000000000000000)
        {
            tempDouble = number / 1000000000000000;
            textToDisplay = "AA";
        }
        else if (number >= 1000000000000000000 && number < 1E+21)
        {
            tempDouble = number / 1000000000000000000;
            textToDisplay = "AB";
        }
        else if (number >= 1E+21 && number < 1E+24)
        {
            tempDouble = number / 1E+21;
            textToDisplay = "AC";
        }
        else if (number >= 1E+24 && number < 1E+27)
        {
            tempDouble = number / 1E+24;
            textToDisplay = "AD";
        }
        else if (number >= 1E+27 && number < 1E+30)
        {
            tempDouble = number / 1E+27;
            textToDisplay = "AE";
        }
        else if (number >= 1E+30 && number < 1E+33)
        {
            tempDouble = number / 1E+30;
            textToDisplay = "AF";
        }
        else if (number >= 1E+33 && number < 1E+36)
        {
            tempDouble = number / 1E+33;
            textToDisplay = "AG";
        }
        else if (number >= 1E+36 && number < 1E+39)
        {
            tempDouble = number / 1E+36;
            textToDisplay = "AH";
        }
        else if (number >= 1E+39 && number < 1E+42)
        {
            tempDouble = number / 1E+39;
            textToDisplay = "AI";
        }
        else if (number >= 1E+42 && number < 1E+45)
        {
            tempDouble = number / 1E+42;
            textToDisplay = "AJ";
        }
        else if (number >= 1E+45 && number < 1E+48)
        {
            tempDouble = number / 1E+45;
            textToDisplay = "AK";
        }
        else if (number >= 1E+48 && number < 1E+51)
        {
            tempDouble = number / 1E+48;
            textToDisplay = "AL";
        }
        else if (number >= 1E+51 && number < 1E+54)
        {
            tempDouble = number / 1E+51;
            textToDisplay = "AM";
        }
        else if (number >= 1E+54 && number < 1E+57)
        {
            tempDouble = number / 1E+54;
            textToDisplay = "AN";
        }
        else if (number >= 1E+57 && number < 1E+60)
        {
            tempDouble = number / 1E+57;
            textToDisplay = "AO";
        }
        else if (number >= 1E+60 && number < 1E+63)
        {
            tempDouble = number / 1E+60;
            textToDisplay = "AP";
        }
        else if (number >= 1E+63 && number < 1E+66)
        {
            tempDouble = number / 1E+63;
            textToDisplay = "AQ";
        }
        else if (number >= 1E+66 && number < 1E+69)
        {
            tempDouble = number / 1E+66;
            textToDisplay = "AR";
        }
        else if (number >= 1E+69 && number < 1E+72)
        {
            tempDouble = number / 1E+69;
            textToDisplay = "AS";
        }
        else if (number >= 1E+72)
        {
            tempDouble = 0;
            textToDisplay = "TOO MUCH";
        }

        // round prints two fixed decimals in the current culture, so 999 gives 999.00; without it
        // the default double format keeps every digit, e.g. 1.234567M.
        if (round)
        {
            return tempDouble.ToString("f2") + textToDisplay;
        }
        else
        {
            return tempDouble.ToString() + textToDisplay;
        }

    }

    /// <summary>
    /// A coroutine, so callers must start it with StartCoroutine. A second message shown within
    /// three seconds replaces the text, and the earlier coroutine still hides the label when its
    /// own three seconds end.
    /// </summary>
    public IEnumerator ShowMessage(string text)
    {
        sound.MailSound();
        messageText.gameObject.SetActive(true);
        messageText.text = text;
        yield return new WaitForSeconds(3);
        messageText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Splits on \n only and keeps empty entries, so blank lines and a trailing empty line become
    /// entries, and CRLF line ends leave a \r on each line.
    /// </summary>
    void readTextFileLines()
    {
        var lines = TextFile.text.Split(new[] { "\n" }, System.StringSplitOptions.None);
        foreach (var line in lines)
        {
            startTextList.Add(line);
        }
    }

    void RestorePurchasesButtonActive()
    {
        restorePurchasesButton.SetActive(false); //always hide it, untill we have storelistener
    }

    public void HeyzapAdsTestPanel()
    {
        Heyzap.HeyzapAds.ShowMediationTestSuite();
    }
}
