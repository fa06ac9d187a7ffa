/*
 * Burns coal for a limited number of seconds and feeds heat to the generators tracked by
 * UniversalPlantManager. ExportHeat runs once per second: while lifetime is positive, it splits
 * heat production across the generators, lowers lifetime and redraws the bar. At zero the burner
 * turns inactive and may pay to refill itself. Tapping a spent burner outside build and delete
 * modes also renews it for the listed price. Touch handling is subscribed in Awake and removed in
 * OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoalBurner : Building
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
	Collider2D myCollider;
	Vector2 barEmptyPosition;
	Vector2 barFullPosition;

	private void Start()
	{
		StartCoroutine(ExportHeat());
	}

	void Awake()
    {
        plantManager = GetComponent<UniversalPlantManager>();
        statsManager = Camera.main.GetComponent<StatsManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        researchGUI = Camera.main.GetComponent<ResearchGUI>();
        sound = Sound.Instance;
        gui = Camera.main.GetComponent<GUI>();

		// Each new burner starts with a full lifetime; the loading code may overwrite this
		// afterwards.
		lifetime = statsManager.coalBurner.lifeTime;

		barEmptyPosition = new Vector2(-12.5f, -12.8f);
		barFullPosition = new Vector2(0, -12.8f);

		myCollider = GetComponent<Collider2D>();
		
        TouchEvents.OnTouch += OnTouch;
    }

	private void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }

    private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        if (touch.phase == TouchPhase.Ended && canTouch)
        {
            // Acts only on a touch that ended on this burner's own collider without moving.
            if (hit && hit == myCollider && !touchMoved)
            {
                // Renewing by hand needs the burner to be spent and the game to be in neither
                // build nor delete mode.
                if(lifetime <= 0 && !gui.buildMode && !gui.deleteMode){ // link to StatsManager

                    if(statsManager.money >= statsManager.coalBurner.price){
                        spriteRenderer.color = activeColor;

                        statsManager.money -= statsManager.coalBurner.price;
                        gui.UpdateTexts("MoneyText");

                        lifetime = statsManager.coalBurner.lifeTime;

                        sound.PlaceFrameAndRenewSound();
                    }
                    else{
						StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
                    }
                }
            }
        }
    }

	IEnumerator ExportHeat()
    {
        while (true)
        {
            // Each active second uses up one unit of lifetime, so the lifetime counts in seconds.
            if (lifetime > 0)
            {
                spriteRenderer.color = activeColor;
                foreach (GameObject generator in plantManager.generators)
                {
                    if (generator != null)
                    {
                        // Heat is split evenly by generatorsAmount. For example, a production of
                        // 10 with 2 generators sends 5 to each; null entries are skipped.
                        generator.GetComponent<Generator1>().AddHeat(statsManager.coalBurner.heatProduction / plantManager.generatorsAmount, this.gameObject);
                    }
                }
				UpdateLifeBar();
				lifetime -= 1;
				yield return new WaitForSeconds(1f);

                // Runs after the wait, so the generator list is refreshed once per active second.
                plantManager.CheckPositions();
            }
            else
            {
                spriteRenderer.color = inactiveColor;

                // Check if we have researched an ability and have enought money for auto-replcae
                if(researchGUI.unlockedTech[9] == 1 && statsManager.money >= statsManager.coalBurner.price && statsManager.autoReplacing)
                {
                    statsManager.money -= statsManager.coalBurner.price;
                    gui.UpdateTexts("MoneyText");
					lifetime = statsManager.coalBurner.lifeTime;
					UpdateLifeBar();
                }
				yield return new WaitForSeconds(1f);

            }
        }
    }


	public void UpdateLifeBar() {
        // The fraction of lifetime left drives both the position and the width of the bar. At half
        // lifetime the bar sits at x = -6.25 with x scale 0.5, and at zero it is at -12.5 with
        // width 0.
        lifeTimebarTimer = (float)lifetime / (float)statsManager.coalBurner.lifeTime;
        barPosition = Vector2.Lerp(barEmptyPosition, barFullPosition, lifeTimebarTimer);
        barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);
        lifeBar.transform.localPosition = barPosition;
        lifeBar.transform.localScale = barScale;
    }
}
