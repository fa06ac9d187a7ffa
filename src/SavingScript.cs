/*
 * Saves and loads game state through PlayerPrefs. Awake caches sibling components, and Start
 * launches an autosave loop. The loop waits until the stats and building systems both report
 * loaded, requests notifications, saves after 5 seconds and then every 30 seconds. Pausing the app
 * saves, and resuming can reopen the time-away panel. The remaining methods are typed PlayerPrefs
 * wrappers: vectors are split into one float key per component, and doubles are stored as
 * round-trip strings.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class SavingScript : MonoBehaviour
{
	StatsManager statsManager;
	BuildingSystem buildingSystem;
	ResearchGUI researchGUI;
	UpgradeGUI upgradeGUI;
	BuildGUI buildGUI;
	GUI gui;
	SocialPlatforms socialPlatforms;
	Notifications notifications;
	ADS_Manager adsManager;
	/// <summary>
	/// Every dependency is looked up on this same GameObject, so those components must sit beside
	/// this one.
	/// </summary>
	void Awake ()
	{
		statsManager = GetComponent<StatsManager> ();
		buildingSystem = GetComponent<BuildingSystem> ();
		researchGUI = GetComponent<ResearchGUI> ();
		gui = GetComponent<GUI> ();
		upgradeGUI = GetComponent<UpgradeGUI> ();
		buildGUI = GetComponent<BuildGUI> ();
		socialPlatforms = GetComponent<SocialPlatforms> ();
		notifications = GetComponent<Notifications> ();
		adsManager = GetComponent<ADS_Manager> ();
	}
	/// <summary>
	/// A timeScale of 0 also stalls scaled waits such as WaitForSeconds, so the autosave loop
	/// pauses while the game is hidden.
	/// </summary>
	void OnHideUnity (bool isGameShown)
	{
		if (isGameShown == false) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
	void Start ()
	{
		StartCoroutine (SavingCoroutine ());
	}
	void OnApplicationQuit ()
	{

	}
	/// <summary>
	/// Going to background saves. Resuming within the first 60 seconds of runtime does nothing.
	/// Otherwise the panel opens only when secondsDifference, read after LoadTime, exceeds 60.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus == true) {
			SaveAllData ();
		} else if (Time.realtimeSinceStartup > 60) {
			statsManager.LoadTime ();
			if (statsManager.secondsDifference > 60) {
				Debug.Log ("Time Load Pause");
				statsManager.LoadData ();
				statsManager.chronoPanel.SetActive (true);
				adsManager.HideBottomBanner ();
				statsManager.chronoPanelAnim.SetTrigger ("Open");
				statsManager.chronoPanelOpen = true;
				gui.UpdateChronoPanelTexts ();
				statsManager.chronoPanelOpen = true;
			}
		}
	}

	/// <summary>
	/// Returns without writing anything until both load flags are set. The save time is written as
	/// ToBinary text because PlayerPrefs has no long type.
	/// </summary>
	public void SaveAllData ()
	{
		if (StatsManager.STATS_LOADED == false || BuildingSystem.BUILDINGS_SYSTEM_LOADED == false)
		{
			return;
		}
		if (PlayerPrefs.GetInt ("prestidge_load") == 1) {
			PlayerPrefs.SetInt ("prestidge_load", 0);
		}
		PlayerPrefs.SetString ("DateString", System.DateTime.Now.ToBinary ().ToString ());
		researchGUI.Save ();
		buildingSystem.Save ();
		statsManager.SaveData ();
		notifications.RequestNotifications ();
		socialPlatforms.PostScoreToLeaderBoard ();
	}

	public IEnumerator SavingCoroutine ()
	{
		while (!StatsManager.STATS_LOADED || !BuildingSystem.BUILDINGS_SYSTEM_LOADED) {
			yield return new WaitForSeconds (1f);
		}
			
		notifications.RequestNotifications ();
		bool firstTime = true;
		// The first save comes 5 seconds after loading, then one every 30 seconds, and only while
		// GameData.dataLoaded is true.
		while (true) {

			if (firstTime == true) {
				firstTime = false;
				yield return new WaitForSeconds (5);
			} else {
				yield return new WaitForSeconds (30);
			}
			if (GameData.dataLoaded == true) {
				Debug.Log ("AUTOSAVE");
				SaveAllData ();
		}
		}
	}
	/// <summary>
	/// A name such as "cam" writes camX, camY and camZ, and a missing key reads back as 0.
	/// SaveVector2 with the same name shares camX and camY.
	/// </summary>
	public void SaveVector3 (string Name, Vector3 Value)
	{

		PlayerPrefs.SetFloat (Name + "X", Value.x);
		PlayerPrefs.SetFloat (Name + "Y", Value.y);
		PlayerPrefs.SetFloat (Name + "Z", Value.z);
	}

	public Vector3 LoadVector3 (string Name)
	{
		return new Vector3 (PlayerPrefs.GetFloat (Name + "X"), PlayerPrefs.GetFloat (Name + "Y"), PlayerPrefs.GetFloat (Name + "Z"));
	}

	public void SaveVector2 (string Name, Vector2 Value)
	{

		PlayerPrefs.SetFloat (Name + "X", Value.x);
		PlayerPrefs.SetFloat (Name + "Y", Value.y);
	}

	public Vector2 LoadVector2 (string Name)
	{
		return new Vector2 (PlayerPrefs.GetFloat (Name + "X"), PlayerPrefs.GetFloat (Name + "Y"));
	}

	public string LoadNamewithoutVector2 (string name)
	{
		return PlayerPrefs.GetString (name);

	}



	public void SaveDateTime (string Name, DateTime Value)
	{

		PlayerPrefs.SetString (Name, Value.ToString());
	}

	/// <summary>
	/// Returns DateTime.Now when the stored text cannot be parsed as a date.
	/// </summary>
	public DateTime LoadDateTime (string Name)
	{
		try{
		return Convert.ToDateTime (PlayerPrefs.GetString (Name));}
		catch(FormatException){
			return DateTime.Now;
		}
	}

	public void SaveFloat (string Name, float Value)
	{

		PlayerPrefs.SetFloat (Name, Value);
	}

	public float LoadFloat (string Name)
	{
		return PlayerPrefs.GetFloat (Name);
	}
	public void SaveString (string Name, string Value)
	{

		PlayerPrefs.SetString (Name, Value);
	}

	public string LoadString (string Name)
	{
		return PlayerPrefs.GetString (Name);
	}
	public void SaveInt (string Name, int Value)
	{

		PlayerPrefs.SetInt (Name, Value);
	}

	public int LoadInt (string Name)
	{
		return PlayerPrefs.GetInt (Name);
	}

	/// <summary>
	/// The "R" format round-trips the exact double. LoadDouble yields 0 when parsing fails, because
	/// TryParse sets its out value to 0.
	/// </summary>
	public void SaveDouble (string Name, double Value)
	{

		PlayerPrefs.SetString (Name, Value.ToString ("R"));
	}

	public double LoadDouble (string Name)
	{
		double result=0;
		Double.TryParse (PlayerPrefs.GetString (Name),out result);
		return result;

	}

}
