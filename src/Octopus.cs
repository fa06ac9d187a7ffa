/*
 * Runs a repeating upgrade offer that raises octopusLvl and sets octopusOfficeBonus to five per
 * level, shown as a percent. The player either pays 1000·4^level money or takes the upgrade
 * through AdButtonReward. Each upgrade starts a 900-second cooldown held in octTimer. The Counter
 * coroutine ticks it down once a second, shows it as minutes and seconds, and re-enables the offer
 * buttons at zero. Start rebuilds the cooldown state from octTimer's current value, and every
 * upgrade saves through SavingScript.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Octopus : MonoBehaviour
{
    public bool haveNewOffer;

    public GameObject newOfferPanel;
    public GameObject actualOfferPanel;
    public GameObject newOfferButton;

    SavingScript savingScript;
    ResearchGUI researchGUI;
    MyIAPManager myIAPManager;
    StatsManager statsManager;
    ADS_Manager adsManager;

    GUI gui;

    public TextMeshProUGUI currentLVL;
    public TextMeshProUGUI currentBonus;
    public TextMeshProUGUI upgradePriceTxt;
    public TextMeshProUGUI timerTxt;

    public Button yesButton;
    public Button adButton;

    double upgradePrice;
    public float octTimer;

    Animator offerPanelAnim;

    void Awake()
    {
        savingScript = GetComponent<SavingScript>();
        researchGUI = GetComponent<ResearchGUI>();
        myIAPManager = GetComponent<MyIAPManager>();
        statsManager = GetComponent<StatsManager>();
        adsManager = GetComponent<ADS_Manager>();
        gui = GetComponent<GUI>();

        offerPanelAnim = actualOfferPanel.GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        newOfferPanel.SetActive(true);
        statsManager.octopusOfficeBonus = statsManager.octopusLvl * 5;

        // A negative timer means the offer is ready. Zero or more keeps the buttons off and starts
        // Counter, so a timer of exactly 0 becomes ready after one tick.
        if (octTimer < 0)
        {
            haveNewOffer = true;
            octTimer = 0;
            timerTxt.gameObject.SetActive(false);

            yesButton.interactable = true;
            adButton.interactable = true;
        }
        else
        {
            timerTxt.gameObject.SetActive(true);
            yesButton.interactable = false;
            adButton.interactable = false;
        }

        if (!haveNewOffer)
        {
            StartCoroutine(Counter());
        }

        if (researchGUI.unlockedTech[2] == 1)
        {
            newOfferButton.SetActive(true);
        }
        else
        {
            newOfferButton.SetActive(false);
        }

        // This clamp runs after Counter starts but before its first one-second wait ends, so it
        // applies from the first tick.
        if (octTimer > 900)
        {
            octTimer = 900;
        }
    }

    public void ShowOffer()
    {
        // Level 0 costs 1000 and level 3 costs 64000; Mathf.Pow works in float before the result
        // widens to double.
        upgradePrice = (1000 * Mathf.Pow(4, statsManager.octopusLvl));
        offerPanelAnim.SetTrigger("Show");

        currentLVL.text = (StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_CURRENTLVL").ToUpper() + ": " + statsManager.octopusLvl.ToString());
        currentBonus.text = (StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_BONUS").ToUpper() + ": +" + statsManager.octopusOfficeBonus.ToString() + "%");
        upgradePriceTxt.text = (gui.IntegerSystem(upgradePrice, true) + "$");
    }

    public void YesButton()
    {
        // Without enough money nothing happens and no message is shown.
        if (statsManager.money >= upgradePrice)
        {
            statsManager.money -= upgradePrice;

            statsManager.octopusLvl++;
            statsManager.octopusOfficeBonus = statsManager.octopusLvl * 5;

            haveNewOffer = false;
            octTimer = 900;
            timerTxt.gameObject.SetActive(true);

            yesButton.interactable = false;
            adButton.interactable = false;

            StartCoroutine(Counter());

            // Recomputed for the new level so the open panel shows the next upgrade's cost.
            upgradePrice = (1000 * Mathf.Pow(4, statsManager.octopusLvl));
            currentLVL.text = (StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_CURRENTLVL").ToUpper() + ": " + statsManager.octopusLvl.ToString());
            currentBonus.text = (StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_BONUS").ToUpper() + ": +" + statsManager.octopusOfficeBonus.ToString() + "%");
            upgradePriceTxt.text = (gui.IntegerSystem(upgradePrice, true) + "$");

            savingScript.SaveAllData();
        }
    }

    public void AdButton()
    {
        adsManager.ShowOctopusAd();
    }

    /// <summary>
    /// Same upgrade as YesButton without charging money, including the cooldown and the save.
    /// </summary>
    public void AdButtonReward()
    {
        statsManager.octopusLvl++;
        statsManager.octopusOfficeBonus = statsManager.octopusLvl * 5;

        haveNewOffer = false;
        octTimer = 900;
        timerTxt.gameObject.SetActive(true);

        yesButton.interactable = false;
        adButton.interactable = false;

        StartCoroutine(Counter());

        upgradePrice = (1000 * Mathf.Pow(4, statsManager.octopusLvl));
        currentLVL.text = (StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_CURRENTLVL").ToUpper() + ": " + statsManager.octopusLvl.ToString());
        currentBonus.text = (StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_BONUS").ToUpper() + ": +" + statsManager.octopusOfficeBonus.ToString() + "%");
        upgradePriceTxt.text = (gui.IntegerSystem(upgradePrice, true) + "$");

        savingScript.SaveAllData();
    }

    public void NoButton()
    {
        // Only hides the panel; the offer and its cooldown are untouched.
        offerPanelAnim.SetTrigger("Hide");
    }

    IEnumerator Counter()
    {
        while (!haveNewOffer)
        {
            yield return new WaitForSeconds(1);
            octTimer--;

            // Example: 125 seconds shows "02 : 05".
            float minutes = Mathf.Floor(octTimer / 60);
            float seconds = octTimer % 60;

            timerTxt.text = (minutes.ToString("00") + " : " + seconds.ToString("00"));

            // At zero the loop condition fails, so the coroutine ends after this pass.
            if (octTimer <= 0)
            {
                haveNewOffer = true;
                timerTxt.gameObject.SetActive(false);
                yesButton.interactable = true;
                adButton.interactable = true;
            }
        }
    }
}
