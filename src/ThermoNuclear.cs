/*
 * Runs a heat source that, while its inherited lifetime counter is above zero, adds heat once per
 * second to every non-null generator that the UniversalPlantManager on the same object lists, then
 * counts lifetime down by one. At zero the sprite turns inactiveColor and heat stops. A tap renews
 * it for the thermoNuclear price. With research slot 17 unlocked and auto-replacing on, the
 * coroutine renews it itself when money allows. Shared StatsManager, ResearchGUI and GUI come from
 * the main camera in Awake, which also subscribes to TouchEvents.OnTouch. OnDestroy removes that
 * subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThermoNuclear : Building 
{
	private UniversalPlantManager plantManager; 
	private StatsManager statsManager;
	private ResearchGUI researchGUI;
	private Sound sound;

	public GameObject lifeBar;
	public Color inactiveColor, activeColor;
	private Vector2 barPosition;
	private Vector2 barScale;
	private SpriteRenderer spriteRenderer;
	private Vector3 cameraStartPoint, cameraEndPoint;
	private GUI gui;
	private float lifeTimebarTimer;
	private bool canTouch;
	private Collider2D myCollider;
	private Vector2 barEmptyPosition, barFullPosition;

	void Awake()
	{
		plantManager = GetComponent<UniversalPlantManager>();
		statsManager = Camera.main.GetComponent<StatsManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		researchGUI = Camera.main.GetComponent<ResearchGUI>();
		sound = Sound.Instance;
		gui = Camera.main.GetComponent<GUI> ();
		// Starting at full lifetime makes the first coroutine tick produce heat.
		lifetime = statsManager.thermoNuclear.lifeTime;

		// These two points are the bar's local positions at 0 and 1 fill.
		barEmptyPosition = new Vector2 (-12.5f, -12.8f);
		barFullPosition = new Vector2 (0f, -12.8f);

		myCollider = GetComponent<Collider2D>();

		TouchEvents.OnTouch += OnTouch;
	}

	void Start ()
	{
		StartCoroutine (ExportHeat ());
	}

	private void OnDestroy()
	{
		// Without this the static event would keep a reference to this destroyed component.
		TouchEvents.OnTouch -= OnTouch;
	}
		

	private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
	{
		// A renewal tap needs an Ended touch on this collider that neither dragged nor began over
		// UI, a spent building, and no build or delete mode.
		if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == this.gameObject.GetComponent<Collider2D>() && !touchMoved && lifetime <= 0 && !gui.buildMode && !gui.deleteMode)
		{
			if (statsManager.money >= statsManager.thermoNuclear.price)
			{
				spriteRenderer.color = activeColor;
				statsManager.money -= statsManager.thermoNuclear.price;
				gui.UpdateTexts("MoneyText");
				lifetime = statsManager.thermoNuclear.lifeTime;
				sound.PlaceFrameAndRenewSound();
			}
			else
			{
				// The not-enough-money message runs as a coroutine on this object.
				StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
			}
		}
	}

	IEnumerator ExportHeat()
	{		
		// Each branch yields one second, so heat, countdown and auto-renewal run at most once per
		// second until the object is destroyed.
		while (true) 
		{
			if (lifetime > 0)
			{
				spriteRenderer.color = activeColor;

				foreach (GameObject g in plantManager.generators)
				{
					if (g != null)
					{
					// For example heatProduction 90 over 3 generators gives 30 each.
					g.GetComponent<Generator1> ().AddHeat (statsManager.thermoNuclear.heatProduction / plantManager.generatorsAmount, gameObject); 
					}
				}

				// Updating before the decrement means the bar lags one tick behind lifetime.
				UpdateLifeBar ();
				lifetime--;

				yield return new WaitForSeconds (1f);
				plantManager.CheckPositions ();
			}
			else
			{
				spriteRenderer.color = inactiveColor;

				// Auto-renewal charges the price like a tap but plays no sound.
				if (researchGUI.unlockedTech [17] == 1 && statsManager.money >= statsManager.thermoNuclear.price && statsManager.autoReplacing) 
				{
					statsManager.money -= statsManager.thermoNuclear.price;
					gui.UpdateTexts ("MoneyText");
					lifetime = statsManager.thermoNuclear.lifeTime;
					UpdateLifeBar ();
				}

				yield return new WaitForSeconds (1f);
			}
		}
	}

	public void UpdateLifeBar()
	{
		// For example lifetime 15 of 60 gives 0.25, so x position -9.375 and x scale 0.25.
		lifeTimebarTimer = (float)lifetime / (float)statsManager.thermoNuclear.lifeTime;
		barPosition = Vector2.Lerp (barEmptyPosition, barFullPosition, lifeTimebarTimer);
		barScale = Vector2.Lerp (Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
