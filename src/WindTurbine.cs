/*
 * Drives one placed wind turbine through the inherited lifetime counter. A coroutine started in
 * Start ticks once per second: it spends one unit of lifetime per tick and moves the life bar.
 * Once the counter is spent, the turbine waits to be bought again, either from the static touch
 * event handler or by the coroutine itself. Prices, output and money come from the StatsManager on
 * the main camera, which the turbine shares with other objects.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Wind turbine: adds power by itself each second while its lifetime lasts, with no generators;
/// renewed by tap or, with research 3 and auto-replace on, by itself when spent.
/// </summary>
public class WindTurbine : Building
{
	StatsManager statsManager;
	ResearchGUI researchGUI;
	Sound sound;
	public GameObject lifeBar;
	public Color inactiveColor;
	public Color activeColor;
	Vector2 barPosition;
	Vector2 barScale;
	SpriteRenderer spriteRenderer;
	GUI gui;
	/// <summary>
	/// Fraction of lifetime left, from 0 to 1, used to place and size the life bar.
	/// </summary>
	float lifeTimebarTimer;

	void Awake ()
	{
		statsManager = Camera.main.GetComponent<StatsManager> ();
		spriteRenderer = GetComponent<SpriteRenderer> ();
		researchGUI = Camera.main.GetComponent<ResearchGUI> ();
		sound = Sound.Instance;
		gui = Camera.main.GetComponent<GUI> ();
		// The turbine starts with a full lifetime, so it produces from the first tick.
		lifetime = statsManager.windTurbine.lifeTime;
		// Local positions of the bar when empty and when full. UpdateLifeBar interpolates between
		// them.
		barEmptyPosition = new Vector2 (-12.5f, -12.8f);
		barFullPosition = new Vector2 (0, -12.8f);

		// The event is static, so OnDestroy must unsubscribe or a destroyed turbine would still
		// receive touches.
		TouchEvents.OnTouch += OnTouch;
	}

	void OnDestroy ()
	{
		TouchEvents.OnTouch -= OnTouch;
	}

	void OnTouch (Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
	{
		// A renewal needs all of these: a finished touch that did not drag, aimed at this
		// collider, on a spent turbine, with neither build nor delete mode on. A running turbine
		// cannot be renewed by tapping.
		if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == gameObject.GetComponent<Collider2D> () && !touchMoved
			&& lifetime <= 0 && !gui.buildMode && !gui.deleteMode) {
			if (statsManager.money >= statsManager.windTurbine.price) {
				spriteRenderer.color = activeColor;
				statsManager.money -= statsManager.windTurbine.price;
				gui.UpdateTexts ("MoneyText");
				// The bar is not redrawn here. The next tick of ProducePower redraws it before
				// spending lifetime.
				lifetime = statsManager.windTurbine.lifeTime;
				sound.PlaceFrameAndRenewSound ();
			} else {
				StartCoroutine (gui.ShowMessage (StatsManager.languageManager.GetTextValue ("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper ()));
			}
		}
	}

	void Start ()
	{
		StartCoroutine (ProducePower ());
	}

	IEnumerator ProducePower ()
	{
		while (true) {
			// The bar is drawn before the decrement. With a lifeTime of 60, power is added 60
			// times while the bar shows 60/60 down to 1/60.
			if (lifetime > 0) {
				spriteRenderer.color = activeColor;
				statsManager.AddPower (statsManager.windTurbine.powerProduction);
				UpdateLifeBar ();
				lifetime -= 1;
			} else {
				spriteRenderer.color = inactiveColor;
				// Auto-renewal is tried once per tick while the turbine is spent. If money falls
				// short, it is tried again one second later.
				if (researchGUI.unlockedTech [3] == 1 && statsManager.money >= statsManager.windTurbine.price && statsManager.autoReplacing) {
					statsManager.money -= statsManager.windTurbine.price;
					gui.UpdateTexts ("MoneyText");
					lifetime = statsManager.windTurbine.lifeTime;
					UpdateLifeBar ();
				}
			}
			yield return new WaitForSeconds (1f);
		}
	}

	Vector2 barEmptyPosition;
	Vector2 barFullPosition;

	public void UpdateLifeBar ()
	{
		// With lifetime 30 of 60 the ratio is 0.5: the bar sits at x -6.25 and its scale is (0.5,
		// 1), so only its width shrinks.
		lifeTimebarTimer = (float)(lifetime) / (float)(statsManager.windTurbine.lifeTime);
		barPosition = Vector2.Lerp (barEmptyPosition, barFullPosition, lifeTimebarTimer);
		barScale = Vector2.Lerp (Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
