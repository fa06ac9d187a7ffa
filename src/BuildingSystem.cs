/*
 * Places and removes buildings on a grid of 32-unit cells with indices from -60 to 59 on each
 * axis. In build mode, short taps toggle placement frames on free map cells. Update prices those
 * frames against the player's money, and PlaceBuilding turns every frame into a building in one
 * purchase. In delete mode, a tap destroys the building in the tapped cell. Each placed building
 * is kept both in buildingsPos, keyed by cell, and in GameData.data.buildingsScripts, which Save
 * serializes. Start fills the cell table and then loads, choosing NewLoad when the newer save key
 * exists and Load otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class BuildingSystem : MonoBehaviour
{
    /// <summary>
    /// Set to true once either load path has finished placing saved buildings; nothing in this
    /// class sets it back to false.
    /// </summary>
    public static bool BUILDINGS_SYSTEM_LOADED = false;

    StatsManager statsManager;
    BuildGUI buildGui;
    SavingScript savingScript;
    Grid grid;
    Sound sound;

    public GameObject frame_prefab;
    public GameObject errorFrame_prefab;
    public GameObject confirmPanel;
    public GameObject exitBuildModeButton;
    public GameObject gridGO;
    public GameObject tutorialCanvas;
    public List<GameObject> object_prefabs;

    List<double> buildingsPrices;

    int actualBuildPositionX;
    int actualBuildPositionY;

    GameObject frame;

    /// <summary>
    /// From Start onward this holds one entry per cell, and a null value means the cell is free.
    /// Keys are cell indices, not world positions.
    /// </summary>
    public Dictionary<Vector2, Building> buildingsPos;
    /// <summary>
    /// Cells that currently hold a placement frame; Update multiplies the unit price by its Count.
    /// </summary>
    Dictionary<Vector2, GameObject> framesDict;

    GUI gui;

    public TextMeshProUGUI buildCostText;

    Vector3 cameraStartPoint;
    Vector3 cameraEndPoint;

    int goType;
    
    double currentLifeTime;
    double buildCost;
    /// <summary>
    /// Set when a touch begins and read when it ends, so a tap counts only if its start passed the
    /// UI check of the current mode.
    /// </summary>
    bool canTouch = false;

    Animator confirmPanelAnim;

    List<Vector2> keys;
    string newstr;

    /// <summary>
    /// True until the first frame of a batch is placed, so the confirm panel is shown once per
    /// batch. It is reset after buying or after leaving build mode.
    /// </summary>
    bool firstFrame = true;

    /// <summary>
    /// Expects the name without Unity's "(Clone)" suffix. Only the wind turbine also redraws its
    /// life bar, and names not listed here are left unchanged.
    /// </summary>
    private void ChangeObjectLifeTime(string name, GameObject gobject, double currentLifeTime)
    {
        switch (name)
        {
            case "WindPlant_Tile":
                gobject.GetComponent<WindTurbine>().lifetime = currentLifeTime;
                gobject.GetComponent<WindTurbine>().UpdateLifeBar();
                break;
            case "CoalPlant_Tile":
                gobject.GetComponent<CoalBurner>().lifetime = currentLifeTime;
                break;
            case "GasPlant_Tile":
                gobject.GetComponent<GasBurner>().lifetime = currentLifeTime;
                break;
            case "NuclearReactor_Tile":
                gobject.GetComponent<NuclearReactor>().lifetime = currentLifeTime;
                break;
            case "ThermoNuclearReactor_Tile":
                gobject.GetComponent<ThermoNuclear>().lifetime = currentLifeTime;
                break;
            case "FusionReactor_Tile 1":
                gobject.GetComponent<FusionReactor>().lifetime = currentLifeTime;
                break;
            case "Tokamak_Tile":
                gobject.GetComponent<Tokamak>().lifetime = currentLifeTime;
                break;
            case "Stellarator_Tile":
                gobject.GetComponent<Stellerator>().lifetime = currentLifeTime;
                break;
            case "SolarPlant_Tile":
                gobject.GetComponent<SolarPanel>().lifetime = currentLifeTime;
                break;

            default:
                break;
        }
    }

    void Awake()
    {
        gui = GetComponent<GUI>();
        buildGui = GetComponent<BuildGUI>();
        statsManager = GetComponent<StatsManager>();
        framesDict = new Dictionary<Vector2, GameObject>();
        buildingsPos = new Dictionary<Vector2, Building>();
        savingScript = GetComponent<SavingScript>();
        buildingsPrices = new List<double>();
        grid = gridGO.GetComponent<Grid>();
        sound = GetComponent<Sound>();
        confirmPanelAnim = confirmPanel.GetComponent<Animator>();
    }

    void Start()
    {
        // Adds 120 by 120 = 14,400 null entries, so every later lookup or overwrite in the -60..59
        // range finds its key.
        for (int i = -60; i < 60; i++) // Set a dictionary
        {
            for (int j = -60; j < 60; j++)
            {
                buildingsPos.Add(new Vector2(i, j), null);
            }
        }
        AddPricesToList();

        // The cell table must be filled and the prices listed before either load path runs,
        // because both paths overwrite entries of buildingsPos.
        if (PlayerPrefs.HasKey(GameData.NEW_SAVE_KEY))
        {
            NewLoad();
        }
        else
        {
            Load();
        }
    }

    public void Save()
    {
        // The list is rebuilt from scratch so that buildings deleted since the last save drop out
        // of it.
        GameData.data.newData.buildingsSerializable.Clear();
        foreach (Building b in GameData.data.buildingsScripts)
        {
            GameData.data.newData.buildingsSerializable.Add(new BuildingSerializable()
            {
                lifetime = b.lifetime,
                buildingType = b.buildingType,
                x = b.x,
                y = b.y
            });
        }

        GameData.data.NewSave();
    }
    
    public void Load()
    {
        // Loops over a copy of the keys because the loop removes and re-adds entries, which would
        // break enumeration of the dictionary itself.
        List<Vector2> keys = new List<Vector2>(buildingsPos.Keys);

        foreach (Vector2 key in keys)
        {
            // The saved arrays are indexed from 0, so cell -60 maps to slot 0 and cell 59 to slot
            // 119. A negative stored value marks an empty cell; any other value is an index into
            // object_prefabs.
            if (GameData.data.buildingPos[((int)key.x + 60), ((int)key.y + 60)] >= 0)
            {
                // This is the inverse of the tap conversion: cell (2, -1) is placed at world
                // position (48, -48).
                Vector2 pos = new Vector2((int)key.x * 32 - 16, (int)key.y * 32 - 16);

                GameObject loadObject = Instantiate(object_prefabs[GameData.data.buildingPos[((int)key.x + 60), ((int)key.y + 60)]], pos, Quaternion.identity);

                // Removes before adding because Dictionary.Add throws on a key that already
                // exists, and every cell key already exists with a null value.
                buildingsPos.Remove(key);
                Building building = loadObject.GetComponent<Building>();
                building.x = (int)key.x;
                building.y = (int)key.y;
                buildingsPos.Add(key, building);
                GameData.data.buildingsScripts.Add(building);

                string name = loadObject.name;
                // Strips the seven characters of "(Clone)" that Instantiate appends, so the name
                // matches the cases in ChangeObjectLifeTime.
                name = name.Remove(name.Length - 7);
                ChangeObjectLifeTime(name, loadObject, GameData.data.buildingLifeTime[((int)key.x + 60), ((int)key.y + 60)]);
            }
        }
        BUILDINGS_SYSTEM_LOADED = true;
    }

    public void NewLoad()
    {
        if (PlayerPrefs.HasKey(GameData.NEW_SAVE_KEY))
        {
            // Clearing first keeps the same building from being listed twice.
            GameData.data.buildingsScripts.Clear();
            foreach (BuildingSerializable b in GameData.data.newData.buildingsSerializable)
            {
                Vector2 pos = new Vector2((b.x * 32 - 16), (b.y * 32 - 16));
                // buildingType indexes object_prefabs directly, so the order of the prefab list
                // must match the saved type numbers.
                GameObject loadObject = Instantiate(object_prefabs[b.buildingType], pos, Quaternion.identity);
                Building building = loadObject.GetComponent<Building>();
                building.SetUp(b.lifetime, b.buildingType, b.x, b.y);

                // Removes and then adds, as Load does; the key is the cell index rebuilt from the
                // saved x and y.
                buildingsPos.Remove(new Vector2(b.x, b.y));
                buildingsPos.Add(new Vector2(b.x, b.y), building);
                GameData.data.buildingsScripts.Add(building);
            }
        }
        BUILDINGS_SYSTEM_LOADED = true;
    }

    void Update()
    {
        // Outside both modes no taps are processed, and the cost text keeps its last value.
        if (!gui.buildMode && !gui.deleteMode)
        {
            return;
        }

        PlaceFrame();
        DeleteBuildings();

        // Get the cost of buildings
        buildCost = buildingsPrices[buildGui.buildingNumber] * framesDict.Count;
        // buildingNumber selects a price from the list built in AddPricesToList. The 0.01
        // tolerance keeps rounding from marking an exactly affordable cost as too expensive. For
        // example, a unit price of 100 with three frames gives 300, shown in red only when money
        // is below 299.99.
        if (buildCost > statsManager.money + 0.01f)
        {
            buildCostText.color = Color.red;
        }
        else
        {
            buildCostText.color = Color.white;
        }
        // The label comes from the localization key in upper case, followed by the cost formatted
        // by gui.IntegerSystem.
        buildCostText.text = string.Format("{0}: {1}",StatsManager.languageManager.GetTextValue("STRING_BUILD_BUILDCOST").ToUpper(), gui.IntegerSystem(buildCost, true));
    }

    private void PlaceFrame()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (gui.buildMode)
                {
                    // Stores where the touch starts so its end can be measured as a tap or a drag.
                    // A touch that starts over UI is refused.
                    cameraStartPoint = Input.GetTouch(0).position;

                    if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        canTouch = true;
                    else
                        canTouch = false;
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && gui.buildMode && canTouch)
            {
                cameraEndPoint = Input.GetTouch(0).position;

                // Distance in screen pixels between where the touch started and where it ended.
                float cameraDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);

                Vector2 actualPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // Snaps the world point to the center of its 32-unit cell, and the next two lines
                // turn that center into a cell index. For example, world x 40 gives floor(1.25) =
                // 1, center 48 and index (48 + 16) / 32 = 2, while world x -10 gives center -16
                // and index 0. Center plus 16 is always a multiple of 32, so the integer division
                // is exact for negative values too.
                Vector3 frameVector = new Vector3(Mathf.Floor(actualPosition.x / 32.0f) * 32.0f + 16.0f, Mathf.Floor(actualPosition.y / 32.0f) * 32.0f + 16.0f, 0);

                actualBuildPositionX = ((int)frameVector.x + 16) / 32;
                actualBuildPositionY = ((int)frameVector.y + 16) / 32;

                // Screen.width / 10 is integer division. On a screen 1080 pixels wide, a touch
                // that moves 108 pixels or more counts as a drag and is ignored.
                if (cameraDistance < Screen.width / 10)
                {
                    // A frame is added only if the cell has no building, has no frame yet, and is
                    // part of grid.map.
                    if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] == null && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && grid.map.Contains(new Vector2(actualBuildPositionX, actualBuildPositionY)))
                    {
                        frame = Instantiate(frame_prefab, frameVector, Quaternion.identity);
                        framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                        if (firstFrame)
                        {
                            confirmPanelAnim.SetTrigger("Show");
                            gui.hudCanvasAnim.SetTrigger("HideCButton");
                        }
                        firstFrame = false;
                        // The exit button stays hidden while a batch has frames; it is set
                        // inactive again after buying.
                        exitBuildModeButton.SetActive(false);
                        sound.PlaceFrameAndRenewSound();
                    }
                    else if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)))
                    {
                        // Tapping a framed cell again removes its frame, so taps toggle cells in
                        // and out of the batch.
                        Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                        framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));

                        sound.PlaceFrameAndRenewSound();
                    }
                    else if (!grid.map.Contains(new Vector2(actualBuildPositionX, actualBuildPositionY)))
                    {
                        // The cell is not on the map: a red frame flashes for one second and the
                        // error sound plays.
                        GameObject errorFrame = Instantiate(errorFrame_prefab, frameVector, Quaternion.identity);
                        Destroy(errorFrame, 1f);

                        sound.WrongSound();
                    }
                    else
                    {
                        // The cell already holds a building, so it gets the same flash and error
                        // sound.
                        GameObject errorFrame = Instantiate(errorFrame_prefab, frameVector, Quaternion.identity);
                        Destroy(errorFrame, 1f);

                        sound.WrongSound();
                    }
                }
            }
        }
    }

    private void DeleteBuildings()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (gui.deleteMode)
                {
                    cameraStartPoint = Input.GetTouch(0).position;

                    // Unlike placement, delete mode accepts a touch only if no UI element is
                    // currently selected.
                    if (EventSystem.current.currentSelectedGameObject == null)
                        canTouch = true;
                    else
                        canTouch = false;
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && gui.deleteMode && canTouch)
            {
                cameraEndPoint = Input.GetTouch(0).position;

                float cameraDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);

                Vector2 actualPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                Vector3 frameVector = new Vector3(Mathf.Floor(actualPosition.x / 32.0f) * 32.0f + 16.0f, Mathf.Floor(actualPosition.y / 32.0f) * 32.0f + 16.0f, 0);

                actualBuildPositionX = ((int)frameVector.x + 16) / 32;
                actualBuildPositionY = ((int)frameVector.y + 16) / 32;

                if (cameraDistance < Screen.width / 10)
                {
                    // Empty cells are ignored. The building is dropped from the save list,
                    // destroyed, and its cell set back to null. The error frame prefab is reused
                    // as a short marker on the cleared cell.
                    if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] != null)
                    {
                        GameData.data.buildingsScripts.Remove(buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                        Destroy(buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)].gameObject);
                        buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] = null;

                        GameObject errorFrame = Instantiate(errorFrame_prefab, frameVector, Quaternion.identity);
                        Destroy(errorFrame, 1f);

                        sound.DeleteSound();
                    }
                }
            }
        }
    }

    public void PlaceBuilding()
    {
        // Uses the buildCost from the latest Update, so one check covers every frame in the batch;
        // no building is placed unless all of them are affordable.
        if (buildCost <= statsManager.money + 0.01f)
        {
            foreach (Vector2 position in framesDict.Keys)
            {
                // Money is charged once per frame, and these charges add up to the checked
                // buildCost.
                statsManager.money -= buildingsPrices[buildGui.buildingNumber];
               
                // Uses the same cell-to-world formula as loading, so cell (2, 3) lands at (48,
                // 80).
                GameObject building = Instantiate(object_prefabs[buildGui.buildingNumber], new Vector2(position.x * 32.0f - 16.0f, position.y * 32.0f - 16.0f), Quaternion.identity);

                AddBuildingToTable(building, (int)position.x, (int)position.y);
            }
            
            sound.BuildSound();

            // Frames are destroyed only after all buildings exist. The dictionary is then cleared
            // so the next batch is priced from zero.
            foreach (GameObject frame in framesDict.Values)
            {
                Destroy(frame);
            }
            framesDict.Clear();

            gui.buildMode = false;
            gui.ShowButtons();
            // Update texts
            gui.UpdateTexts("MoneyText");
            confirmPanelAnim.SetTrigger("Hide");
            exitBuildModeButton.SetActive(false);

            // Saves right after the purchase so the spent money and the new buildings are stored
            // together.
            savingScript.SaveAllData();
            tutorialCanvas.SetActive(false);
            firstFrame = true;
        }
        else
        {
            StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
        }
    }

    /// <summary>
    /// Runs when build mode is left without buying: frames are thrown away, no money is charged,
    /// and the batch state is reset.
    /// </summary>
    public void DeleteFramesIfExitBuildMode()
    {
        foreach (GameObject frame in framesDict.Values)
        {
            Destroy(frame);
        }
        framesDict.Clear();
        confirmPanelAnim.SetTrigger("Hide");
        firstFrame = true;

    }

    /// <summary>
    /// Removes every building in the -60..59 range from the scene, the cell table and the save
    /// list. Placement frames are not touched.
    /// </summary>
    public void BonusResetBuildings()
    {
        for (int i = -60; i < 60; i++) // Set a dictionary
        {
            for (int j = -60; j < 60; j++)
            {
                if (buildingsPos[new Vector2(i, j)] != null)
                {
                    GameData.data.buildingsScripts.Remove(buildingsPos[new Vector2(i, j)]);
                    Destroy(buildingsPos[new Vector2(i, j)].gameObject);
                    buildingsPos[new Vector2(i, j)] = null;
                }
            }
        }
    }

    /// <summary>
    /// Registers a new building in both the cell table and the save list. It also stores the cell
    /// on the Building component, where Save reads it back as x and y.
    /// </summary>
    private void AddBuildingToTable(GameObject gObject, int positionX, int positionY)
    {
        buildingsPos[new Vector2(positionX, positionY)] = gObject.GetComponent<Building>();
        gObject.GetComponent<Building>().x = positionX;
        gObject.GetComponent<Building>().y = positionY;
        GameData.data.buildingsScripts.Add(gObject.GetComponent<Building>());

        Debug.Log(gObject.name);
    }

    void AddPricesToList()
    {
        // Each list index equals a buildGui.buildingNumber, and PlaceBuilding uses the same index
        // for object_prefabs. The order of these 27 entries must therefore line up with the prefab
        // list.
        buildingsPrices.Add(statsManager.windTurbine.price);
        buildingsPrices.Add(statsManager.office1.price);
        buildingsPrices.Add(statsManager.office2.price);
        buildingsPrices.Add(statsManager.office3.price);
        buildingsPrices.Add(statsManager.office4.price);
        buildingsPrices.Add(statsManager.office5.price);
        buildingsPrices.Add(statsManager.smallResearchCenter.price);
        buildingsPrices.Add(statsManager.bigResearchCenter.price);

        buildingsPrices.Add(statsManager.battery.price);

        buildingsPrices.Add(statsManager.coalMine.price);
        buildingsPrices.Add(statsManager.coalBurner.price);
        buildingsPrices.Add(statsManager.gasTank.price);
        buildingsPrices.Add(statsManager.gasBurner.price);

        buildingsPrices.Add(statsManager.smallGenerator.price);
        buildingsPrices.Add(statsManager.mediumGenerator.price);
        buildingsPrices.Add(statsManager.bigGenerator.price);

        buildingsPrices.Add(statsManager.nuclearReactor.price);
        buildingsPrices.Add(statsManager.thermoNuclear.price);
        buildingsPrices.Add(statsManager.fusionReactor.price);
        buildingsPrices.Add(statsManager.tokamak.price);
        buildingsPrices.Add(statsManager.stellarator.price);
        
        buildingsPrices.Add(statsManager.solarPanel.price);

        buildingsPrices.Add(statsManager.office6.price);
        buildingsPrices.Add(statsManager.office7.price);
        buildingsPrices.Add(statsManager.theBiggestGenerator.price);

        buildingsPrices.Add(statsManager.ufoReactor.price);
        buildingsPrices.Add(statsManager.arcReactor.price);
    }

    /// <summary>
    /// Maps a tile name without the "(Clone)" suffix to its building index, in the same order as
    /// the price list. Unknown names give -1, and the result is also kept in goType.
    /// </summary>
    int AssignStringtoGO(string name)
    {
        switch(name){
            case "WindPlant_Tile":
                goType = 0;                
                break;
            case "Office1_Tile":
                goType = 1;
                break;
            case "Office2_Tile":
                goType = 2;
                break;
            case "Office3_Tile":
                goType = 3;
                break;
            case "Office4_Tile":
                goType = 4;
                break;
            case "Office5_Tile":
                goType = 5;
                break;
            case "ResearchCenter_Small_Tile":
                goType = 6;
                break;
            case "ResearchCenter_Tile":
                goType = 7;
                break;
            case "Battery_Tile":
                goType = 8;
                break;
            case "CoalMine_Tile":
                goType = 9;
                break;
            case "CoalPlant_Tile":
                goType = 10;
                break;
            case "GasTank_Tile":
                goType = 11;
                break;
            case "GasPlant_Tile":
                goType = 12;
                break;
            case "Generator1_Tile":
                goType = 13;
                break;
            case "Generator2_Tile":
                goType = 14;
                break;
            case "Generator3_Tile":
                goType = 15;
                break;
            case "NuclearReactor_Tile":
                goType = 16;
                break;
            case "ThermoNuclearReactor_Tile":
                goType = 17;
                break;
            case "FusionReactor_Tile 1":
                goType = 18;
                break;
            case "Tokamak_Tile":
                goType = 19;
                break;
            case "Stellarator_Tile":
                goType = 20;
                break;
            case "SolarPlant_Tile":
                goType = 21;
                break;            
            case "Office6_Tile":
                goType = 22;
                break;
            case "Office7_Tile":
                goType = 23;
                break;
            case "Generator4_Tile":
                goType = 24;
                break;
            case "UFOReactor_Tile":
                goType = 25;
                break;
            case "ArcReactor_Tile":
                goType = 26;
                break;
            default:
                goType = -1;
                break;
        }
        return goType;
    }

    double GetLifeTime(string name, Building building)
    {
        // The name argument is not used; this returns the building's current lifetime and also
        // caches it in currentLifeTime.
        currentLifeTime = building.lifetime;
        return currentLifeTime;
    }
}
