/*
 * Runs a heat source that, while its inherited lifetime counter is above zero, adds heat to every
 * non-null generator listed by the UniversalPlantManager on the same object once per second and
 * counts lifetime down by one. When lifetime reaches zero the sprite switches to inactiveColor and
 * heat stops. The player can renew it by tapping it, which charges the stellarator price and
 * refills lifetime. With research slot 25 unlocked and auto-replacing on, the coroutine renews it
 * itself. Awake takes shared StatsManager, ResearchGUI and GUI from the main camera and subscribes
 * to TouchEvents.OnTouch, and OnDestroy unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stellerator : Building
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
		// Lifetime starts full, so the building is active from its first tick.
		lifetime = statsManager.stellarator.lifeTime;

		// The life bar slides in x from -12.5 (empty) to 0 (full) and keeps y fixed.
		barEmptyPosition = new Vector2 (-12.5f, -12.8f);
		barFullPosition = new Vector2 (0f, -12.8f);

		myCollider = GetComponent<Collider2D>();

		// The event is static, so OnDestroy must remove this handler or the event keeps calling a
		// destroyed object.
		TouchEvents.OnTouch += OnTouch;
	}

	private void OnDestroy()
	{
		TouchEvents.OnTouch -= OnTouch;
	}

	private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
	{
		// A tap renews only when the finger lifts without dragging, the touch began outside UI,
		// the hit collider is this one, the building is spent, and neither build nor delete mode
		// is on. The canTouch parameter hides the field of the same name.
		if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == this.gameObject.GetComponent<Collider2D>() && !touchMoved && lifetime <= 0 && !gui.buildMode && !gui.deleteMode)
		{
			if (statsManager.money >= statsManager.stellarator.price)
			{
				spriteRenderer.color = activeColor;
				statsManager.money -= statsManager.stellarator.price;
				gui.UpdateTexts("MoneyText");
				lifetime = statsManager.stellarator.lifeTime;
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
		while (true) 
		{
			if (lifetime > 0)
			{
				spriteRenderer.color = activeColor;

				foreach (GameObject g in plantManager.generators)
				{
					if (g != null)
					{
						// Heat is split across generatorsAmount, for example heatProduction 100
						// with 4 generators gives 25 to each.
						g.GetComponent<Generator1> ().AddHeat (statsManager.stellarator.heatProduction / plantManager.generatorsAmount, gameObject); 
					}
				}

				// The bar shows the value before this tick's decrement.
				UpdateLifeBar ();
				lifetime--;

				yield return new WaitForSeconds (1f);
				// Generator positions are rechecked only after the one-second wait.
				plantManager.CheckPositions ();
			}
			else
			{
				spriteRenderer.color = inactiveColor;

				// Auto-renewal takes the same price as a tap but plays no sound.
				if (researchGUI.unlockedTech [25] == 1 && statsManager.money >= statsManager.stellarator.price &&  statsManager.autoReplacing) 
				{
					statsManager.money -= statsManager.stellarator.price;
					gui.UpdateTexts ("MoneyText");
					lifetime = statsManager.stellarator.lifeTime;
					UpdateLifeBar ();
				}

				yield return new WaitForSeconds (1f);
			}
		}
	}

	public void UpdateLifeBar()
	{
		// For example lifetime 30 of 60 gives 0.5, so position (-6.25, -12.8) and scale (0.5, 1).
		// Vector2.up to Vector2.one grows only the x scale.
		lifeTimebarTimer = (float)lifetime / (float)statsManager.stellarator.lifeTime;
		barPosition = Vector2.Lerp (barEmptyPosition, barFullPosition, lifeTimebarTimer);
		barScale = Vector2.Lerp (Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
