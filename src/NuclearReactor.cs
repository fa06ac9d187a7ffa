/*
 * While lifetime remains, sends heat to this plant's generators once a second, counts lifetime
 * down and shows what is left on a shrinking bar. At zero the reactor takes the inactive color. A
 * tap, or the auto-replace research with autoReplacing on, then buys a renewal for
 * nuclearReactor.price and restores full lifetime. Touches arrive through the static
 * TouchEvents.OnTouch event, which is subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class NuclearReactor : Building
{
    UniversalPlantManager plantManager;

    StatsManager statsManager;
    ResearchGUI researchGUI;

    Sound sound;

    public GameObject lifeBar;

    public Color inactiveColor;
    public Color activeColor;

    Vector2 barPosition;
    Vector2 barScale;

    SpriteRenderer spriteRenderer;

    Vector3 cameraStartPoint;
    Vector3 cameraEndPoint;

    GUI gui;

    float lifeTimebarTimer;
    bool canTouch;

    Collider2D myCollider;
    Vector2 emptyBarPosition;
    Vector2 fullBarPosition;

    void Awake()
    {
        plantManager = GetComponent<UniversalPlantManager>();
        statsManager = Camera.main.GetComponent<StatsManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        researchGUI = Camera.main.GetComponent<ResearchGUI>();

        sound = Sound.Instance;

        gui = Camera.main.GetComponent<GUI>();

        lifetime = statsManager.nuclearReactor.lifeTime;

        // Both bar positions share the same y; UpdateLifeBar interpolates x from the shifted empty
        // position to the centered full one.
        emptyBarPosition = new Vector2(-12.5f, -12.8f);
        fullBarPosition = new Vector2(0, -12.8f);

        myCollider = GetComponent<Collider2D>();

        TouchEvents.OnTouch += OnTouch;
    }

    void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }

    void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        // Renews only on a finished, unmoved tap on this collider while depleted and outside build
        // and delete modes; the canTouch parameter is tested here, not the field.
        if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == gameObject.GetComponent<Collider2D>() && !touchMoved && lifetime <= 0 && !gui.buildMode && !gui.deleteMode)
        {
            if (statsManager.money >= statsManager.nuclearReactor.price)
            {
                spriteRenderer.color = activeColor;

                statsManager.money -= statsManager.nuclearReactor.price;
                gui.UpdateTexts("MoneyText");

                lifetime = statsManager.nuclearReactor.lifeTime;

                sound.PlaceFrameAndRenewSound();
            }
            else
            {
                StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
            }
        }
    }

    void Start()
    {        
        StartCoroutine(ExportHeat());
    }

    System.Collections.IEnumerator ExportHeat()
    {
        while (true)
        {
            if (lifetime > 0)
            {
                spriteRenderer.color = activeColor;

                foreach (GameObject gen in plantManager.generators)
                {
                    if (gen != null)
                    {
                        // Heat is split by generatorsAmount: 120 heat with 4 generators gives each
                        // one 30. Null slots are skipped but still count in the divisor.
                        gen.GetComponent<Generator1>().AddHeat(statsManager.nuclearReactor.heatProduction / plantManager.generatorsAmount, gameObject);
                    }
                }

                // The bar is drawn before the decrement, so it shows the lifetime at the start of
                // this second.
                UpdateLifeBar();
                lifetime--;
                yield return new WaitForSeconds(1);

                plantManager.CheckPositions();
            }
            else
            {
                spriteRenderer.color = inactiveColor;

                // Auto-renewal needs tech 14 unlocked, enough money and autoReplacing on;
                // otherwise the reactor stays inactive and is checked again each second.
                if (researchGUI.unlockedTech[14] == 1 && statsManager.money >= statsManager.nuclearReactor.price && statsManager.autoReplacing)
                {
                    statsManager.money -= statsManager.nuclearReactor.price;
                    gui.UpdateTexts("MoneyText");

                    lifetime = statsManager.nuclearReactor.lifeTime;

                    UpdateLifeBar();
                }

                yield return new WaitForSeconds(1);
            }
        }
    }

    public void UpdateLifeBar()
    {
        lifeTimebarTimer = (float)lifetime / (float)statsManager.nuclearReactor.lifeTime;

        barPosition = Vector2.Lerp(emptyBarPosition, fullBarPosition, lifeTimebarTimer);
        // Scale runs from (0,1) to (1,1), so only the width shrinks. Example: 30 of 60 lifetime
        // gives 0.5, position (-6.25, -12.8) and scale (0.5, 1).
        barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);

        lifeBar.transform.localPosition = barPosition;
        lifeBar.transform.localScale = barScale;
    }
}
