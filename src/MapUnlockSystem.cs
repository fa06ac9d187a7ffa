/*
 * Tracks which of nine map areas are unlocked and runs the panels that sell them. Awake creates
 * nine locked flags and the price table, and Start copies the saved flags from GameData and shows
 * or hides each area. UnlockArea or UnlockSpecialArea records the chosen area in currentAreaNumber
 * for the buy method that follows. A money purchase sets the flag, closes the panel, refreshes the
 * map and saves, while IAP purchases are handed to MyIAPManager.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MapUnlockSystem : MonoBehaviour 
{
    /// <summary>
    /// One flag per area index 0–8: 1 means unlocked, anything else means locked.
    /// </summary>
    public List<int> unlockedAreas;
    List<double> unlockPrices;

    public List<GameObject> areas;
    public List<GameObject> unlockButtons;
    public GameObject unlockPanel;
    public GameObject unlockSpecialPanel;
    public TextMeshProUGUI unlockPriceText;

    GUI gui;
    StatsManager statsManager;
    MyIAPManager myIAPmanager;

    public TextMeshProUGUI mapIAPPriceText;



    private int currentAreaNumber = -1; //Номер текущей выбранной области

    public Animator specialMPanelAnim;
    public Animator mapPanelAnim;


    void Awake()
    {
        gui = GetComponent<GUI>();
        statsManager = GetComponent<StatsManager>();
        myIAPmanager = GetComponent<MyIAPManager>();
        specialMPanelAnim = unlockSpecialPanel.GetComponent<Animator>();
        mapPanelAnim = unlockPanel.GetComponent<Animator>();

        unlockedAreas = new List<int>();
        // Filled to nine entries before Start runs, so Load and CheckUnlockedAreas can index every
        // area.
        for (int i = 0; i < 9; i++)
        {
            unlockedAreas.Add(0);
        }

        DefineUnlockPrices();
    }

  
    void Start()
    {
        Load();
    }

    public void Save()
    {
        for (int r = 0; r < 9; r++)
        {
            GameData.data.unlockedAreas[r] = unlockedAreas[r];
        }

        GameData.data.NewSave();
    }

    void Load()
    {
        for (int r = 0; r < 9; r++)
        {
            unlockedAreas[r] = GameData.data.unlockedAreas[r];
        }

        CheckUnlockedAreas();
    }

    public void UnlockArea(int areaNumber)
    {
        currentAreaNumber = areaNumber;

        mapPanelAnim.SetTrigger("Show");

        // Area 0 shows the cheaper store price, and every other area shows the same higher one.
        if (areaNumber == 0)
        {
            mapIAPPriceText.text = "$0,99";
        }
        else
        {
            mapIAPPriceText.text = "$1,99";
        }

        // The in-game price comes from unlockPrices at the same index, so areaNumber must be 0–8.
        unlockPriceText.text = gui.IntegerSystem(unlockPrices[currentAreaNumber],true);
    }

    public void UnlockAreaByIAP()//номер карты
    {
        myIAPmanager.Buy_MapPurchase(currentAreaNumber);
    }

    public void UnlockSpecialArea()
    {
        // The special area is index 8, so its in-game price is the last entry, 5e60.
        currentAreaNumber = 8;
        specialMPanelAnim.SetTrigger("Show");
    }

    public void UnlockSpecialAreaIAP()
    {
        myIAPmanager.Buy_SpecialMap();
        // The buy call takes no index, so the selection is cleared right after it.
        currentAreaNumber = -1;
    }


    public void UnlockAreaByMoney()
    {
        // Needs a panel open so that currentAreaNumber is 0–8. Example: area 1 costs 1e11; with
        // 3e11 money, 2e11 remains and flag 1 becomes 1.
        if (statsManager.money >= unlockPrices[currentAreaNumber])
        {
            statsManager.money -= unlockPrices[currentAreaNumber];
            unlockedAreas[currentAreaNumber] = 1;
       

            // Closing the panel sets currentAreaNumber back to -1, so it must come after the price
            // and flag are used. Area 8 was chosen on its own panel.
            if (currentAreaNumber == 8)
                ExitSpecialAreaPanel();
            else
                ExitUnlockAreaPanel();
            CheckUnlockedAreas();

            Save();
        }
        else
        {
            StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
        }
    }

    public void ExitUnlockAreaPanel()
    {
        currentAreaNumber = -1;
        mapPanelAnim.SetTrigger("Hide");
    }

    public void ExitSpecialAreaPanel()
    {
        currentAreaNumber = -1;
        specialMPanelAnim.SetTrigger("Hide");
    }

    void DefineUnlockPrices()
    {
        // Prices are indexed by area number and must hold nine entries to match unlockedAreas.
        unlockPrices = new List<double>();
        unlockPrices.Add(1000000);
        unlockPrices.Add(100000000000);
        unlockPrices.Add(100000000000000);
        unlockPrices.Add(1000000000000000);
        unlockPrices.Add(60000000000000000);
        unlockPrices.Add(1.5e18);
        unlockPrices.Add(2e19);
        unlockPrices.Add(8e20);
        unlockPrices.Add(5e60);
    }

    public void CheckUnlockedAreas()
    {
        for (int i = 0; i < 9; i++)
        {
            if (unlockedAreas[i] == 1)
            {
                // An unlocked area has both its object and its button hidden; both lists need nine
                // entries in area order.
                areas[i].SetActive(false);
                unlockButtons[i].SetActive(false);
            }
            else
            {
                areas[i].SetActive(true);
                unlockButtons[i].SetActive(true);
            }
        }
    }
}
