/*
 * Shows the dragon's offer panels from the banner state in GameData. Each frame, Update shows
 * newOfferPanel while an offer exists and then refreshes haveNewOffer from bannerShow, so the
 * panels follow the previous frame's value. With no offer, tapping the object named "Dragon" shows
 * noNewOfferPanel for three seconds. The public button methods drive the offer panel's animator,
 * and the purchase button starts the banner-removal purchase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Dragon : MonoBehaviour
{
    private bool touchMoved = false;
    [HideInInspector]
    public bool haveNewOffer = true;
    private bool noOfferPanelOpen = false;
    public GameObject newOfferPanel;
    public GameObject noNewOfferPanel;

    public GameObject actualOfferPanel;
    Animator offerPanelAnim;

    SavingScript savingScript;
    MyIAPManager myIAPManager;
    StatsManager statsManager;
    
    void Awake()
    {
        savingScript = GetComponent<SavingScript>();
        myIAPManager = GetComponent<MyIAPManager>();
        statsManager = GetComponent<StatsManager>();

        TouchEvents.OnTouch += OnTouch;
        offerPanelAnim = actualOfferPanel.GetComponent<Animator>();
    }
    private void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }

    private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        if (touch.phase == TouchPhase.Ended &&  !touchMoved)
        {
            // noOfferPanelOpen keeps the three-second coroutine from starting again while the
            // panel is already shown.
            if (!haveNewOffer && !noOfferPanelOpen)
            {
                // Taps on UI elements are ignored so that they do not reach the dragon.
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    if (hit && hit.gameObject.name == "Dragon")
                    {
                        StartCoroutine(ShowNoOfferPanel());
                    }
                }
            }
        }
        touchMoved = false;
    }


    // Start is called before the first frame update
    void Start()
    {
        noNewOfferPanel.SetActive(false);
        newOfferPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (haveNewOffer)
        {
            noNewOfferPanel.SetActive(false);
            newOfferPanel.SetActive(true);
        }
        else
        {
            newOfferPanel.SetActive(false);
        }

        if (GameData.data.bannerShow) // All Time Checks if Add is shown
            haveNewOffer = true;
        else
            haveNewOffer = false;
    }

    IEnumerator ShowNoOfferPanel()
    {
        noOfferPanelOpen = true;
        noNewOfferPanel.SetActive(true);
        // The panel stays for three seconds; the flag is cleared only afterwards, which allows the
        // next tap.
        yield return new WaitForSeconds(3);
        noNewOfferPanel.SetActive(false);
        noOfferPanelOpen = false;
    }

    public void ShowOffer()
    {
        offerPanelAnim.SetTrigger("Show");
        
    }

    public void IAPButton()
    {
        offerPanelAnim.SetTrigger("Hide");
        // The panel is hidden before the purchase starts.
        myIAPManager.Buy_RemoveBanner();
        
    }

    public void NoButton()
    {
        offerPanelAnim.SetTrigger("Hide");
        
    }
}
