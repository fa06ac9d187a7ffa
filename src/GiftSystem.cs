/*
 * Runs a free-gift countdown in which timer holds the seconds left. Start reduces timer by
 * StatsManager.secondsDifference, and a one-second coroutine then counts it down until the gift is
 * available. Update keeps the countdown and tap texts in step with availability and records the
 * highest money gain seen, which sizes the prize. Tapping pays the prize and resets timer to 120
 * seconds; closing the panel afterwards restarts the countdown and saves through SavingScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GiftSystem : MonoBehaviour
{

    public GameObject giftPanel;
    public GameObject giftImage;
    public GameObject tapTxt;
    public GameObject freeGiftTxt;
    public GameObject partSysGO;
    public GameObject prizePanel;
    public TextMeshProUGUI titleTxt;
    public TextMeshProUGUI counter1Txt;
    public TextMeshProUGUI counter2Txt;
    public TextMeshProUGUI prizeTxt;
    public Button giftButton;

    StatsManager statsManager;
    Animator giftAnimator;
    Animator giftPanelAnim;
    SavingScript savingScript;
    ParticleSystem particleSys;
    Sound sound;
    GUI gui;

    public float timer;
    bool giftAvailable;
    bool giftTapped;
    bool counter1Active;
    public double maxGain;

    void Awake()
    {
        statsManager = GetComponent<StatsManager>();
        giftAnimator = giftImage.GetComponent<Animator>();
        giftPanelAnim = giftPanel.GetComponent<Animator>();
        particleSys = partSysGO.GetComponent<ParticleSystem>();
        savingScript = GetComponent<SavingScript>();
        sound = GetComponent<Sound>();
        gui = GetComponent<GUI>();
    }

    void Start()
    {
        counter1Txt.gameObject.SetActive(false);
        prizePanel.SetActive(false);
        // Only a negative result makes the gift ready at once; a result of exactly 0 still starts
        // Counter, which makes the gift ready one second later.
        timer -= (int)statsManager.secondsDifference;
        if (timer < 0f)
        {
            giftAvailable = true;
            giftButton.interactable = true;
            timer = 0f;
        }
        if (!giftAvailable)
        {
            StartCoroutine(Counter());
        }
        freeGiftTxt.SetActive(false);
        counter1Txt.gameObject.SetActive(true);
        counter1Active = true;
    }

    void Update()
    {
        if (giftAvailable)
        {
            counter1Txt.gameObject.SetActive(false);
            counter2Txt.gameObject.SetActive(false);
            freeGiftTxt.SetActive(true);
            if (!giftTapped)
            {
                tapTxt.SetActive(true);
            }
        }
        else
        {
            if (counter1Active)
            {
                counter1Txt.gameObject.SetActive(true);
                counter2Txt.gameObject.SetActive(true);
            }
            tapTxt.SetActive(false);
        }
        if(giftImage.activeInHierarchy)
        {
            giftAnimator.SetBool("GAvailable", giftAvailable);
        }
        
        // Whole-second timers are shown as minutes and seconds; for example, 125 shows as 02 : 05.
        float minutes = Mathf.Floor(timer / 60);
        float seconds = timer % 60;

        counter1Txt.text = minutes.ToString("00") + " : " + seconds.ToString("00");
        counter2Txt.text = minutes.ToString("00") + " : " + seconds.ToString("00");

        // maxGain only ever rises while this object lives, and it sets the size of the next prize.
        if(gui.currentMoneyGain > maxGain)
        {
            maxGain = gui.currentMoneyGain;
        }
    }

    IEnumerator Counter()
    {
        while (!giftAvailable)
        {
            yield return new WaitForSeconds(1f);
            timer--;
            if (timer <= 0f)
            {
                giftAvailable = true;
                giftButton.interactable = true;
            }
        }
    }   

    public void ClickOkButton()
    {
    }

    public void OpenPanel()
    {
        giftPanelAnim.SetTrigger("Show");
    }

    public void TapOnGift()
    {
        if (giftAvailable)
        {
            giftButton.interactable = false;
            giftTapped = true;
            giftAnimator.SetTrigger("Tap");
            particleSys.Play();
            // Invoke finds the method by its name, so renaming PrizePanelSetActive stops the
            // delayed panel from appearing.
            Invoke("PrizePanelSetActive", 0.5f);
            timer = 120f;
            tapTxt.SetActive(false);
            sound.SellSound();
            // Integer Random.Range excludes its upper bound, so small earners get 150–299 and
            // others get maxGain times 20–99. For example, maxGain 50 gives a prize of 1000–4950.
            if (maxGain <= 20)
            {
                double prize = Random.Range(150, 300);
                prizeTxt.text = "+" + gui.IntegerSystem(prize, true);
                statsManager.money += prize;
            } else
            {
                double prize = maxGain * Random.Range(20, 100);
                prizeTxt.text = "+ " + gui.IntegerSystem(prize,true);
                statsManager.money += prize;
            }
        }
    }

    void PrizePanelSetActive()
    {
        prizePanel.SetActive(true);
    }

    public void ClosePanel()
    {
        freeGiftTxt.SetActive(false);
        prizePanel.SetActive(false);
        giftPanelAnim.SetTrigger("Hide");
        if (particleSys.isPlaying)
        {
            particleSys.Stop();
        }
        // Counter does not run while the gift is available, so timer stays at exactly 120 from the
        // tap until this point; that value marks a tap whose cooldown has not yet started.
        if (timer == 120f && giftTapped)
        {
            giftButton.interactable = false;
            giftAvailable = false;
            StartCoroutine(Counter());
            savingScript.SaveAllData();
            giftTapped = false;
        }
    }
}
