/*
 * Connects the Heyzap ad SDK to the game. It starts the SDK, prefetches a rewarded ad, and shows
 * or hides a bottom banner. Each of the three Show*Ad methods registers a display listener that
 * forwards SDK state strings to RewardedAdCallbacks with a fixed tag, and that tag decides the
 * reward. Update copies GameData.data.bannerShow into showBanner every frame and turns it into
 * statsManager.bannerBonus. All collaborators are sibling components on the same GameObject.
 */
using UnityEngine;
using Heyzap;

public class ADS_Manager : MonoBehaviour
{
	public string publisher;
	RewardedAdsController rewardedAdsController;
	GUI gui;
	StatsManager statsManager;
	SavingScript savingScript;
	Octopus octopus;
	/// <summary>
	/// Overwritten every frame in Update, so ShowBottomBanner always reads the current GameData
	/// setting.
	/// </summary>
	bool showBanner = true;


	void Awake()
	{
		// Every reference comes from this GameObject; a missing component leaves its field null,
		// and the first call through it later throws.
		gui = GetComponent<GUI> ();
		statsManager = GetComponent<StatsManager> ();
		rewardedAdsController = GetComponent <RewardedAdsController>();
		savingScript = GetComponent<SavingScript> ();
		octopus = GetComponent<Octopus>();
	}

	void Start()
	{
		HeyzapAds.Start (publisher, HeyzapAds.FLAG_NO_OPTIONS);
		// Prefetches under the Tesla_Ad tag, while the show methods check IsAvailable without a
		// tag.
		HZIncentivizedAd.Fetch ("Tesla_Ad");
	}

	void Update()
	{
		showBanner = GameData.data.bannerShow;
		// The bonus is 0 while banners are enabled and 1 once they are turned off.
		if (showBanner) {
			statsManager.bannerBonus = 0;
		} else {
			statsManager.bannerBonus = 1;
		}
	}

    // Show bottom banner button
    public void ShowBottomBanner ()
	{
		// The banner is also skipped while gui reports any panel open.
		if (showBanner && !gui.somePanelOpen) {
			HZBannerAd.ShowWithOptions (new HZBannerShowOptions () { Position = HZBannerShowOptions.POSITION_BOTTOM });
		}

    }

	// Load bottom banner button
	public void ReloadBottomBanner()
	{
		// Destroys and recreates the banner, without checking showBanner or somePanelOpen.
		HZBannerAd.Destroy ();
		HZBannerAd.ShowWithOptions (new HZBannerShowOptions () {Position = HZBannerShowOptions.POSITION_BOTTOM});
	}

    // Hide bottom banner button
    public void HideBottomBanner()
	{
		HZBannerAd.Hide ();

    }

	//Show Tesla rewarded ad button
	public void ShowTeslaAd()
	{
		if (HZIncentivizedAd.IsAvailable ()) {
			// The SDK-supplied adTag is ignored and the fixed string is passed instead, so this
			// button's reward branch runs. The listener is set before Show so it receives that
			// showing's states.
			HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
				RewardedAdCallbacks (adState, "Tesla_Ad");
			};

			HZIncentivizedAd.SetDisplayListener (listener);
			HZIncentivizedAd.Show ();

		} else {
			// ShowMessage is a coroutine, so it must be started rather than called.
			StartCoroutine (gui.ShowMessage ("ERROR! CAN'T SHOW AD"));
		}
	}

	//Show More Production rewarded ad button
	public void ShowMoreProductionAd()
	{
		if (HZIncentivizedAd.IsAvailable ()) {
			HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
				RewardedAdCallbacks (adState, "Production_Ad");
			};

			HZIncentivizedAd.SetDisplayListener (listener);
			HZIncentivizedAd.Show ();

		} else {
			StartCoroutine (gui.ShowMessage ("ERROR! CAN'T SHOW AD"));
		}
	}

	//Show Octopus Ad.
	public void ShowOctopusAd()
	{
		if (HZIncentivizedAd.IsAvailable ()) {
			HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
				RewardedAdCallbacks (adState, "Octopus_Ad");
			};

			HZIncentivizedAd.SetDisplayListener (listener);
			HZIncentivizedAd.Show ();

		} else {
			StartCoroutine (gui.ShowMessage ("ERROR! CAN'T SHOW AD"));
		}
	}


	//Rewarded Ads Controller
	private void RewardedAdCallbacks(string adState, string adTag) {
		// Only a completed view grants a reward, chosen by the tag the listener passed.
		if (adState.Equals ("incentivized_result_complete")) {
			switch (adTag) {
			case "Tesla_Ad":
				rewardedAdsController.teslaActive = false;
				rewardedAdsController.rewardBool = true;
				statsManager.money += rewardedAdsController.teslaReward;
				StartCoroutine (gui.ShowMessage ("+ " + gui.IntegerSystem (rewardedAdsController.teslaReward, true)));
				// Resets the Tesla timer to a random float between 240 and 300.
				statsManager.teslaTimer = Random.Range(240f,300f);
				StartCoroutine (rewardedAdsController.TeslaBonusCoroutine ());
				// Saves after the money and timer change.
				savingScript.SaveAllData ();
				rewardedAdsController.teslaPanelAnim.SetTrigger ("Hide");
				break;

			case "Production_Ad":
				rewardedAdsController.moreProdPanelAnim.SetTrigger ("Hide");
				StartCoroutine (rewardedAdsController.MoreProductionCoroutine ());
				// The coefficient is set before saving so the saved data includes it.
				statsManager.moneyCoef = 0.2f;
				savingScript.SaveAllData ();
				break;

			case "Octopus_Ad":
				octopus.AdButtonReward ();
				break;
			}
		}

		// An interrupted view only shows a message and grants nothing.
		if (adState.Equals ("incentivized_result_incomplete")) {
			switch (adTag) {
			case "Tesla_Ad":
				StartCoroutine (gui.ShowMessage ("AD STOPPED, TESLA CAN'T GIVE YOU A REWARD"));
				break;

			case "Production_Ad":
				StartCoroutine (gui.ShowMessage ("AD STOPPED, I CAN'T GIVE YOU A REWARD"));
				break;

			case "Octopus_Ad":
				StartCoroutine (gui.ShowMessage ("AD STOPPED, I CAN'T GIVE YOU A REWARD"));
				break;
			}
		}

		if (adState.Equals ("show")) {
			// A time scale of 0 freezes scaled game time while the ad is on screen; hide sets it
			// back to 1.
			Time.timeScale = 0;
		}

		if (adState.Equals ("hide")) {
			Time.timeScale = 1;
		}

		if (adState.Equals ("click")) {

		}

		if (adState.Equals ("failed")) {
			StartCoroutine (gui.ShowMessage ("ERROR! CAN'T SHOW AD"));
		}

		if (adState.Equals ("available")) {
		}
	}
}
