/*
 * Shows a rate-us prompt once, after a delay, unless the player has already rated. After the
 * player rates, it plays a scripted octopus animation. Start launches RateCoroutine, which waits
 * 90–150 s (360 s when no DateString key exists), then polls every 5 s until no panel is open.
 * Rate stores the rated flag and runs GiveBiscuitsCorotuine, which swaps the quote objects and
 * tweens them with DOTween, finally restoring the standard quote.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;

public class RateUsPanel : MonoBehaviour
{
	GUI gui;
	public GameObject octopus;
	public GameObject octopusStandardQuote;
	public GameObject octopusNomNomQuote;
	public TextMeshProUGUI nomNomText;
	public TextMeshProUGUI moarText;

	/// <summary>
	/// These four values feed DOPunchRotation on the z axis: punch strength, duration, vibrato and
	/// elasticity.
	/// </summary>
	public float punch = 100;
	public float time = 3;
	public int vibrato = 15;
	public float elasticity = 3;

	void Awake()
	{
		gui = GetComponent<GUI> ();
	}

	void Start()
	{
		StartCoroutine (RateCoroutine ());
	}

	public void Rate()
	{
		gui.RateUsPanelHide ();
		gui.Rate ();
		StartCoroutine (GiveBiscuitsCorotuine ());
		// RateCoroutine checks this flag; GetInt returns 0 for a missing key, so new players still
		// get the prompt.
		PlayerPrefs.SetInt ("rated", 1);
	}

	IEnumerator RateCoroutine()
	{
		if (PlayerPrefs.GetInt ("rated") > 0) yield break;
		// This local shadows the time field, which stays reserved for the punch tween.
		float time = Random.Range(90f,150f);
		if (!PlayerPrefs.HasKey ("DateString")) time = 360;
		yield return new WaitForSeconds (time);
		while (gui.somePanelOpen) yield return new WaitForSeconds (5);
		gui.RateUsPanelShow ();
	}

	IEnumerator GiveBiscuitsCorotuine()
	{
		ResearchGUI researchGUI = GetComponent<ResearchGUI> ();
		// Visible during the animation; it is hidden at the end only if unlockedTech[2] is 0.
		researchGUI.newOfferButton.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		//show panel with octopus
		octopusStandardQuote.SetActive (false);
		octopusNomNomQuote.SetActive (true);
		// Starts at zero scale so the DOScale tween later grows it in.
		octopusNomNomQuote.transform.localScale = Vector3.zero;
		nomNomText.enabled = true;
		moarText.enabled = false;
		nomNomText.text = " ";
		yield return new WaitForSeconds (0.5f);
		//camera focus
		Camera.main.transform.DOMove (new Vector3 (octopus.transform.position.x, octopus.transform.position.y, Camera.main.transform.position.z), 0.5f).SetEase (Ease.OutQuad);
		yield return new WaitForSeconds (0.7f);
		//show octopus quote
		octopusNomNomQuote.transform.DOScale (Vector3.one, 0.2f).SetEase (Ease.OutBack);
		yield return new WaitForSeconds (0.5f);
		//text animation
		string message = "NOM NOM" + "\n" + " NOM ...";
		// Characters without a yield update within the same frame, so text appears in jumps.
		// Tracing the message: the first pause shows "NOM ", the next "NOM NOM\n ", then "NOM
		// NOM\n NOM ", each for 0.4 s, then each dot follows after 0.15 s.
		for (int i = 1; i < message.Length; i++)
		{
			nomNomText.text = message.Substring (0, i + 1);
			if (message [i] == ' ') {
				yield return new WaitForSeconds (0.4f);
			} 
			if (message [i] == '.') {
				yield return new WaitForSeconds (0.15f);
			}
		}
		yield return new WaitForSeconds (1);
		//close octopus quote
		octopusNomNomQuote.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);
		yield return new WaitForSeconds (0.5f);
		//show new panel with biscuits and octo
		nomNomText.enabled = false;
		moarText.enabled = true;
		octopusNomNomQuote.transform.DOScale (Vector3.one, 0.2f).SetEase (Ease.OutBack);
		octopusNomNomQuote.transform.DOPunchRotation (new Vector3 (0, 0, punch), time, vibrato, elasticity);
		yield return new WaitForSeconds (2.5f);
		//close panel
		octopusNomNomQuote.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);
		yield return new WaitForSeconds (0.6f);
		// The button stays visible if that tech entry is already nonzero.
		if (researchGUI.unlockedTech [2] == 0) {
			researchGUI.newOfferButton.SetActive (false);
		}
		octopusNomNomQuote.SetActive (false);
		octopusStandardQuote.SetActive (true);
		octopusStandardQuote.transform.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
	}
}
