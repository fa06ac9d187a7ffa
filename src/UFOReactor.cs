/*
 * Runs a heat source that, while its inherited lifetime counter is above zero, adds heat each
 * second to every non-null generator in the UniversalPlantManager on the same object and lowers
 * lifetime by one. At zero the sprite turns inactiveColor and heat stops. A tap on the spent
 * building pays the ufoReactor price and refills lifetime. With research slot 27 unlocked and
 * auto-replacing on, the coroutine does the same whenever money allows. Shared managers are taken
 * from the main camera in Awake, which subscribes to TouchEvents.OnTouch, and OnDestroy
 * unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UFOReactor : Building 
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
		// Lifetime begins full, so heat flows from the first tick.
		lifetime = statsManager.ufoReactor.lifeTime;

		// Local bar positions for empty and full, differing only in x.
		barEmptyPosition = new Vector2 (-12.5f, -12.8f);
		barFullPosition = new Vector2 (0f, -12.8f);

		myCollider = GetComponent<Collider2D>();

		// The static event holds this handler until OnDestroy removes it.
		TouchEvents.OnTouch += OnTouch;
	}

	private void OnDestroy()
	{
		TouchEvents.OnTouch -= OnTouch;
	}

	private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
	{
		// Renewal by tap requires an undragged lift on this collider that began outside UI, a
		// spent building, and no build or delete mode.
		if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == this.gameObject.GetComponent<Collider2D>() && !touchMoved && lifetime <= 0 && !gui.buildMode && !gui.deleteMode)
		{
			if (statsManager.money >= statsManager.ufoReactor.price)
			{
				spriteRenderer.color = activeColor;
				statsManager.money -= statsManager.ufoReactor.price;
				gui.UpdateTexts("MoneyText");
				lifetime = statsManager.ufoReactor.lifeTime;
				sound.PlaceFrameAndRenewSound();
			}
			else
			{
				StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
			}
		}
	}

	void Start ()
	{
		StartCoroutine (ExportHeat ());
	}

	IEnumerator ExportHeat()
	{		
		// Every pass waits one second, pacing heat, countdown and auto-renewal.
		while (true) 
		{
			if (lifetime > 0)
			{
				spriteRenderer.color = activeColor;

				foreach (GameObject g in plantManager.generators)
				{
					if (g != null)
					{
					// For example heatProduction 200 over 5 generators gives 40 each.
					g.GetComponent<Generator1> ().AddHeat (statsManager.ufoReactor.heatProduction / plantManager.generatorsAmount, gameObject); 
					}
				}

				// The bar is drawn from lifetime before the decrement below.
				UpdateLifeBar ();
				lifetime--;

				yield return new WaitForSeconds (1f);
				plantManager.CheckPositions ();
			}
			else
			{
				spriteRenderer.color = inactiveColor;

				// Auto-renewal charges like a tap but without sound.
				if (researchGUI.unlockedTech [27] == 1 && statsManager.money >= statsManager.ufoReactor.price &&  statsManager.autoReplacing) 
				{
					statsManager.money -= statsManager.ufoReactor.price;
					gui.UpdateTexts ("MoneyText");
					lifetime = statsManager.ufoReactor.lifeTime;
					UpdateLifeBar ();
				}

				yield return new WaitForSeconds (1f);
			}
		}
	}

	public void UpdateLifeBar()
	{
		// For example lifetime 20 of 80 gives 0.25, so x position -9.375 and x scale 0.25.
		lifeTimebarTimer = (float)lifetime / (float)statsManager.ufoReactor.lifeTime;
		barPosition = Vector2.Lerp (barEmptyPosition, barFullPosition, lifeTimebarTimer);
		barScale = Vector2.Lerp (Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
