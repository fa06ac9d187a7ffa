/*
 * A building that sends heat to the generators listed by its UniversalPlantManager while its
 * lifetime lasts, counting down once a second. When spent, it turns inactiveColor. A tap then
 * renews it for the panel's price. Auto-renewal happens instead when unlockedTech[6] is 1, money
 * suffices and autoReplacing is on. The life bar shrinks and slides with the remaining fraction.
 */
using UnityEngine;
using System.Collections;

public class SolarPanel : Building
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

	void Awake ()
	{
		plantManager = GetComponent<UniversalPlantManager> ();
		statsManager = Camera.main.GetComponent<StatsManager> ();
		spriteRenderer = GetComponent<SpriteRenderer> ();
		researchGUI = Camera.main.GetComponent<ResearchGUI> ();
		sound = Sound.Instance;
		gui = Camera.main.GetComponent<GUI> ();
		lifetime = statsManager.solarPanel.lifeTime;
		barEmptyPosition = new Vector2 (-12.5f, -12.8f);
		barFullPosition = new Vector2 (0, -12.8f);
		myCollider = GetComponent<Collider2D> ();

		// TouchEvents.OnTouch is static, so OnDestroy must unsubscribe or the event keeps calling
		// into the destroyed panel.
		TouchEvents.OnTouch += OnTouch;
	}

	void OnDestroy ()
	{
		TouchEvents.OnTouch -= OnTouch;
	}

	/// <summary>
	/// The canTouch parameter hides the field of the same name. A renewal needs an ended, undragged
	/// touch on this collider, a spent panel, and neither build nor delete mode.
	/// </summary>
	void OnTouch (Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
	{
		if (touch.phase == TouchPhase.Ended && canTouch == true) {
			if (hit && hit == gameObject.GetComponent<Collider2D> () && touchMoved == false) {
				if (lifetime <= 0 && gui.buildMode == false && gui.deleteMode == false) {
					if (statsManager.money >= statsManager.solarPanel.price) {
						spriteRenderer.color = activeColor;
						statsManager.money -= statsManager.solarPanel.price;
						gui.UpdateTexts ("MoneyText");
						lifetime = statsManager.solarPanel.lifeTime;
						sound.PlaceFrameAndRenewSound ();
					} else {
						StartCoroutine (gui.ShowMessage (StatsManager.languageManager.GetTextValue ("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper ()));
					}
				}
			}
		}
	}

	void Start ()
	{
		StartCoroutine (ExportHeat ());
	}

	IEnumerator ExportHeat ()
	{
		while (true) {
			if (lifetime > 0) {
				spriteRenderer.color = activeColor;
				for (int i = 0; i < plantManager.generators.Count; i++) {
					if (plantManager.generators [i] != null) {
						// Heat is split evenly, e.g. production 12 over 4 generators gives 3 each;
						// null entries are skipped but still count in generatorsAmount.
						plantManager.generators [i].GetComponent<Generator1> ().AddHeat (statsManager.solarPanel.heatProduction / (plantManager.generatorsAmount), gameObject);
					}
				}
				UpdateLifeBar ();
				lifetime -= 1;
				yield return new WaitForSeconds (1f);
				plantManager.CheckPositions ();
			} else {
				spriteRenderer.color = inactiveColor;
				if (researchGUI.unlockedTech [6] == 1) {
					// Without braces this if guards the next one, so auto-renewal needs both
					// enough money and autoReplacing.
					if (statsManager.money >= statsManager.solarPanel.price)
					if (statsManager.autoReplacing == true) {
						statsManager.money -= statsManager.solarPanel.price;
						gui.UpdateTexts ("MoneyText");
						lifetime = statsManager.solarPanel.lifeTime;
						UpdateLifeBar ();
					}
				}
				yield return new WaitForSeconds (1f);
			}

		}
	}



	Vector2 barEmptyPosition;
	Vector2 barFullPosition;

	public void UpdateLifeBar ()
	{
		// E.g. lifetime 30 of 60 gives 0.5, so the bar sits at (-6.25, -12.8) with scale (0.5, 1).
		lifeTimebarTimer = (float)(lifetime) / (float)(statsManager.solarPanel.lifeTime);
		barPosition=Vector2.Lerp (barEmptyPosition, barFullPosition, lifeTimebarTimer);
		barScale = Vector2.Lerp (Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
