// The game's one scene, built in code as the Unity scene held it: the main camera with the managers,
// the UI (panels, texts, buttons), the building prefabs and the world objects (grid, area covers,
// dragon, octopus). All scene data that the scripts do not hold is in the "Scene data" region below.
using System;
using System.Collections.Generic;
using System.Reflection;
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    #region Scene data

    /// <summary>Side of one grid cell in world units. Cell (X, Y) has its centre at (X*32-16, Y*32-16).</summary>
    public const float Cell = 32f;

    /// <summary>
    /// The map is made of 8x8-cell blocks. Block (bx, by) holds cells x = bx*8-3 .. bx*8+4 and
    /// y = by*8-3 .. by*8+4, so its world centre is (bx*256, by*256). Block (0, 0) is the starting area.
    /// </summary>
    public const int BlockCells = 8;
    public static readonly (int x, int y) StartBlock = (0, 0);

    /// <summary>The nine locked areas (MapUnlockSystem index = position here): the eight blocks around
    /// the start, then the special area (8) above the upper one. Their cells are buildable once the
    /// cover (a world-space UI rect that blocks taps) is gone.</summary>
    public static readonly (int x, int y)[] AreaBlocks =
    {
        (1, 0), (-1, 0), (0, 1), (0, -1), (1, 1), (-1, 1), (1, -1), (-1, -1), (0, 2),
    };

    /// <summary>World objects, by cell: the dragon and the octopus stand beside the special area.</summary>
    public static readonly (int x, int y) DragonCell = (-7, 16);
    public static readonly (int x, int y) OctopusCell = (8, 16);

    /// <summary>The phone's language (the device culture SmartLocalization offers on first start).</summary>
    public const string DeviceLanguage = "en";

    /// <summary>Camera: start position, zoom and the borders TouchEvents keeps it in (the map's edges).</summary>
    public static readonly Vector3 CameraStart = new Vector3(0, 0, -10);
    public const float CameraSize = 231.26f;
    public const float BorderLeft = -384, BorderRight = 384, BorderDown = -384, BorderUp = 640;
    /// <summary>TouchEvents.orthoZoomSpeed: world units of orthographic size per screen width of pinch.</summary>
    public const float ZoomSpeed = 400f;

    /// <summary>The 27 building prefabs in the order of BuildingSystem.AddPricesToList (index = buildingType
    /// = BuildGUI.ChooseBuilding number), with the names BuildingSystem matches and their label key.</summary>
    public static readonly (string prefab, Type script, string key)[] Buildings =
    {
        ("WindPlant_Tile", typeof(WindTurbine), "STRING_BUILDING_WINDTURBINE"),          // 0
        ("Office1_Tile", typeof(Office1), "STRING_BUILDING_OFFICE1"),                    // 1
        ("Office2_Tile", typeof(Office2), "STRING_BUILDING_OFFICE2"),                    // 2
        ("Office3_Tile", typeof(Office3), "STRING_BUILDING_OFFICE3"),                    // 3
        ("Office4_Tile", typeof(Office4), "STRING_BUILDING_OFFICE4"),                    // 4
        ("Office5_Tile", typeof(Office5), "STRING_BUILDING_OFFICE5"),                    // 5
        ("ResearchCenter_Small_Tile", typeof(ResearchCenterSmall), "STRING_BUILDING_RESEARCHCENTER_SMALL"), // 6
        ("ResearchCenter_Tile", typeof(ResearchCenterBig), "STRING_BUILDING_RESEARCHCENTER_BIG"),           // 7
        ("Battery_Tile", typeof(Battery), "STRING_BUILDING_BATTERY"),                    // 8
        ("CoalMine_Tile", typeof(Building), "STRING_BUILDING_COALMINE"),                 // 9 (no script of its own)
        ("CoalPlant_Tile", typeof(CoalBurner), "STRING_BUILDING_COALBURNER"),            // 10
        ("GasTank_Tile", typeof(GasTank), "STRING_BUILDING_GASTANK"),                    // 11
        ("GasPlant_Tile", typeof(GasBurner), "STRING_BUILDING_GASBURNER"),               // 12
        ("Generator1_Tile", typeof(Generator1), "STRING_BUILDING_GENERATOR1"),           // 13
        ("Generator2_Tile", typeof(Generator1), "STRING_BUILDING_GENERATOR2"),           // 14
        ("Generator3_Tile", typeof(Generator1), "STRING_BUILDING_GENERATOR3"),           // 15
        ("NuclearReactor_Tile", typeof(NuclearReactor), "STRING_BUILDING_NUCLEARREACTOR"), // 16
        ("ThermoNuclearReactor_Tile", typeof(ThermoNuclear), "STRING_BUILDING_THERMONUCLEAR"), // 17
        ("FusionReactor_Tile 1", typeof(FusionReactor), "STRING_BUILDING_FUSIONREACTOR"), // 18
        ("Tokamak_Tile", typeof(Tokamak), "STRING_BUILDING_TOKAMAK"),                    // 19
        ("Stellarator_Tile", typeof(Stellerator), "STRING_BUILDING_STELLARATOR"),        // 20
        ("SolarPlant_Tile", typeof(SolarPanel), "STRING_BUILDING_SOLARPANEL"),           // 21
        ("Office6_Tile", typeof(Office6), "STRING_BUILDING_OFFICE6"),                    // 22
        ("Office7_Tile", typeof(Office7), "STRING_BUILDING_OFFICE7"),                    // 23
        ("Generator4_Tile", typeof(Generator1), "STRING_BUILDING_GENERATOR4"),           // 24
        ("UFOReactor_Tile", typeof(UFOReactor), "STRING_BUILDING_UFOREACTOR"),           // 25
        ("ArcReactor_Tile", typeof(ArcReactor), "STRING_BUILDING_ARCREACTOR"),           // 26
    };

    /// <summary>Generator1.generatorSize of the four generator prefabs.</summary>
    public static readonly Dictionary<int, string> GeneratorSizes = new Dictionary<int, string>
    {
        { 13, "SmallGenerator" }, { 14, "MediumGenerator" }, { 15, "BigGenerator" }, { 24, "TheBiggestGenerator" },
    };

    /// <summary>Which research step (ResearchGUI.unlockedTech index) unlocks which build buttons
    /// (ButtonBlockingScript.unlockNumber). Wind turbine (0) and office 1 (1) are open from the start.
    /// The steps the code itself uses are left to their features: 1 Tesla offer, 2 octopus offer,
    /// 3 auto-replace and notifications, 7 more-production offer, and the auto-replace steps
    /// 6, 9, 12, 14, 17, 20, 23, 25, 27, 30.</summary>
    public static readonly Dictionary<int, int[]> ResearchUnlocksBuildings = new Dictionary<int, int[]>
    {
        { 1, new[] { 6 } },            // small research centre (step 1 is paid with money)
        { 4, new[] { 21, 13 } },       // solar panel, small generator
        { 5, new[] { 8 } },            // battery
        { 8, new[] { 9, 10 } },        // coal mine, coal burner
        { 10, new[] { 2 } },           // office 2
        { 11, new[] { 11, 12 } },      // gas tank, gas burner
        { 13, new[] { 14 } },          // medium generator
        { 15, new[] { 16 } },          // nuclear reactor
        { 16, new[] { 3 } },           // office 3
        { 18, new[] { 17 } },          // thermonuclear reactor
        { 19, new[] { 15 } },          // big generator
        { 21, new[] { 18 } },          // fusion reactor
        { 22, new[] { 4, 7 } },        // office 4, big research centre
        { 24, new[] { 19 } },          // tokamak
        { 26, new[] { 20 } },          // stellarator
        { 28, new[] { 5, 24 } },       // office 5, biggest generator
        { 29, new[] { 25 } },          // UFO reactor
        { 31, new[] { 22, 23, 26 } },  // office 6, office 7, arc reactor
    };

    /// <summary>Research tree: ResearchGUI.buttons slot -> research step, as ResearchGUI.DeleteButtonsOnStart pairs them.</summary>
    public static readonly int[] ResearchSlotTech =
        { 1, 3, 2, 5, 4, 6, 7, 9, 8, 10, 12, 11, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31 };

    /// <summary>Research steps that are a building's auto-replace "manager", labelled by LocalizedManager
    /// ("WIND TURBINE - MANAGER"): step -> building index.</summary>
    public static readonly Dictionary<int, int> ManagerSteps = new Dictionary<int, int>
    {
        { 3, 0 }, { 6, 21 }, { 9, 10 }, { 12, 12 }, { 14, 16 }, { 17, 17 }, { 20, 18 }, { 23, 19 }, { 25, 20 }, { 27, 25 }, { 30, 26 },
    };

    /// <summary>Upgrade panel lifetime rows (UpgradeGUI.lifeTimeUpgrades order), labelled by LocalizedLifetime.</summary>
    public static readonly int[] LifetimeRows = { 0, 21, 10, 12, 16, 17, 18, 19, 20, 25, 26, 13 };

    /// <summary>Resources the scene loads: GUI.TextFile and the LocalizedTexture key.</summary>
    public const string StartTextsResource = "StartTexts";
    public const string LogoTextureKey = "IMAGE_LOGO";

    #endregion

    #region What tests and the command runner use

    /// <summary>Every GameObject the scene built (prefabs included), by name; the first of a name wins.</summary>
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    /// <summary>Every text of the scene, in the order built (for `show`).</summary>
    public static readonly List<TextMeshProUGUI> Texts = new List<TextMeshProUGUI>();
    /// <summary>Calls the scene wires to a Button: "Component.Method" or "Component.Method arg" -> the button.</summary>
    public static readonly Dictionary<string, Button> Wired = new Dictionary<string, Button>();
    /// <summary>The components the scene added, by type name (the first one of each type).</summary>
    public static readonly Dictionary<string, Component> Components = new Dictionary<string, Component>();
    /// <summary>The main camera (carries all managers).</summary>
    public static GameObject MainCamera;

    public static T Get<T>() where T : Component
    {
        Component c;
        return Components.TryGetValue(typeof(T).Name, out c) ? (T)c : null;
    }

    /// <summary>Cells of a block, as BuildingSystem numbers them.</summary>
    public static IEnumerable<Vector2> BlockCellsOf((int x, int y) block)
    {
        for (int x = block.x * BlockCells - 3; x <= block.x * BlockCells + 4; x++)
            for (int y = block.y * BlockCells - 3; y <= block.y * BlockCells + 4; y++)
                yield return new Vector2(x, y);
    }

    public static Vector3 CellCentre(int x, int y)
    {
        return new Vector3(x * Cell - Cell / 2, y * Cell - Cell / 2, 0);
    }

    #endregion

    /// <summary>Builds the whole scene. Assigned to EngineHost.BuildScene, so SceneManager.LoadScene rebuilds it.</summary>
    public static void Build()
    {
        Objects.Clear();
        Texts.Clear();
        Wired.Clear();
        Components.Clear();

        // ---------------- UI ----------------
        var eventSystem = Obj("EventSystem");
        Add<EventSystem>(eventSystem);
        var canvas = Obj("Canvas");
        var raycaster = Add<GraphicRaycaster>(canvas);

        // HUD
        var hud = Panel("HUD", canvas);
        var moneyText = Text("MoneyText", hud);
        var moneyGain = Text("MoneyGainText", hud);
        var powerText = Text("PowerText", hud);
        var powerGain = Text("PowerGainText", hud);
        var researchText = Text("ResearchText", hud);
        var researchGain = Text("ResearchGainText", hud);
        var messageText = Text("MessageText", hud);
        var buttons = Obj("Buttons", hud);
        var buildModeButton = ButtonObj("BuildModeButton", buttons);
        var researchButton = ButtonObj("ResearchButton", buttons);
        var upgradeButton = ButtonObj("UpgradeButton", buttons);
        var deleteButton = ButtonObj("DeleteButton", buttons);
        var helpButton = ButtonObj("HelpButton", buttons);
        var moreButton = ButtonObj("MoreButton", buttons);
        var statsButton = ButtonObj("StatsButton", buttons);
        var sellButton = ButtonObj("SellButton", buttons);
        var giftHudButton = ButtonObj("GiftButton", hud);
        var showButtonsButton = ButtonObj("ShowButtonsButton", hud);
        Add<Image>(showButtonsButton);
        var exitDeleteModeButton = ButtonObj("ExitDeleteModeButton", hud);
        var exitBuildModeButton = ButtonObj("ExitBuildModeButton", hud);
        var soundIcon = Obj("SoundIcon", hud);
        var moreProductionIcon = ButtonObj("MoreProductionIcon", hud);
        var moreProductionTimer = Text("MoreProductionTimerText", hud);
        var moneyCoefIcon = Obj("MoneyCoefIcon", hud);
        var octopusNewOffer = Obj("OctopusNewOfferPanel", hud);
        var octopusOfferButton = ButtonObj("OctopusNewOfferButton", octopusNewOffer);
        var dragonNewOffer = Obj("DragonNewOfferPanel", hud);
        var dragonNoOffer = Obj("DragonNoOfferPanel", hud);
        var dragonOfferButton = ButtonObj("DragonNewOfferButton", dragonNewOffer);
        var shareButton = ButtonObj("ShareButton", hud);
        var shareImage = Add<Image>(shareButton);

        var tutorial = Obj("TutorialCanvas", canvas);
        var tutorialText = Text("TutorialText", tutorial);

        // Panels (an Animator each; shown and hidden by its triggers)
        var buildPanel = Panel("BuildPanel", canvas);
        var confirmPanel = Panel("BuildConfirmPanel", canvas);
        var buildCostText = Text("BuildCostText", confirmPanel);
        var upgradePanel = Panel("UpgradePanel", canvas);
        var researchPanel = Panel("ResearchPanel", canvas);
        var helpPanel = Panel("HelpPanel", canvas);
        var chronoPanel = Panel("ChronoPanel", canvas);
        var morePanel = Panel("MorePanel", canvas);
        var morePage1 = Obj("MorePanelPage1", morePanel);
        var morePage2 = Obj("MorePanelPage2", morePanel);
        var statsPanel = Panel("StatsPanel", canvas);
        var giftPanel = Panel("GiftPanel", canvas);
        var destroyWarningPanel = Panel("DestroyWarningPanel", canvas);
        var rateUsPanel = Panel("RateUsPanel", canvas);
        var prestigePanel = Panel("PrestigePanel", canvas);
        var unlockPanel = Panel("UnlockAreaPanel", canvas);
        var unlockSpecialPanel = Panel("UnlockSpecialAreaPanel", canvas);
        var teslaPanel = Panel("TeslaPanel", canvas);
        var moreProductionPanel = Panel("MoreProductionPanel", canvas);
        var octopusOfferPanel = Panel("OctopusOfferPanel", canvas);
        var dragonOfferPanel = Panel("DragonOfferPanel", canvas);

        // Localized labels: language name and flag on the more panel, the logo on the help panel and
        // the screenshot's own logo (hidden until a share)
        Add<LocalizedLanguageName>(Text("LanguageName", morePage1).gameObject);
        Add<FlagImageManager>(ImageObj("Flag", morePage1));
        Add<LocalizedTexture>(ImageObj("Logo", helpPanel)).localizedKey = LogoTextureKey;
        var shareLogo = ImageObj("ShareLogo", canvas);
        Add<LocalizedTexture>(shareLogo).localizedKey = LogoTextureKey;
        shareLogo.SetActive(false);

        // ---------------- World ----------------
        var gridGO = Obj("Grid");
        var grid = Add<Grid>(gridGO);
        grid.map = new List<Vector2>(BlockCellsOf(StartBlock));
        foreach (var block in AreaBlocks)
            grid.map.AddRange(BlockCellsOf(block));

        var dragonGO = WorldObj("Dragon", DragonCell);
        var octopusGO = WorldObj("Octopus", OctopusCell);
        var octopusStandardQuote = Obj("OctopusStandardQuote", octopusGO);
        var octopusNomNomQuote = Obj("OctopusNomNomQuote", octopusGO);
        var nomNomText = Text("NomNomText", octopusNomNomQuote);
        var moarText = Text("MoarText", octopusNomNomQuote);

        // Area covers: world-space UI rects over the locked blocks, each with its unlock button.
        var mapCanvas = Obj("MapCanvas");
        var areas = new List<GameObject>();
        var unlockButtons = new List<GameObject>();
        for (int i = 0; i < AreaBlocks.Length; i++)
        {
            var cover = Obj("Area" + i + "Cover", mapCanvas);
            Add<RectTransform>(cover);
            var rect = Add<WorldRect>(cover);
            rect.centre = new Vector2(AreaBlocks[i].x * BlockCells * Cell, AreaBlocks[i].y * BlockCells * Cell);
            rect.size = new Vector2(BlockCells * Cell, BlockCells * Cell);
            areas.Add(cover);
            unlockButtons.Add(ButtonObj("Area" + i + "UnlockButton", cover));
        }

        // ---------------- Prefabs ----------------
        var explosion = Prefab("Explosion");
        Add<ParticleSystem>(explosion);
        Add<Explosion_Controller>(explosion);
        var frame = Prefab("Frame");
        var errorFrame = Prefab("ErrorFrame");
        var buildingPrefabs = new List<GameObject>();
        for (int i = 0; i < Buildings.Length; i++)
            buildingPrefabs.Add(BuildingPrefab(i, explosion));

        // ---------------- Main camera and managers (in Awake/Start order) ----------------
        var cam = MainCamera = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = CameraStart;
        var camera = Add<Camera>(cam);
        camera.orthographic = true;
        camera.orthographicSize = CameraSize;
        Add<AudioSource>(cam);

        // MyIAPManager before GameData (GameData's prestige load reads purchasedMaps); GameData before
        // the scripts that read GameData.data; StatsManager (loads the save) and ResearchGUI (loads the
        // research steps) before the scripts whose Start reads their values.
        var iap = Add<MyIAPManager>(cam);
        var gameData = Add<GameData>(cam);
        var stats = Add<StatsManager>(cam);
        stats.chronoPanel = chronoPanel;
        var research = Add<ResearchGUI>(cam);
        var saving = Add<SavingScript>(cam);
        var gui = Add<GUI>(cam);
        var buildingSystem = Add<BuildingSystem>(cam);
        var buildGUI = Add<BuildGUI>(cam);
        var upgradeGUI = Add<UpgradeGUI>(cam);
        var sound = Add<Sound>(cam);
        var ads = Add<ADS_Manager>(cam);
        var rewarded = Add<RewardedAdsController>(cam);
        var map = Add<MapUnlockSystem>(cam);
        var octopus = Add<Octopus>(cam);
        var dragon = Add<Dragon>(cam);
        var gift = Add<GiftSystem>(cam);
        Add<Notifications>(cam);
        Add<SocialPlatforms>(cam);
        var statsPanelScript = Add<StatsPanel>(cam);
        var touch = Add<TouchEvents>(cam);
        var rateUs = Add<RateUsPanel>(cam);
        var drawLines = Add<DrawLines>(cam);
        var cameraMovement = Add<CameraMovement>(cam);
        var screenshot = Add<SaveScreenshot>(cam);
        Add<FPS>(cam);
        Add<HideBannerOnEnable>(cam);

        // GUI
        gui.buildingsList_Panel = buildPanel;
        gui.buildModeButton = buildModeButton;
        gui.ResearchButton = researchButton;
        gui.UpgradeButton = upgradeButton;
        gui.DeleteButton = deleteButton;
        gui.helpButton = helpButton;
        gui.moreButton = moreButton;
        gui.exitDeleteModeButton = exitDeleteModeButton;
        gui.exitBuildModeButton = exitBuildModeButton;
        gui.statsButton = statsButton;
        gui.upgradePanel = upgradePanel;
        gui.researchPanel = researchPanel;
        gui.buildConfirmPanel = confirmPanel;
        gui.helpPanel = helpPanel;
        gui.chronoPanel = chronoPanel;
        gui.morePanel = morePanel;
        gui.morePanel_p1 = morePage1;
        gui.morePanel_p2 = morePage2;
        gui.statsPanel = statsPanel;
        gui.restorePurchasesButton = ButtonObj("RestorePurchasesButton", morePage2);
        gui.showButtonsButton = showButtonsButton;
        gui.buttons = buttons;
        gui.sellButton = sellButton;
        gui.giftPanel = giftPanel;
        gui.tutorialCanvas = tutorial;
        gui.soundIcon = soundIcon;
        gui.destroyWarningPanel = destroyWarningPanel;
        gui.hudCanvas = hud;
        gui.rateUsPanel = rateUsPanel;
        gui.prestigePanel = prestigePanel;
        gui.powerText = powerText;
        gui.moneyText = moneyText;
        gui.researchText = researchText;
        gui.powerGainTxt = powerGain;
        gui.moneyGainTxt = moneyGain;
        gui.researchGainTxt = researchGain;
        gui.messageText = messageText;
        gui.moreProductionTimerText = moreProductionTimer;
        gui.chronoTimeText = Text("ChronoTimeText", chronoPanel);
        gui.chronoMoneyText = Text("ChronoMoneyText", chronoPanel);
        gui.chronoResText = Text("ChronoResearchText", chronoPanel);
        gui.chronoSpecialText = Text("ChronoSpecialText", chronoPanel);
        gui.tutorialText = tutorialText;
        gui.moreButtonPrestidgeText = Text("MoreButtonPrestigeText", morePage1);
        gui.TextFile = Resources.Load<TextAsset>(StartTextsResource);

        // BuildingSystem and the build panel
        buildingSystem.frame_prefab = frame;
        buildingSystem.errorFrame_prefab = errorFrame;
        buildingSystem.confirmPanel = confirmPanel;
        buildingSystem.exitBuildModeButton = exitBuildModeButton;
        buildingSystem.gridGO = gridGO;
        buildingSystem.tutorialCanvas = tutorial;
        buildingSystem.object_prefabs = buildingPrefabs;
        buildingSystem.buildCostText = buildCostText;
        buildGUI.buildPanel = buildPanel;
        FillTexts(buildGUI, buildPanel);
        var unlockedBy = new Dictionary<int, int>();
        foreach (var step in ResearchUnlocksBuildings)
            foreach (int b in step.Value)
                unlockedBy[b] = step.Key;
        for (int i = 0; i < Buildings.Length; i++)
        {
            int n = i;
            var b = ButtonObj("BuildButton" + i, buildPanel);
            if (unlockedBy.ContainsKey(i))
            {
                Obj("Lock", b);  // first child: the lock overlay
                Add<ButtonBlockingScript>(b).unlockNumber = unlockedBy[i];
            }
            Wire(b, "BuildGUI.ChooseBuilding " + i, () => buildGUI.ChooseBuilding(n));
        }

        // Upgrade panel: one row per upgrade, in UpgradeGUI's list order
        upgradeGUI.productionLvlTexts = TextList("ProductionLvl", 15, upgradePanel);
        upgradeGUI.productionPriceTexts = TextList("ProductionPrice", 15, upgradePanel);
        upgradeGUI.lifeTimeLvlTexts = TextList("LifetimeLvl", 12, upgradePanel);
        upgradeGUI.lifeTimePriceTexts = TextList("LifetimePrice", 12, upgradePanel);
        for (int i = 0; i < LifetimeRows.Length; i++)
            Add<LocalizedLifetime>(Text("LifetimeLabel" + i, upgradePanel).gameObject).localizedKey = Buildings[LifetimeRows[i]].key;

        // Research tree: 31 buttons in slot order, each wired as SetActualButton(itself) + UnlockTech(step)
        research.buttons = new List<Button>();
        for (int slot = 0; slot < ResearchSlotTech.Length; slot++)
        {
            int step = ResearchSlotTech[slot];
            var go = ButtonObj("Research" + step, researchPanel);
            var rt = Add<RectTransform>(go);
            rt.anchoredPosition = new Vector2(0, research.yOffset * slot + research.b0yOffset);
            var button = go.GetComponent<Button>();
            research.buttons.Add(button);
            if (ManagerSteps.ContainsKey(step))
                Add<LocalizedManager>(Text("Research" + step + "Label", go).gameObject).localizedKey = Buildings[ManagerSteps[step]].key;
            Wire(go, "ResearchGUI.UnlockTech " + step, () => { research.SetActualButton(button); research.UnlockTech(step); });
        }
        research.researchDone = new UnityEngine.Object[] { Obj("ResearchDone", researchPanel) };
        research.researchNotDone = new UnityEngine.Object[] { Obj("ResearchNotDone", researchPanel) };
        research.resPointsbyIAP = Text("ResPointsByIAPText", researchPanel);
        research.newOfferButton = octopusOfferButton;

        // Map areas
        map.areas = areas;
        map.unlockButtons = unlockButtons;
        map.unlockPanel = unlockPanel;
        map.unlockSpecialPanel = unlockSpecialPanel;
        map.unlockPriceText = Text("UnlockPriceText", unlockPanel);
        map.mapIAPPriceText = Text("MapIAPPriceText", unlockPanel);
        for (int i = 0; i < 8; i++)
        {
            int n = i;
            Wire(unlockButtons[i], "MapUnlockSystem.UnlockArea " + i, () => map.UnlockArea(n));
        }
        Wire(unlockButtons[8], "MapUnlockSystem.UnlockSpecialArea", () => map.UnlockSpecialArea());

        // Gift
        var giftImage = ButtonObj("GiftImage", giftPanel);
        Add<Animator>(giftImage);
        giftImage.GetComponent<Button>().interactable = false;
        var particles = Obj("GiftParticles", giftPanel);
        Add<ParticleSystem>(particles);
        var prizePanel = Obj("PrizePanel", giftPanel);
        gift.giftPanel = giftPanel;
        gift.giftImage = giftImage;
        gift.tapTxt = Text("TapText", giftPanel).gameObject;
        gift.freeGiftTxt = Text("FreeGiftText", giftPanel).gameObject;
        gift.partSysGO = particles;
        gift.prizePanel = prizePanel;
        gift.titleTxt = Text("GiftTitleText", giftPanel);
        gift.counter1Txt = Text("GiftCounter1Text", giftPanel);
        gift.counter2Txt = Text("GiftCounter2Text", hud);
        gift.prizeTxt = Text("PrizeText", prizePanel);
        gift.giftButton = giftImage.GetComponent<Button>();
        Wire(giftImage, "GiftSystem.TapOnGift", () => gift.TapOnGift());
        Wire(giftHudButton, "GiftSystem.OpenPanel", () => gift.OpenPanel());

        // Octopus (office bonus offer) and dragon (remove-banner offer)
        octopus.newOfferPanel = octopusNewOffer;
        octopus.actualOfferPanel = octopusOfferPanel;
        octopus.newOfferButton = octopusOfferButton;
        octopus.currentLVL = Text("OctopusLevelText", octopusOfferPanel);
        octopus.currentBonus = Text("OctopusBonusText", octopusOfferPanel);
        octopus.upgradePriceTxt = Text("OctopusPriceText", octopusOfferPanel);
        octopus.timerTxt = Text("OctopusTimerText", octopusOfferPanel);
        var yes = ButtonObj("OctopusYesButton", octopusOfferPanel);
        var ad = ButtonObj("OctopusAdButton", octopusOfferPanel);
        octopus.yesButton = yes.GetComponent<Button>();
        octopus.adButton = ad.GetComponent<Button>();
        Wire(octopusOfferButton, "Octopus.ShowOffer", () => octopus.ShowOffer());
        Wire(yes, "Octopus.YesButton", () => octopus.YesButton());
        Wire(ad, "Octopus.AdButton", () => octopus.AdButton());
        dragon.newOfferPanel = dragonNewOffer;
        dragon.noNewOfferPanel = dragonNoOffer;
        dragon.actualOfferPanel = dragonOfferPanel;
        Wire(dragonOfferButton, "Dragon.ShowOffer", () => dragon.ShowOffer());

        // Ads
        ads.publisher = "host-publisher";
        rewarded.teslaPanel = teslaPanel;
        rewarded.teslaPanelText = Text("TeslaPanelText", teslaPanel);
        rewarded.moreProductionIcon = moreProductionIcon;
        rewarded.moreProductionPanel = moreProductionPanel;
        rewarded.moneyCoefIcon = moneyCoefIcon;

        // Rate us
        rateUs.octopus = octopusGO;
        rateUs.octopusStandardQuote = octopusStandardQuote;
        rateUs.octopusNomNomQuote = octopusNomNomQuote;
        rateUs.nomNomText = nomNomText;
        rateUs.moarText = moarText;

        // Stats panel
        var autoReplace = ButtonObj("AutoReplaceButton", statsPanel);
        statsPanelScript.autoreplaceButton = autoReplace.GetComponent<Button>();
        statsPanelScript.checkmark = Obj("AutoReplaceCheckmark", autoReplace);
        Wire(autoReplace, "StatsPanel.AutoReplaceSwitcher", () => statsPanelScript.AutoReplaceSwitcher());
        FillTexts(statsPanelScript, statsPanel);

        // Screenshot
        screenshot.buttonShare = shareImage;
        screenshot.message = "";
        screenshot.gameOverScreen = Obj("GameOverScreen", canvas);
        screenshot.background = Obj("Background", canvas);
        screenshot.logo = shareLogo;
        screenshot.wc_1 = Obj("WC1", canvas);
        screenshot.wc_2 = Obj("WC2", canvas);
        screenshot.wc_3 = Obj("WC3", canvas);
        screenshot.wc_4 = Obj("WC4", canvas);

        // Camera control, lines, sounds
        touch.GR = raycaster;
        touch.orthoZoomSpeed = ZoomSpeed;
        touch.CameraOffsetLEFT = cameraMovement.CameraOffsetLEFT = BorderLeft;
        touch.CameraOffsetRIGHT = cameraMovement.CameraOffsetRIGHT = BorderRight;
        touch.CameraOffsetUP = cameraMovement.CameraOffsetUP = BorderUp;
        touch.CameraOffsetDOWN = cameraMovement.CameraOffsetDOWN = BorderDown;
        drawLines.lineMat = new Material();
        drawLines.lineColor = new Color32(255, 255, 255, 60);
        var explosionSource = Obj("ExplosionSound", cam);
        sound.explosionSource = Add<AudioSource>(explosionSource);
        sound.buttonClip = Clip("button");
        sound.explosionClip = Clip("explosion");
        sound.sellClip = Clip("sell");
        sound.notEnoughMoneyClip = Clip("notEnoughMoney");
        sound.mailClip = Clip("mail");
        sound.deleteClip = Clip("delete");
        sound.placeFrameClip = Clip("placeFrame");
        sound.buildClip = Clip("build");
        sound.wrongClip = Clip("wrong");
    }

    #region Helpers

    static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        if (!Objects.ContainsKey(name))
            Objects[name] = go;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        var c = go.AddComponent<T>();
        if (!Components.ContainsKey(typeof(T).Name))
            Components[typeof(T).Name] = c;
        return c;
    }

    /// <summary>A named object with one component of type T.</summary>
    static GameObject Obj<T>(string name, GameObject parent) where T : Component
    {
        var go = Obj(name, parent);
        Add<T>(go);
        return go;
    }

    /// <summary>A panel: a UI object with the Animator its triggers go to.</summary>
    static GameObject Panel(string name, GameObject parent) => Obj<Animator>(name, parent);

    static TextMeshProUGUI Text(string name, GameObject parent)
    {
        var t = Add<TextMeshProUGUI>(Obj(name, parent));
        Texts.Add(t);
        return t;
    }

    static List<TextMeshProUGUI> TextList(string prefix, int count, GameObject parent)
    {
        var list = new List<TextMeshProUGUI>();
        for (int i = 0; i < count; i++)
            list.Add(Text(prefix + i, parent));
        return list;
    }

    static GameObject ButtonObj(string name, GameObject parent) => Obj<Button>(name, parent);

    static GameObject ImageObj(string name, GameObject parent) => Obj<Image>(name, parent);

    /// <summary>A world object of one cell with a sprite and a collider (tappable).</summary>
    static GameObject WorldObj(string name, (int x, int y) cell)
    {
        var go = Obj(name);
        go.transform.position = CellCentre(cell.x, cell.y);
        Add<SpriteRenderer>(go);
        Add<BoxCollider2D>(go).size = new Vector2(Cell, Cell);
        return go;
    }

    static GameObject Prefab(string name)
    {
        var go = Obj(name);
        Add<SpriteRenderer>(go);
        EngineHost.MarkPrefab(go);
        return go;
    }

    /// <summary>The calls a scene Button makes: its onClick runs `call`, and `click key` goes through the button.</summary>
    static void Wire(GameObject buttonGO, string key, UnityEngine.Events.UnityAction call)
    {
        var button = buttonGO.GetComponent<Button>();
        button.onClick.AddListener(call);
        Wired[key] = button;
    }

    /// <summary>A text object, named after the field, for every TextMeshProUGUI field the component leaves unset.</summary>
    static void FillTexts(Component component, GameObject parent)
    {
        foreach (var f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(TextMeshProUGUI) && f.GetValue(component) == null)
                f.SetValue(component, Text(f.Name, parent));
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>Building prefab i: sprite, one-cell collider, its script with buildingType = i, a heat plant's
    /// UniversalPlantManager (first, so its Start lists the generators before the plant's Start uses them),
    /// a generator's tag, size and heat bar, and the life bar child the plant scripts move.</summary>
    static GameObject BuildingPrefab(int i, GameObject explosion)
    {
        var (name, script, _) = Buildings[i];
        var go = Prefab(name);
        Add<BoxCollider2D>(go).size = new Vector2(Cell, Cell);
        bool heatPlant = script.GetField("lifeBar") != null && script != typeof(WindTurbine);
        if (heatPlant)
            Add<UniversalPlantManager>(go).explosion = explosion;
        var building = (Building)go.AddComponent(script);
        building.buildingType = i;

        var bar = Obj(GeneratorSizes.ContainsKey(i) ? "HeatBar" : "LifeBar", go);
        Add<SpriteRenderer>(bar);
        bar.transform.localPosition = new Vector3(0, -12.8f, 0);
        if (building is Generator1 generator)
        {
            go.tag = "Generator";
            generator.generatorSize = GeneratorSizes[i];
            generator.heatBar = bar;
            generator.explosion = explosion;
        }
        else if (script.GetField("lifeBar") != null)
        {
            script.GetField("lifeBar").SetValue(building, bar);
            script.GetField("activeColor").SetValue(building, Color.white);
            script.GetField("inactiveColor").SetValue(building, Color.gray);
        }
        return go;
    }

    #endregion
}

/// <summary>
/// A world-space UI rect (an area cover): each frame it puts its RectTransform on the screen where its
/// world rect is, as a world-space canvas does, so the engine's UI hit tests block taps on it.
/// </summary>
public class WorldRect : MonoBehaviour
{
    public Vector2 centre;
    public Vector2 size;

    public static void SyncAll()
    {
        foreach (var go in Scene.Objects.Values)
        {
            if (go == null)
                continue;
            var r = go.GetComponent<WorldRect>();
            if (r != null)
                r.Sync();
        }
    }

    void Update()
    {
        Sync();
    }

    public void Sync()
    {
        var cam = Camera.main;
        if (cam == null)
            return;
        var rt = GetComponent<RectTransform>();
        float pixelsPerUnit = cam.pixelHeight / (2f * cam.orthographicSize);
        var screen = cam.WorldToScreenPoint(new Vector3(centre.x, centre.y, 0));
        transform.position = new Vector3(screen.x, screen.y, 0);
        rt.sizeDelta = size * pixelsPerUnit;
    }
}
