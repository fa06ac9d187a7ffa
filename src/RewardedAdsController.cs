/*
 * Offers two rewarded-ad bonuses on timers kept in StatsManager. The Tesla bonus coroutine counts
 * teslaTimer down one second at a time, waits until an incentivized ad is available, then sets
 * teslaActive. Update then shows the Tesla panel with a computed reward once no other panel is
 * open and research tech 1 is unlocked. The more-production coroutine, which runs only with tech
 * 7, counts moreProductionTimer down the same way and reveals an icon that opens the offer panel.
 * Both Yes buttons hand off to ADS_Manager, while the No buttons hide the panel and restart the
 * wait.
 */
using Heyzap;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardedAdsController : MonoBehaviour
{

    ADS_Manager adsManager;
    StatsManager statsManager;
    ResearchGUI researchGUI;
    SavingScript savingScript;
    GUI gui;

    public GameObject teslaPanel;
    public GameObject moreProductionIcon;
    public GameObject moreProductionPanel;
    public GameObject moneyCoefIcon;

    public bool teslaActive;
    public TextMeshProUGUI teslaPanelText;
    public double teslaReward;

    public Animator moreProdPanelAnim;
    public Animator teslaPanelAnim;

    /// <summary>
    /// Latches the Tesla reward so it is computed once per offer. Update clears it when the panel
    /// shows, and TeslaPanelNo sets it back to true.
    /// </summary>
    public bool rewardBool = true;

    void Awake()
    {
        adsManager = GetComponent<ADS_Manager>();
        statsManager = GetComponent<StatsManager>();
        researchGUI = GetComponent<ResearchGUI>();
        savingScript = GetComponent<SavingScript>();
        gui = GetComponent<GUI>();

        moreProdPanelAnim = moreProductionPanel.GetComponent<Animator>();
        teslaPanelAnim = teslaPanel.GetComponent<Animator>();
    }

    void Start()
    {
        // Kept hidden until MoreProductionCoroutine finishes its countdown and an ad is ready.
        moreProductionIcon.SetActive(false);

        // A timer still running from the last game goes on; else a new one is drawn.
        if (statsManager.teslaTimer <= 0)
            statsManager.teslaTimer = Random.Range(60f, 90f);

        StartCoroutine(MoreProductionCoroutine());
        StartCoroutine(TeslaBonusCoroutine());
    }

    void Update()
    {
        // Once the production timer runs out, the money multiplier is zeroed, and the icon below
        // is tied to that multiplier being non-zero.
        if(statsManager.moreProductionTimer <= 0)
        {
            statsManager.moneyCoef = 0;
        }

        if(statsManager.moneyCoef == 0)
        {
            moneyCoefIcon.SetActive(false);
        }
        else
        {
            moneyCoefIcon.SetActive(true);
        }

        // teslaActive is cleared inside both branches, so the panel is shown once per activation.
        // If another panel is open, the offer waits until it closes.
        if (teslaActive && !gui.somePanelOpen && researchGUI.unlockedTech[1] == 1)
        {
            // With tech 3 unlocked and a positive money gain, the reward is five minutes of
            // income: a gain of 4 per second gives 4 × 300 = 1200. Otherwise it falls back to a
            // flat 500.
            if (researchGUI.unlockedTech[3] == 1 && gui.currentMoneyGain * 600 > 0)
            {
                if (rewardBool)
                {
                    teslaReward = gui.currentMoneyGain * 300;
                }
                
                rewardBool = false;

                teslaPanelText.text = string.Format(StatsManager.languageManager.GetTextValue("STRING_ACTION_TESLA_TEXT").ToUpper(), gui.IntegerSystem(teslaReward, true)).ToUpper();
                teslaPanelAnim.SetTrigger("Show");
                adsManager.HideBottomBanner();
                teslaActive = false;
            }
            else
            {
                if (rewardBool)
                {
                    teslaReward = 500;
                }

                rewardBool = false;

                teslaPanelText.text = string.Format(StatsManager.languageManager.GetTextValue("STRING_ACTION_TESLA_TEXT").ToUpper(), gui.IntegerSystem(teslaReward, true)).ToUpper();
                teslaPanelAnim.SetTrigger("Show");
                adsManager.HideBottomBanner();
                teslaActive = false;
            }

        }

    }

    public void TeslaPanelYes()
    {
        adsManager.ShowTeslaAd();
    }

    /// <summary>
    /// Declining schedules the next offer 240–300 seconds out, which is longer than the 60–90
    /// seconds drawn at Start. It saves that timer, unlatches the reward and starts a fresh
    /// countdown coroutine.
    /// </summary>
    public void TeslaPanelNo()
    {

        teslaActive = false;

        statsManager.teslaTimer = Random.Range(240f, 300f);

        savingScript.SaveAllData();

        rewardBool = true;

        StartCoroutine(TeslaBonusCoroutine());
       
        teslaPanelAnim.SetTrigger("Hide");
        adsManager.ShowBottomBanner();
    }

    void ShowMoreProductionIcon()
    {
        moreProductionIcon.SetActive(true);
    }

    public void MoreProductionIcon()
    {
        moreProductionIcon.SetActive(false);
        moreProdPanelAnim.SetTrigger("Show");
        adsManager.HideBottomBanner();
        // 4 × 60 × 60 = 14400 seconds. The coroutine restarted by MoreProductionPanelNo counts
        // this down before the icon can appear again.
        statsManager.moreProductionTimer = 4 * 60 * 60;
        StopCoroutine(MoreProductionCoroutine());
    }

    public void MoreProductionPanelYes()
    {
        adsManager.ShowMoreProductionAd();
    }

    public void MoreProductionPanelNo()
    {
        moreProdPanelAnim.SetTrigger("Hide");
        adsManager.ShowBottomBanner();
        StartCoroutine(MoreProductionCoroutine());
    }


    /// <summary>
    /// Does nothing at all unless research tech 7 is unlocked, and in that case it is not restarted
    /// by itself.
    /// </summary>
    public IEnumerator MoreProductionCoroutine()
    {
        if (researchGUI.unlockedTech[7] == 1)
        {
            while (statsManager.moreProductionTimer > 0)
            {
                yield return new WaitForSeconds(1.0f);
                statsManager.moreProductionTimer -= 1;
            }

            // Polls every 10 seconds until an incentivized ad can be shown, so the icon never
            // offers an ad that is not loaded.
            while (!HZIncentivizedAd.IsAvailable())
            {
                yield return new WaitForSeconds(10.0f);
            }

            // Rechecked because MoreProductionIcon can reset the timer to 14400 while this
            // coroutine is waiting for an ad.
            if (statsManager.moreProductionTimer <= 0)
            {
                moreProductionIcon.SetActive(true);
            }
        
        }
    }

    public IEnumerator TeslaBonusCoroutine()
    {
        while (statsManager.teslaTimer > 0)
        {
            yield return new WaitForSeconds(1.0f);
            statsManager.teslaTimer -= 1;
        }
        // Adds a two-second pause after the countdown ends and before ad polling begins.
        yield return new WaitForSeconds(2.0f);

        while (!HZIncentivizedAd.IsAvailable())
        {
            yield return new WaitForSeconds(10.0f);
        }

        if (statsManager.teslaTimer <= 0)
        {
            teslaActive = true;
        }
    }

}
