/*
 * Keeps a button locked until its research entry is unlocked. Update compares
 * researchGui.unlockedTech at unlockNumber with the cached locked flag, so the button and its
 * first child, an overlay shown while locked, change only when that state flips.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBlockingScript : MonoBehaviour
{
    public int unlockNumber;

    ResearchGUI researchGui;
    bool locked;
    Button button;
    GameObject buttonChild;

    void Awake()
    {
        button = GetComponent<Button>();
        buttonChild = transform.GetChild(0).gameObject;
    }
    // Start is called before the first frame update
    void Start()
    {
        researchGui = Camera.main.GetComponent<ResearchGUI>();
        locked = true;
        // Starts locked whatever the research state is; Update unlocks the button in the next
        // frame if needed.
        LockButton();
    }

    // Update is called once per frame
    void Update()
    {
        // A value of 1 unlocks and 0 locks. The locked flag stops the same change from being
        // applied again every frame.
        if (researchGui.unlockedTech[unlockNumber] == 1 && locked)
        {
            UnlockButton();
        }
        else if (researchGui.unlockedTech[unlockNumber] == 0 && !locked)
        {
            LockButton();
        }
    }

    public void LockButton()
    {
        locked = true;
        button.interactable = false;
        buttonChild.SetActive(true);
    }

    public void UnlockButton()
    {
        locked = false;
        button.interactable = true;
        buttonChild.SetActive(false);
    }
}
