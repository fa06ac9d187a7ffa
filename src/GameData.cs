/*
 * Holds the player's building grid, unlocked techs and areas, banner flag and offers value in one
 * scene-wide instance reachable through GameData.data, and fills them at startup from one of three
 * sources. Awake blanks the 120×120 grids and then picks one route, in this priority: a prestige
 * reset load, the PlayerPrefs-based NewPlayerData format, or the older BinaryFormatter files on
 * disk. The file route tries up to three .dat files in an order set by which files exist and which
 * is newer, and each successful loader overwrites all of its fields. Every load route ends by
 * setting dataLoaded and widening a 27- or 31-entry tech array to 32.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using GameAnalyticsSDK;

public class GameData : MonoBehaviour {

    /// <summary>
    /// Awake sets this to the instance that woke most recently, and other scripts reach the loaded
    /// state through it; it stays null until some GameData has woken.
    /// </summary>
    public static GameData data = null;


    /// <summary>
    /// Each cell is indexed [x + 60, y + 60]; Awake sets every cell to -1 before any save is
    /// applied.
    /// </summary>
    public int[,] buildingPos = new int[120, 120];
    /// <summary>
    /// Same indexing as buildingPos; Awake sets every cell to 0.
    /// </summary>
    public double[,] buildingLifeTime = new double[120, 120];
    public int offersInt;
    public List<Building> buildingsScripts;
    public int[] unlockedTechs = new int[32];
    public int[] unlockedAreas = new int[9];
    public bool bannerShow = true;

    /// <summary>
    /// Awake captures these from buildingPos and buildingLifeTime, and ResetBuildingPos points the
    /// live fields back at them.
    /// </summary>
    private double[,] resBuildingLifeTime;
    private int[,] resBuildingPos;

    public const string NEW_SAVE_KEY = "newData";
    public NewPlayerData newData;

    /// <summary>
    /// Every load route sets this when it finishes, whether or not any save was actually read.
    /// </summary>
    public static bool dataLoaded;

    void Awake() {
        data = this;
        for (int i = 0; i < 120; i++) {
            for (int j = 0; j < 120; j++) {
                buildingPos[i, j] = -1;
                buildingLifeTime[i, j] = 0;
            }
        }
        resBuildingPos = buildingPos;
        resBuildingLifeTime = buildingLifeTime;
        // A stored prestidge_load of 1 takes priority over everything else; a missing key reads as
        // 0, so a fresh install falls through to the save checks.
        if(PlayerPrefs.GetInt("prestidge_load") == 1) {
            ResetLoad();
        } else {
            // The PlayerPrefs save is preferred over the disk files; Load runs only when no
            // NEW_SAVE_KEY entry exists.
            if(PlayerPrefs.HasKey(NEW_SAVE_KEY)) {
                NewLoad();
            } else {
                Load();                
            }
        }
    }

    /// <summary>
    /// Reassigns the live grids to the arrays Awake captured; this method allocates nothing and
    /// clears no cells itself.
    /// </summary>
    public void ResetBuildingPos() {
        buildingPos = resBuildingPos;
        buildingLifeTime = resBuildingLifeTime;
    }

    /// <summary>
    /// Copies the tech, area, banner and offers fields into newData and writes it under
    /// NEW_SAVE_KEY. The building list is not filled here, so whatever
    /// newData.buildingsSerializable already holds is what gets saved.
    /// </summary>
    public void NewSave() {
        newData.unlockedTechs = unlockedTechs;
        newData.unlockedAreas = unlockedAreas;
        newData.bannerShow = bannerShow;
        newData.offersInt = offersInt;

        Serializer.SavetoPlayerPrefs(NEW_SAVE_KEY, newData);
    }

    /// <summary>
    /// Reads NewPlayerData from PlayerPrefs, rebuilds the grids from its sparse building list and
    /// replaces the tech, area, banner and offers fields. With no stored key, those fields keep
    /// their current values.
    /// </summary>
    public void NewLoad() {
        if(PlayerPrefs.HasKey(NEW_SAVE_KEY)) {
            newData = Serializer.LoadfromPlayerPrefs<NewPlayerData>(NEW_SAVE_KEY);
            PopulateBuildings(newData);
            unlockedTechs = newData.unlockedTechs;
            unlockedAreas = newData.unlockedAreas;
            bannerShow = newData.bannerShow;
            offersInt = newData.offersInt;
        }

        dataLoaded = true;
        // Tech arrays of exactly 27 or 31 entries are widened to 32. For example, 27 entries are
        // copied to indices 0–26 and indices 27–31 become 0; any other length, including 32, is
        // left as it is.
        if(unlockedTechs.Length == 27 || unlockedTechs.Length == 31) {
            int[] tempArray = unlockedTechs;
            unlockedTechs = new int[32];
            for(int i = 0; i < 32; i++) {
                if(tempArray.Length > i) {
                    unlockedTechs[i] = tempArray[i];
                } else {
                    unlockedTechs[i] = 0;
                }
            }
        }
    }

    /// <summary>
    /// On the prestige route, the stored save supplies only the banner flag and, as a fallback,
    /// area 8. Area unlocks otherwise come from MyIAPManager.purchasedMaps, and buildings, techs
    /// and offers are not read from the save.
    /// </summary>
    public void ResetLoad() {
        if(PlayerPrefs.HasKey(NEW_SAVE_KEY)) {
            NewPlayerData temp = Serializer.LoadfromPlayerPrefs<NewPlayerData>(NEW_SAVE_KEY);
            bannerShow = temp.bannerShow;
            newData.bannerShow = temp.bannerShow;
            newData.unlockedAreas = FindObjectOfType<MyIAPManager>().purchasedMaps;
            // Area 8 falls back to the saved value when the purchased entry is 0 or negative; for
            // example, purchased 0 and saved 1 gives 1.
            if(newData.unlockedAreas[8] <= 0) {
                newData.unlockedAreas[8] = temp.unlockedAreas[8];
            }
            unlockedAreas = newData.unlockedAreas;
        }       

        dataLoaded = true;
        if(unlockedTechs.Length == 27 || unlockedTechs.Length == 31) {
            int[] tempArray = unlockedTechs;
            unlockedTechs = new int[32];
            for(int i = 0; i < 32; i++) {
                if(tempArray.Length > i) {
                    unlockedTechs[i] = tempArray[i];
                } else {
                    unlockedTechs[i] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Saved coordinates are relative to the grid centre, so adding 60 maps x and y from −60..59
    /// onto 0..119; for example, (−3, 5) lands in [57, 65]. A coordinate outside that range throws
    /// IndexOutOfRangeException.
    /// </summary>
    void PopulateBuildings(NewPlayerData nData) {
        ResetBuildingPos();
        foreach(BuildingSerializable building in nData.buildingsSerializable) {
            buildingPos[building.x + 60, building.y + 60] = building.buildingType;
            buildingLifeTime[building.x + 60, building.y + 60] = building.lifetime;
        }
    }

    /// <summary>
    /// Bumps gameLoadCounter in PlayerPrefs before reading any file; a missing key counts from 0,
    /// so the first run stores 1.
    /// </summary>
    public void Load() {
        if (string.IsNullOrEmpty(Application.persistentDataPath))
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Load: persistentDataPath is null or empty " + Application.persistentDataPath);
        }

        int counter;
		if (PlayerPrefs.HasKey("gameLoadCounter"))
		{
			counter = PlayerPrefs.GetInt("gameLoadCounter");
		}	
		else
		{
			counter = 0;
		}
		counter++;
		PlayerPrefs.SetInt("gameLoadCounter", counter);

        // Because && short-circuits, SaveNormalExists and its missing-file event run only when the
        // on-quit file exists. When both files exist and on-quit is newer, the order is on-quit,
        // then normal, then copy.
        if (SaveOnQuitExists() && SaveNormalExists())
        {//jeli istnieja oba zapisy
            if (IsOnQuitFresh())
            { //sprawdzamy, czy onQuit jest najswiezszy i jesli tak, ladujemy z niego
                if (!LoadFromOnQuit())
                {
                    if (!LoadFromNormal())
                    {
                        if (!LoadFromCopy())
                        {
                            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "PROBLEM Z ODCZYTEM ZAPISU z " + Application.persistentDataPath);
                        }
                    }
                }
            }
            else
            {
                // When on-quit is not newer, it is skipped entirely and only normal and then copy
                // are tried.
                if (!LoadFromNormal() && !LoadFromCopy())
                {
                    GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "PROBLEM Z ODCZYTEM ZAPISU z " + Application.persistentDataPath);
                }
            }
        }
        else if (File.Exists(SaveNormalPath()) || File.Exists(SaveNormalCopyPath()) || File.Exists(SaveOnQuitPath()))
        {// only some of the saves exist: load from whichever reads
            if (!LoadFromNormal() && !LoadFromCopy() && !LoadFromOnQuit())
            {
                GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "PROBLEM Z ODCZYTEM ZAPISU z " + Application.persistentDataPath);
            }
        }
        
        dataLoaded = true;
        if (unlockedTechs.Length == 27 || unlockedTechs.Length == 31) {
            int[] tempArray = unlockedTechs;
            unlockedTechs = new int[32];
            for (int i = 0; i < 32; i++) {
                if (tempArray.Length > i) {
                    unlockedTechs[i] = tempArray[i];
                } else {
                    unlockedTechs[i] = 0;
                }
            }
        }
    }       //Load

    /// <summary>
    /// Each *Exists helper also sends an analytics error event when its file is missing, so calling
    /// one has a side effect beyond the check.
    /// </summary>
    bool SaveOnQuitExists() {
        bool exists = File.Exists(SaveOnQuitPath());
        if (!exists)
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Save OnQuit doesnt exists: " + SaveOnQuitPath());
        return exists;
    }

    bool SaveNormalExists() {
        bool exists = File.Exists(SaveNormalPath());
        if (!exists)
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Save Normal doesnt exists: " + SaveNormalPath());
        return exists;
    }

    bool SaveNormalCopyExists() {
        bool exists = File.Exists(SaveNormalCopyPath());
        if (!exists)
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Save Normal Copy doesnt exists: " + SaveNormalCopyPath());
        return exists;
    }

    //This method checks if the "onquit" save slot was modified more recently than the regular save slot.
    bool IsOnQuitFresh() {        
        // The comparison is strictly greater, so equal write times count as not fresh and the
        // normal save wins a tie.
        return File.GetLastWriteTime(SaveOnQuitPath()).CompareTo(File.GetLastWriteTime(SaveNormalPath())) > 0;
    }

    /// <summary>
    /// All three LoadFrom methods share one pattern: deserialize a PlayerData, overwrite all six
    /// fields and return true. Any exception, such as a missing file, bad data or a failed cast, is
    /// reported to GameAnalytics and returns false, so Load can try the next file.
    /// </summary>
    bool LoadFromCopy() {
        Debug.Log("Load from Copy");
        PlayerData data = null;

        try {
            using (FileStream file = File.Open(SaveNormalCopyPath(), FileMode.Open)) {
                BinaryFormatter bf = new BinaryFormatter();
                data = (PlayerData)bf.Deserialize(file); //Casting the object

                buildingPos = data.buildingPos;
                buildingLifeTime = data.buildingLifeTime;
                unlockedTechs = data.unlockedTechs;
                unlockedAreas = data.unlockedAreas;
                bannerShow = data.bannerShow;
                offersInt = data.offersInt;
            }
        } catch (Exception e) {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Problem z załadowaniem pliku " + SaveNormalCopyPath() + ", error: " + e.Message);
            return false;
        }

        return true;
    }

    bool LoadFromNormal()
    {
        PlayerData data = null;

        try
        {
            using (FileStream file = File.Open(SaveNormalPath(), FileMode.Open))
            {
                BinaryFormatter bf = new BinaryFormatter();
                data = (PlayerData)bf.Deserialize(file); //Casting the object

                buildingPos = data.buildingPos;
                buildingLifeTime = data.buildingLifeTime;
                unlockedTechs = data.unlockedTechs;
                unlockedAreas = data.unlockedAreas;
                bannerShow = data.bannerShow;
                offersInt = data.offersInt;
            }
        }
        catch (Exception e)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Problem z załadowaniem pliku " + SaveNormalPath() + ", error: "+ e.Message);
            return false;
        }

        return true;
    }

    bool LoadFromOnQuit() {
        PlayerData data = null;

        try {
            using (FileStream file = File.Open(SaveOnQuitPath(), FileMode.Open)) {
                BinaryFormatter bf = new BinaryFormatter();
                data = (PlayerData)bf.Deserialize(file); //Casting the object

                buildingPos = data.buildingPos;
                buildingLifeTime = data.buildingLifeTime;
                unlockedTechs = data.unlockedTechs;
                unlockedAreas = data.unlockedAreas;
                bannerShow = data.bannerShow;
                offersInt = data.offersInt;
            }
        } catch (Exception e) {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "Problem z załadowaniem pliku " + SaveOnQuitPath() + ", error: " + e.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// The three save files sit side by side in persistentDataPath, and Load's fallback order is
    /// built on these names.
    /// </summary>
    string SaveOnQuitPath() {        
        return Path.Combine(Application.persistentDataPath, "gameDataQuit.dat");
    }

    string SaveNormalPath() {
        return Path.Combine(Application.persistentDataPath, "gameData.dat");
    }

    string SaveNormalCopyPath() {
        return Path.Combine(Application.persistentDataPath, "gameDataCopy.dat");
    }   

    /// <summary>
    /// Deletes whichever of the three files exist; each existence check also logs an event for any
    /// file that is already absent.
    /// </summary>
    void DeleteAllSaves() {
        if (SaveNormalCopyExists()) {
            File.Delete(SaveNormalCopyPath());
        }

        if (SaveNormalExists()) {
            File.Delete(SaveNormalPath());
        }

        if (SaveOnQuitExists()) {
            File.Delete(SaveOnQuitPath());
        }
    }
}

/// <summary>
/// Legacy format read from disk by BinaryFormatter; it stores the full 120×120 grids instead of a
/// building list.
/// </summary>
[Serializable]
class PlayerData {
    public int[,] buildingPos = new int[120, 120];
    public double[,] buildingLifeTime = new double[120, 120];
    public int offersInt;
    public int[] unlockedTechs = new int[32];
    public int[] unlockedAreas = new int[9];
    public bool bannerShow = true;
}

/// <summary>
/// PlayerPrefs format used by NewSave and NewLoad; buildings are stored as a sparse list instead of
/// full grids.
/// </summary>
[Serializable]
public class NewPlayerData {
    public int offersInt;
    public List<BuildingSerializable> buildingsSerializable = new List<BuildingSerializable>();
    public int[] unlockedTechs = new int[32];
    public int[] unlockedAreas = new int[9];
    public bool bannerShow = true;
}

/// <summary>
/// One placed building; x and y are centre-relative and become grid indices by adding 60.
/// </summary>
[Serializable]
public class BuildingSerializable {
    public int buildingType;
    public double lifetime;
    public int x;
    public int y;
}
