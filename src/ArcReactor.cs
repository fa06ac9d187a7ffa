/*
 * Runs a paid, time-limited heat source. While its lifetime counter is above zero, it splits its
 * heat production evenly across the plant's generators once per second and counts down. At zero it
 * switches to the inactive color until a tap or auto-replacement pays the price again. Awake loads
 * the full lifetime from the shared stats and subscribes to touches, Start launches the per-second
 * ExportHeat loop, and UpdateLifeBar redraws the bar from the remaining fraction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArcReactor : Building
{
    UniversalPlantManager plantManager;
    StatsManager statsManager;
    ResearchGUI researchGUI;
    Sound sound;

    [HideInInspector] public GameObject lifeBar;
    [HideInInspector] public Color inactiveColor;
    [HideInInspector] public Color activeColor;
    Vector2 barPosition;
    Vector2 barScale;

    SpriteRenderer spriteRenderer;

    Vector3 cameraStartPoint;
    Vector3 cameraEndPoint;

    GUI gui;
    float lifeTimebarTimer;
    bool canTouch;
    Collider2D myCollider;

    Vector2 barEmptyPosition;
    Vector2 barFullPosition;

    void Awake()
    {
        plantManager = GetComponent<UniversalPlantManager>();
        statsManager = Camera.main.GetComponent<StatsManager>();

        spriteRenderer = GetComponent<SpriteRenderer>();

        researchGUI = Camera.main.GetComponent<ResearchGUI>();
        sound = Sound.Instance;
        gui = Camera.main.GetComponent<GUI>();
        // Starts the reactor full; the per-second loop and the touch handler both treat values at
        // or below zero as spent.
        lifetime = statsManager.arcReactor.lifeTime;

        // Bar positions for empty and full life; UpdateLifeBar lerps between them by the fraction
        // of lifetime left.
        barEmptyPosition = new Vector2(-12.5f, -12.8f);
        barFullPosition = new Vector2(0, -12.8f);

        myCollider = GetComponent<Collider2D>();

        // The event is static, so OnDestroy must remove this handler or it keeps firing for a
        // destroyed object.
        TouchEvents.OnTouch += OnTouch;
    }
    void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }
    void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        if (touch.phase == TouchPhase.Ended && canTouch)
        {
            if (hit && hit == gameObject.GetComponent<Collider2D>()) //ホールド中に離すタッチ操作があったら
            {

                if (!touchMoved) //誤作動と無限スワイプを防ぐ
                {

                    // Renewal by tap only applies to a spent reactor, and is ignored while the
                    // player is placing or deleting buildings.
                    if (lifetime <= 0 && !gui.buildMode && !gui.deleteMode)
                    {
                        if(statsManager.money >= statsManager.arcReactor.price){
                            spriteRenderer.color = activeColor;
                            statsManager.money -= statsManager.arcReactor.price;
                            gui.UpdateTexts("MoneyText");
                            lifetime = statsManager.arcReactor.lifeTime;
                            sound.PlaceFrameAndRenewSound();
                        }else StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
                    }//ボタンを押されたときに動く処理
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
                foreach (GameObject generator in plantManager.generators)
                {
                    if (generator != null)
                    {
                        // Each generator gets an equal share: a heatProduction of 100 with
                        // generatorsAmount 4 gives 25 each, and the reactor passes itself as the
                        // source.
                        generator.GetComponent<Generator1>().AddHeat(statsManager.arcReactor.heatProduction / plantManager.generatorsAmount, gameObject);
                    }
                }

                // Drawn before the decrement, so the bar shows the value at the start of this
                // second.
                UpdateLifeBar();

                lifetime--;
                yield return new WaitForSeconds(1);
                plantManager.CheckPositions();
            }
            else
            {
                spriteRenderer.color = inactiveColor;
                // Auto-replacement needs research slot 30 unlocked, enough money and autoReplacing
                // on; otherwise the loop keeps polling each second.
                if (researchGUI.unlockedTech[30] == 1 && statsManager.money >= statsManager.arcReactor.price && statsManager.autoReplacing == true)
                {
                    statsManager.money -= statsManager.arcReactor.price;
                    gui.UpdateTexts("MoneyText");
                    lifetime = statsManager.arcReactor.lifeTime;
                    UpdateLifeBar();
                }
                yield return new WaitForSeconds(1);
            }
        }
    }

    public void UpdateLifeBar()
    {
        // Fraction of life left: 30 of 60 gives 0.5, placing the bar at (-6.25, -12.8) with scale
        // (0.5, 1); at 0 the x scale collapses to zero while the height stays 1.
        lifeTimebarTimer = (float)lifetime / (float)statsManager.arcReactor.lifeTime;
        barPosition = Vector2.Lerp(barEmptyPosition, barFullPosition, lifeTimebarTimer);
        barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);
        lifeBar.transform.localPosition = barPosition;
        lifeBar.transform.localScale = barScale;
    }
}
