/*
 * Holds the research tree: 32 tech flags (1 unlocked, 0 locked), their prices, and the list of
 * purchase buttons for locked techs. Awake builds the flags with only tech 0 unlocked, along with
 * the price table. Start loads saved flags unless a prestige load is flagged in PlayerPrefs, then
 * removes the buttons of unlocked techs and restacks the rest. SetActualButton must name the
 * pressed button before UnlockTech runs, so DeleteButton knows which one to remove. UnlockTech
 * then charges, saves through SavingScript, and refreshes the IAP offer text and the completion
 * panels.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResearchGUI : MonoBehaviour {

    StatsManager statsManager;
    SavingScript savingScript;
    public Object[] researchDone;
    public Object[] researchNotDone;

    GUI gui;

    public List<Button> buttons;
    public List<int> unlockedTech;
    List<double> techPrices;

    /// <summary>
    /// Vertical spacing between buttons; button i sits at yOffset·i + b0yOffset.
    /// </summary>
    public float yOffset = 4200f;
    public float b0yOffset;

    int actualNumber;
    Button actualButton;

    public TextMeshProUGUI resPointsbyIAP;
    public double resPointsIAP;

    public GameObject newOfferButton;

	void Awake ()
    {
        statsManager = GetComponent<StatsManager>();
        gui = GetComponent<GUI>();
        savingScript = GetComponent<SavingScript>();

        unlockedTech = new List<int>();
        techPrices = new List<double>();

        for (int i = 0; i < 32; i++)
        {
            if (i == 0)
            {
                unlockedTech.Add(1);
            }
            else
            {
                unlockedTech.Add(0);
            }
        }      

        SetTechPrices();
	}

    void HideIAPpanelWhenAllDone()
    {
        // Completion means techs 30 and 31 are both unlocked; every entry in both arrays must be a
        // GameObject for the cast.
        for (int i = 0; i < researchDone.Length; i++)
        {
            ((GameObject)researchDone[i]).SetActive(unlockedTech[unlockedTech.Count - 1] > 0 && unlockedTech[unlockedTech.Count - 2] > 0);
        }
        for (int i = 0; i < researchNotDone.Length; i++)
        {
            ((GameObject)researchNotDone[i]).SetActive(unlockedTech[unlockedTech.Count - 1] == 0 || unlockedTech[unlockedTech.Count - 2] == 0);
        }
    }
	
	void Start ()
    {
        // With prestidge_load set to 1, Load is skipped and the flags keep Awake's defaults.
        if (PlayerPrefs.GetInt("prestidge_load") == 1)
        {
        }
        else
        {
            Load();
        }

        DeleteButtonsOnStart();
        HideIAPpanelWhenAllDone();
	}

    public void UpdateIAPText()
    {
        for (int i = 0; i < unlockedTech.Count; i++)
        {
            // Offers the price of the first locked tech, for example 2500 when techs 0–4 are
            // unlocked and tech 5 is not. With every tech unlocked, resPointsIAP keeps its last
            // value.
            if (unlockedTech[i] == 0)
            {
                if (i > 0)
                {
                    resPointsIAP = techPrices[i];
                }
                else
                {
                    resPointsIAP = 500;
                }

                break;
            }
        }

        resPointsbyIAP.text = (StatsManager.languageManager.GetTextValue("STRING_OTHERS_BUY").ToUpper() + " " + gui.IntegerSystem(resPointsIAP,true) + "!");
    }

    //SAVING LOADING************************************************************
    public void Save()
    {
        // Only copies the flags into GameData and writes nothing to storage itself.
        for (int i = 0; i < unlockedTech.Count; i++)
        {
            GameData.data.unlockedTechs[i] = unlockedTech[i];
        }
    }

    void Load()
    {
        for (int i = 0; i < unlockedTech.Count; i++)
        {
            unlockedTech[i] = GameData.data.unlockedTechs[i];
        }
    }

    //EDITING THE TREE***********************************************

    void DeleteButton()
    {
        // actualButton must be in the list, so SetActualButton has to run first.
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i] == actualButton)
            {
                actualNumber = i;
            }
        }

        Destroy(buttons[actualNumber].gameObject);
        buttons.RemoveAt(actualNumber);

        // Closes the gap left by the removed button.
        RecalculatePos();    

    }

    public void SetActualButton(Button gobject)
    {
        actualButton = gobject;
    }

    void RecalculatePos()
    {
       
        for (int i = 0; i < buttons.Count; i++)
        {
            // Example: with yOffset 4200 and b0yOffset 100, the third button (i = 2) goes to y
            // 8500.
            buttons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, yOffset * i + b0yOffset) ;
        }

    }

    public void UnlockTech(int number) // метод с идкатором для выбора какую технологию и за какую валюту разблокировать
    {
        // Tech 1 is paid with money and every other tech with research points. A shortfall only
        // logs, and the steps after this block still run.
        if (number == 1)
        {
            if (statsManager.money >= techPrices[number])
            {
                unlockedTech[number] = 1;
                statsManager.money -= techPrices[number];
                DeleteButton();
                gui.UpdateTexts("MoneyText");
            }
            else
            {
                Debug.Log("not enough money!");
            }
        }
        else
        {
            if (statsManager.researchPoints >= techPrices[number])
            {
                unlockedTech[number] = 1;
                statsManager.researchPoints -= techPrices[number];
                DeleteButton();
                gui.UpdateTexts("ResearchText");
            }
            else
            {
                Debug.Log("not enough research points!");
            }
        }

        // Tech 2 reveals the new-offer button and tech 3 turns on autoReplacing.
        if (number == 2 && unlockedTech[number] == 1)
        {
            newOfferButton.SetActive(true);
        }
        if (number == 3 && unlockedTech[number] == 1)
        {
            statsManager.autoReplacing = true;
        }

        UpdateIAPText();
        savingScript.SaveAllData();
        HideIAPpanelWhenAllDone();
    }
    //********************************************

    void SetTechPrices()
    {
        // Indexed by tech number and must hold 32 entries to match unlockedTech; tech 0 is free.
        techPrices.Add(0);      //0
        techPrices.Add(100);    //1a
        techPrices.Add(500);    //1b
        techPrices.Add(300);    //2a
        techPrices.Add(250);    //2b
        techPrices.Add(2500);   //3a
        techPrices.Add(1000);   //3b
        techPrices.Add(50E3);   //4a
        techPrices.Add(50E3);   //4b
        techPrices.Add(15E3);   //5a
        techPrices.Add(2E6);    //5b
        techPrices.Add(3E6);    //6a
        techPrices.Add(1E6);    //6b
        techPrices.Add(2E8);    //7a
        techPrices.Add(1E8);    //7b
        techPrices.Add(4E8);    //8a
        techPrices.Add(5E9);    //8b
        techPrices.Add(2E9);    //9a
        techPrices.Add(1E10);   //9b
        techPrices.Add(5E11);   //10a
        techPrices.Add(8E9);    //10b
        techPrices.Add(5E11);   //11a
        techPrices.Add(1E13);   //11b
        techPrices.Add(8E11);   //12a
        techPrices.Add(5E15);   //12b
        techPrices.Add(5E14);   //13a
        techPrices.Add(8E13);   //13b
        techPrices.Add(8E15);   //14a
        techPrices.Add(1E14);   //14b
        techPrices.Add(1E16);   //15a
        techPrices.Add(1.2E14); //15b
        techPrices.Add(1E15);   //16
    }

    void DeleteButtonsOnStart()
    {
        // Pairs are (tech, button) and run from the highest button index down, so each RemoveAt
        // shifts only buttons already checked. Button 0 belongs to tech 1, and some neighbors are
        // swapped: button 10 holds tech 12 and button 11 holds tech 11.
        DeleteButtonOnStart(31, 30);
        DeleteButtonOnStart(30, 29);
        DeleteButtonOnStart(29, 28);
        DeleteButtonOnStart(28, 27);
        DeleteButtonOnStart(27, 26);
        DeleteButtonOnStart(26, 25);
        DeleteButtonOnStart(25, 24);
        DeleteButtonOnStart(24, 23);
        DeleteButtonOnStart(23, 22);
        DeleteButtonOnStart(22, 21);
        DeleteButtonOnStart(21, 20);
        DeleteButtonOnStart(20, 19);
        DeleteButtonOnStart(19, 18);
        DeleteButtonOnStart(18, 17);
        DeleteButtonOnStart(17, 16);
        DeleteButtonOnStart(16, 15);
        DeleteButtonOnStart(15, 14);
        DeleteButtonOnStart(14, 13);
        DeleteButtonOnStart(13, 12);
        DeleteButtonOnStart(11, 11);
        DeleteButtonOnStart(12, 10);
        DeleteButtonOnStart(10, 9);
        DeleteButtonOnStart(8, 8);
        DeleteButtonOnStart(9, 7);
        DeleteButtonOnStart(7, 6);
        DeleteButtonOnStart(6, 5);
        DeleteButtonOnStart(4, 4);
        DeleteButtonOnStart(5, 3);
        DeleteButtonOnStart(2, 2);
        DeleteButtonOnStart(3, 1);
        DeleteButtonOnStart(1, 0);

        RecalculatePos();
    }

    void DeleteButtonOnStart(int techNumber, int buttonNumber)
    {
        if (unlockedTech[techNumber] == 1)
        {
            // Needs buttons to still hold all 31 entries, one for each of techs 1–31.
            Destroy(buttons[buttonNumber].gameObject);
            buttons.RemoveAt(buttonNumber);
        }
    }
}
