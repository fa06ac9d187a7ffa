/*
 * Runs one fusion reactor building: while its lifetime is above zero, the ExportHeat coroutine
 * started in Start sends heat once a second to the generators held by the UniversalPlantManager,
 * counts lifetime down and redraws the life bar. At zero the sprite turns to the inactive colour,
 * and the reactor is renewed for the StatsManager price either by a tap, through the static
 * TouchEvents.OnTouch event, or automatically when unlockedTech[20] is 1 and autoReplacing is on.
 * Money changes reach the HUD through GUI.UpdateTexts.
 */
using UnityEngine;
using System.Collections;

public class FusionReactor : Building
{

    UniversalPlantManager plantManager;
    StatsManager statsManager;
    ResearchGUI researchGUI;
    Sound sound;

    public GameObject lifeBar;
    public Color inactiveColor;
    public Color activeColor;

    private Vector2 barPosition;
    private Vector2 barScale;
    SpriteRenderer spriteRenderer;

    Vector3 cameraStartPoint = Vector3.zero;
    Vector3 cameraEndPoint = Vector3.zero;

    GUI gui;
    private float lifeTimebarTimer;
    Collider2D myCollider;

    private Vector2 barStartPoint;
    private Vector2 barEndPoint;

    private void Awake()
    {
        plantManager = GetComponent<UniversalPlantManager>();
        statsManager = Camera.main.GetComponent<StatsManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        researchGUI = Camera.main.GetComponent<ResearchGUI>();
        sound = Sound.Instance;
        gui = Camera.main.GetComponent<GUI>();
        // lifetime is inherited from Building; it starts full and falls by one for each one-second
        // tick of ExportHeat.
        lifetime = statsManager.fusionReactor.lifeTime;
        // Bar ends in local space: at zero life the bar sits at x = -12.5, at full life at x = 0.
        barStartPoint = new Vector2(-12.5f, -12.8f);
        barEndPoint = new Vector2(0, -12.8f);
        myCollider = GetComponent<Collider2D>();

        // TouchEvents.OnTouch is static, so OnDestroy must remove the handler; otherwise a
        // destroyed reactor would stay subscribed.
        TouchEvents.OnTouch += OnTouch;
    }

    void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }

    void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        if (touch.phase == TouchPhase.Ended)
        {
            if (canTouch == true)
            {
                // A tap renews only when all hold: the touch ended on this reactor's collider
                // without moving, lifetime is used up, and neither build mode nor delete mode is
                // on.
                if (hit && hit == gameObject.GetComponent<Collider2D>() && !touchMoved && lifetime <= 0 && !gui.buildMode && !gui.deleteMode)
                {
                    if (statsManager.money >= statsManager.fusionReactor.price)
                    {
                        spriteRenderer.color = activeColor;
                        statsManager.money -= statsManager.fusionReactor.price;
                        gui.UpdateTexts("MoneyText");
                        // Refilling lifetime is enough to restart output, because the next
                        // ExportHeat tick sees lifetime above zero.
                        lifetime = statsManager.fusionReactor.lifeTime;

                        sound.PlaceFrameAndRenewSound();
                    }
                    else
                    {
                        // The message coroutine runs on this component, so it stops if the
                        // reactor's GameObject is destroyed.
                        StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
                    }

                }
            }
        }

    }

    void Start()
    {
        StartCoroutine(ExportHeat());
    }

    private IEnumerator ExportHeat()
    {
        while (true)
        {
            if (lifetime > 0)
            {
                spriteRenderer.color = activeColor;
                foreach (var generator in plantManager.generators)
                {
                    if (generator != null)
                    {
                        // Each generator gets an equal share, heatProduction / generatorsAmount,
                        // e.g. 900 over 3 gives 300 each; null entries are skipped but the divisor
                        // stays the same.
                        generator.GetComponent<Generator1>().AddHeat(statsManager.fusionReactor.heatProduction / plantManager.generatorsAmount, gameObject);
                    }
                }
                // The bar is drawn before the decrement, so it shows the value at the start of the
                // tick.
                UpdateLifeBar();
                lifetime--;
                yield return new WaitForSeconds(1);
                plantManager.CheckPositions();
            }
            else
            {
                spriteRenderer.color = inactiveColor;
                // Auto renewal charges the same price and restores the same lifetime as a tap;
                // when any condition fails it checks again one second later.
                if (researchGUI.unlockedTech[20] == 1 && statsManager.money >= statsManager.fusionReactor.price && statsManager.autoReplacing == true)
                {
                    statsManager.money -= statsManager.fusionReactor.price;
                    gui.UpdateTexts("MoneyText");
                    lifetime = statsManager.fusionReactor.lifeTime;
                    UpdateLifeBar();
                }
                yield return new WaitForSeconds(1);
            }
        }
    }

    public void UpdateLifeBar()
    {
        // Fraction of life left, from 0 to 1; e.g. 30 of 120 gives 0.25, which puts the bar at x =
        // -9.375 with width scale 0.25.
        lifeTimebarTimer = (float)lifetime / (float)statsManager.fusionReactor.lifeTime;
        barPosition = Vector2.Lerp(barStartPoint, barEndPoint, lifeTimebarTimer);
        // Scale runs from (0, 1) to (1, 1), so only the width shrinks.
        barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);
        lifeBar.transform.localPosition = barPosition;
        lifeBar.transform.localScale = barScale;
    }
}
