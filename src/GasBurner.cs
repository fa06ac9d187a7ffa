/*
 * A heat-producing building with a limited life. While lifetime is positive, a once-per-second
 * coroutine splits its heat output across the generators listed by the UniversalPlantManager on
 * the same object, shrinks a life bar and counts lifetime down. When lifetime reaches 0 the burner
 * turns inactive and can be renewed for gasBurner.price, either by a tap routed through
 * TouchEvents or automatically once tech 12 is unlocked and autoReplacing is on.
 * StatsManager.gasBurner supplies the price, heat output and full lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GasBurner : Building
{
    private UniversalPlantManager plantManager;
    private StatsManager statsManager;
    private ResearchGUI researchGUI;
    private Sound sound;

    public GameObject lifeBar;
    public Color inactiveColor;
    public Color activeColor;

    private Vector2 barPosition;
    private Vector2 barScale;
    private SpriteRenderer spriteRenderer;
    private Vector3 cameraStartPoint;
    private Vector3 cameraEndPoint;
    private GUI gui;

    private float lifeTimebarTimer;
    private bool canTouch;
    private Collider2D myCollider;

    private void Awake()
    {
        plantManager = GetComponent<UniversalPlantManager>();
        statsManager = Camera.main.GetComponent<StatsManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        researchGUI = Camera.main.GetComponent<ResearchGUI>();
        sound = Sound.Instance;
        gui = Camera.main.GetComponent<GUI>();

        // Every burner starts with a full lifetime; the two bar endpoints set here are the
        // positions UpdateLifeBar moves between.
        lifetime = statsManager.gasBurner.lifeTime;
        barEmptyPosition = new Vector2(-12.5f, -12.8f);
        barFullPosition = new Vector2(0f, -12.8f);

        myCollider = GetComponent<Collider2D>();
        // This subscribes to a static event; OnDestroy removes the handler so a destroyed burner
        // is no longer called.
        TouchEvents.OnTouch += OnTouch;
    }

    void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }

    /// <summary>
    /// A manual renew happens only on an ended, unmoved touch on this burner's own collider, while
    /// the burner is spent and neither build nor delete mode is on; any other touch is ignored.
    /// </summary>
    void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        if (touch.phase == TouchPhase.Ended && canTouch)
        {
            if (hit)
            {
                if (hit == gameObject.GetComponent<Collider2D>())
                {
                    if (!touchMoved)
                    {
                        if (lifetime <= 0)
                        {
                            if (!gui.buildMode && !gui.deleteMode)
                            {
                                // Money is checked before it is deducted, so a renew here never
                                // takes money below zero; with too little money a message is shown
                                // instead.
                                if (statsManager.money >= statsManager.gasBurner.price)
                                {
                                    spriteRenderer.color = activeColor;
                                    statsManager.money -= statsManager.gasBurner.price;
                                    gui.UpdateTexts("MoneyText");
                                    lifetime = statsManager.gasBurner.lifeTime;
                                    sound.PlaceFrameAndRenewSound();
                                }
                                else
                                {
                                    StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void Start()
    {
        StartCoroutine(ExportHeat());
    }

    IEnumerator ExportHeat()
    {
        while (true)
        {
            if (lifetime > 0)
            {
                spriteRenderer.color = activeColor;               
                // Heat is divided evenly by generatorsAmount; for example, heatProduction 30 with
                // 3 generators gives 10 each. Null entries are skipped, and their share is not
                // passed on to the others.
                foreach (GameObject generator in plantManager.generators)
                {
                    if(generator != null)
                        generator.GetComponent<Generator1>().AddHeat(statsManager.gasBurner.heatProduction / plantManager.generatorsAmount, gameObject);
                }   
                // The bar is drawn before the decrement, so it shows the value for the second
                // about to be spent.
                UpdateLifeBar();
                lifetime--;
                yield return new WaitForSeconds(1f);
                // This runs after the one-second wait and only on active ticks.
                plantManager.CheckPositions();
            }
            else
            {
                spriteRenderer.color = inactiveColor;
                // Auto-replace needs all three conditions: tech 12 unlocked, enough money and
                // autoReplacing on. Otherwise the burner stays spent and rechecks every second.
                if (researchGUI.unlockedTech[12] == 1 && statsManager.money >= statsManager.gasBurner.price && statsManager.autoReplacing)
                {
                    statsManager.money -= statsManager.gasBurner.price;
                    gui.UpdateTexts("MoneyText");
                    lifetime = statsManager.gasBurner.lifeTime;
                    UpdateLifeBar();
                }
                yield return new WaitForSeconds(1f);
            }
        }
    }

    Vector2 barEmptyPosition;
    Vector2 barFullPosition;
    /// <summary>
    /// The fill fraction is lifetime divided by full lifetime, and Vector2.Lerp clamps it to 0..1.
    /// For example, half the lifetime left gives x −6.25 and scale (0.5, 1).
    /// </summary>
    public void UpdateLifeBar()
    {
        lifeTimebarTimer = (float)lifetime / (float)statsManager.gasBurner.lifeTime;
        barPosition = Vector2.Lerp(barEmptyPosition, barFullPosition, lifeTimebarTimer);                            //tworzy pozycjê dla lifebara lerpuj¹c miêdzy -12.8f a 0f 
        barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);
        lifeBar.transform.localPosition = barPosition;                                  //przenosi lifebar do pozycji
        lifeBar.transform.localScale = barScale;                                        //skaluje go 
    }
}
