/*
 * Runs a heat source that, while its inherited lifetime counter is above zero, adds heat to each
 * non-null generator listed by the UniversalPlantManager on the same object once per second and
 * counts lifetime down by one. At zero the sprite shows inactiveColor and no heat is added.
 * Tapping the spent building pays the tokamak price and refills lifetime. With research slot 23
 * unlocked and auto-replacing on, the coroutine buys the renewal itself. Awake fetches shared
 * managers from the main camera and subscribes to TouchEvents.OnTouch, and OnDestroy unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tokamak : Building 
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
		// Full lifetime at spawn means heat starts on the first tick.
		lifetime = statsManager.tokamak.lifeTime;

		// The bar moves from x -12.5 when empty to x 0 when full.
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
		// The event is static and would otherwise keep calling this destroyed component.
		TouchEvents.OnTouch -= OnTouch;
	}

	private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
	{
		// Only a lifted, undragged touch that began outside UI and hit this collider renews it,
		// and only while spent and outside build and delete modes.
		if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == this.gameObject.GetComponent<Collider2D>() && !touchMoved && lifetime <= 0 && !gui.buildMode && !gui.deleteMode)
		{
			if (statsManager.money >= statsManager.tokamak.price)
			{
				spriteRenderer.color = activeColor;
				statsManager.money -= statsManager.tokamak.price;
				gui.UpdateTexts("MoneyText");
				lifetime = statsManager.tokamak.lifeTime;
				sound.PlaceFrameAndRenewSound();
			}
			else
			{
				StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
			}
		}
	}

	IEnumerator ExportHeat()
	{		
		// Both branches wait one second per pass, so this loop drives the building once per second
		// for its whole life.
		while (true) 
		{
			if (lifetime > 0)
			{
				spriteRenderer.color = activeColor;

				foreach (GameObject g in plantManager.generators)
				{
					if (g != null)
					{
						// The share per generator is heatProduction divided by generatorsAmount,
						// for example 120 over 4 gives 30.
						g.GetComponent<Generator1> ().AddHeat (statsManager.tokamak.heatProduction / plantManager.generatorsAmount, gameObject); 
					}
				}

				// The bar reflects lifetime before this tick's decrement.
				UpdateLifeBar ();
				lifetime--;

				yield return new WaitForSeconds (1f);
				plantManager.CheckPositions ();
			}
			else
			{
				spriteRenderer.color = inactiveColor;

				// This charges the same price as a tap, with no sound.
				if (researchGUI.unlockedTech [23] == 1 && statsManager.money >= statsManager.tokamak.price && statsManager.autoReplacing) 
				{
					statsManager.money -= statsManager.tokamak.price;
					gui.UpdateTexts ("MoneyText");
					lifetime = statsManager.tokamak.lifeTime;
					UpdateLifeBar ();
				}

				yield return new WaitForSeconds (1f);
			}
		}
	}

	public void UpdateLifeBar()
	{
		// For example lifetime 45 of 60 gives 0.75, so x position -3.125 and x scale 0.75.
		lifeTimebarTimer = (float)lifetime / (float)statsManager.tokamak.lifeTime;
		barPosition = Vector2.Lerp (barEmptyPosition, barFullPosition, lifeTimebarTimer);
		barScale = Vector2.Lerp (Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
