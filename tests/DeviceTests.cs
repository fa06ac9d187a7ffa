// Jobs 18-26 of ../shared/JOBS.md (language, sound, save, notifications, leaderboard, screenshot,
// camera, overlays, debug and links), then the save formats loading back.
using System;
using System.IO;
using System.Linq;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the game through Run commands and checks scene objects, Stats, PlayerPrefs and
/// the printed lines: the stub engine prints sounds, animator triggers, notifications and links
/// instead of playing or opening them.
/// </summary>
public class DeviceTests : GameTest
{
    [Fact]
    public void Job18_Language_NextAndPreviousRelocalizeEveryTextAndSurviveRestart()
    {
        Assert.Equal("English", Text("LanguageName"));
        Assert.Equal("WIND TURBINE - LIFETIME", Text("LifetimeLabel0"));

        // NextLanguage is clicked twice here, and the second click wraps to the first language.
        // With only two languages, English and Polish, one PreviousLanguage click then lands on
        // Polish again.
        Run("click StatsManager.NextLanguage");
        AssertPolish();
        Run("click StatsManager.NextLanguage");       // from the last language back to the first
        Assert.Equal("English", Text("LanguageName"));
        Assert.Equal("WIND TURBINE - MANAGER", Text("Research3Label"));
        Assert.Equal("en", Image("Flag").sprite.name);
        Run("click StatsManager.PreviousLanguage");   // from the first to the last
        AssertPolish();

        // After Restart the scene is rebuilt from saved state, so Polish is expected to come back
        // from the save.
        Restart();
        AssertPolish();
    }

    /// <summary>
    /// Checks the culture code, the texts that are localised on screen, the flag sprite and the
    /// logo texture loaded for the "pl" folder together, so a partial relocalisation fails.
    /// </summary>
    void AssertPolish()
    {
        Assert.Equal("pl", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        Assert.Equal("Polski", Text("LanguageName"));
        Assert.Equal("TURBINA WIATROWA - ŻYWOTNOŚĆ", Text("LifetimeLabel0"));
        Assert.Equal("TURBINA WIATROWA - MENEDŻER", Text("Research3Label"));
        Assert.Equal("WYTWARZA 0.50 ENERGII NA SEKUNDĘ", Text("wTurbineDesc"));
        Assert.Equal("pl", Image("Flag").sprite.name);
        // Assert.Same needs the very texture instance that Resources hands back, not just an equal
        // one.
        Assert.Same(Resources.Load<Texture2D>("Localization/Textures/pl/IMAGE_LOGO"), Image("Logo").sprite.texture);
    }

    [Fact]
    public void Job19_Sound_ActionsPlayAndMuteSilencesThemAndIsSaved()
    {
        // With money 100 the player can afford building 0, so placing it and selling power each
        // give a sound.
        Stats.money = 100;
        Run("click GUI.BuildMode", "click BuildGUI.ChooseBuilding 0", "tap 1 1",
            "click BuildingSystem.PlaceBuilding", "click GUI.SellPower");
        // AudioSource.PlayOneShot prints "Sound " plus the clip name, but only while the source is
        // enabled and active. The list therefore shows which actions reached the audio.
        Assert.Equal(new[] { "Sound placeFrame", "Sound build", "Sound sell" }, Sounds());

        Run("click GUI.MuteSound");
        Assert.True(Stats.soundMuted);
        Assert.False(Scene.Objects["SoundIcon"].activeSelf);
        // The printed lines are cleared so that Sounds() counts only what happens after muting.
        Printed.Clear();
        Run("wait 1", "click GUI.BuildMode", "click BuildGUI.ChooseBuilding 0", "tap 2 1", "click GUI.SellPower");
        Assert.Empty(Sounds());

        // The mute flag and the hidden SoundIcon must both come back from the save after the
        // restart.
        Restart();
        Assert.True(Stats.soundMuted);
        Assert.False(Scene.Objects["SoundIcon"].activeSelf);
        Run("click GUI.SellPower");
        Assert.Empty(Sounds());
        // Unmuting shows the icon again. The sell that follows is the only sound printed since the
        // restart.
        Run("click GUI.MuteSound", "click GUI.SellPower");
        Assert.True(Scene.Objects["SoundIcon"].activeSelf);
        Assert.Equal(new[] { "Sound sell" }, Sounds());
    }

    [Fact]
    public void Job20_Save_AutosavesAfter5sThenEvery30sSavesOnPauseAndShowsOfflinePanelAfterLongAbsence()
    {
        // The DateString key marks that a save has happened. It is still absent at 4 s and present
        // at 7 s, which puts the first autosave between them.
        Run("wait 4");
        Assert.False(PlayerPrefs.HasKey("DateString"));       // nothing saved yet
        Run("wait 3");
        Assert.True(PlayerPrefs.HasKey("DateString"));        // the first autosave, 5 s after loading
        Stats.money = 1234;
        Run("wait 25");
        // The first autosave stored money 0 as the string "0". Money set afterwards is stored only
        // when the next autosave comes, 30 s after the first.
        Assert.Equal("0", PlayerPrefs.GetString("Money"));    // the next one is 30 s later
        Run("wait 5");
        Assert.Equal("1234", PlayerPrefs.GetString("Money"));

        Stats.money = 777;
        // Pausing the app saves at once, so 777 is stored without waiting for the autosave.
        Run("pause");
        Assert.Equal("777", PlayerPrefs.GetString("Money"));
        Run("resume", "wait 30");                             // now past 60 s since start
        Assert.True(Time.realtimeSinceStartup > 60);
        // A pause and resume with almost no time between them must not open the ChronoPanel.
        Run("pause", "resume");                               // a short absence: no offline panel
        Assert.False(WasPrinted("Animator ChronoPanel SetTrigger Open"));
        Assert.False(Stats.chronoPanelOpen);

        Run("pause");
        // Moving the saved date back two hours makes the resume see an absence of 7200 s. The gain
        // rates are set just before it.
        PlayerPrefs.SetString("DateString", DateTime.Now.AddHours(-2).ToBinary().ToString());
        PlayerPrefs.SetString("MoneyGain", "8");
        PlayerPrefs.SetString("PowerGain", "0.01");
        Run("resume");
        Assert.True(WasPrinted("Animator ChronoPanel SetTrigger Open"));
        Assert.True(Stats.chronoPanelOpen);
        Assert.Equal(7200, Stats.secondsDifference);
        // Worked example: 8 per second times 7200 s over 4 gives 14400, so money becomes 777 +
        // 14400 = 15177. ChronoMoneyText shows the 14400 as "14.40k".
        Assert.Equal(777 + 8 * 7200 / 4, Stats.money);        // offline earnings at a quarter rate
        Assert.Equal("YOU WERE OFFLINE FOR 0d 2h 0m 0s", Text("ChronoTimeText"));
        Assert.Equal("14.40k", Text("ChronoMoneyText"));
        Run("wait 1");
        // Offline power is 0.01 × 7200 / 4 = 18. It is checked after a second of play to show that
        // it is still stored.
        Assert.Equal(0.01 * 7200 / 4, Stats.power, 6);        // offline power stays stored
    }

    [Fact]
    public void Job21_Notifications_WithResearchStep3SavingSchedulesThreeComeBackNotifications()
    {
        // Without research step 3, a save prints no scheduled notification.
        Run("pause", "resume");
        Assert.False(WasPrinted("Notification scheduled"));   // no step 3: nothing scheduled

        Stats.researchPoints = 300;
        Run("click ResearchGUI.UnlockTech 3");                // buying saves
        Assert.Equal(1, Get<ResearchGUI>().unlockedTech[3]);
        // Only the notification lines count here. First comes one line cancelling all, then one
        // line for each of the three delays, in order.
        var lines = Printed.Where(l => l.StartsWith("Notification")).ToList();
        Assert.Equal(4, lines.Count);
        Assert.Equal("Notifications: all cancelled", lines[0]);
        Assert.StartsWith("Notification scheduled in 3 h: Come back to Reactor", lines[1]);
        Assert.StartsWith("Notification scheduled in 24 h: We miss you", lines[2]);
        Assert.StartsWith("Notification scheduled in 47.5 h: Come back, you are the best!", lines[3]);
    }

    [Fact]
    public void Job22_Leaderboard_SavingPostsMoneyAndTheBoardOpens()
    {
        // The score is a long, so 12345.6 is reported as 12345.
        Stats.money = 12345.6;
        Run("pause", "resume");
        Assert.True(WasPrinted("Social: score 12345 reported to YOUR_LEADERBOARD_ID"));
        Run("click SocialPlatforms.ShowLeaderBoardUI");
        Assert.True(WasPrinted("GooglePlayGames: leaderboard shown (YOUR_LEADERBOARD_ID)"));
    }

    [Fact]
    public void Job23_Screenshot_ButtonShareWritesPngAndSendsTheShare()
    {
        Run("click SaveScreenshot.ButtonShare");
        // Exactly one PNG file must be written to the data folder.
        var png = Assert.Single(Directory.GetFiles(DataFolder, "*.png"));
        var bytes = File.ReadAllBytes(png);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes.Take(4));
        // A PNG starts with an 8-byte signature and then the IHDR chunk's length and type, 4 bytes
        // each. Bytes 16 to 19 hold the image width in big-endian order, and the width must equal
        // Screen.width.
        Assert.Equal(Screen.width, (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19]);
        Assert.True(WasPrinted("EXTRA_STREAM, android.net.Uri.parse(file://" + png + ")"));
        Assert.True(WasPrinted("currentActivity.startActivity(android.content.Intent)"));
        Assert.True(Get<SaveScreenshot>().buttonShare.enabled);  // the share view is undone
        Assert.True(Scene.Objects["Logo"].activeSelf);                // the help panel keeps its logo
        Assert.Equal("IMAGE_LOGO", Image("ShareLogo").sprite.name);   // the share's own logo, hidden again
        Assert.False(Scene.Objects["ShareLogo"].activeSelf);
        Assert.True(Scene.Objects["Background"].activeSelf);
    }

    /// <summary>
    /// The start size 231.26 is the one the zoom-in button and a large pinch return to. Screen
    /// units per pixel are 2 × orthographicSize / Screen.height.
    /// </summary>
    [Fact]
    public void Job24_Camera_DragPinchZoomButtonsBordersAndBackButton()
    {
        var cam = Camera.main;
        Run("drag 100 0");                                    // the camera pans against the finger
        // A 100-pixel drag moves the camera by −100 × (2 × 231.26 / Screen.height) in x, checked
        // to 2 decimal places.
        Assert.Equal(-100 * 231.26f / Screen.height * 2, cam.transform.position.x, 2);
        // Very large drags push the camera past the borders, so the position is clamped one unit
        // inside BorderRight and BorderUp.
        Run("drag -20000 0", "drag 0 -20000");
        Assert.Equal(Scene.BorderRight - 1, cam.transform.position.x);
        Assert.Equal(Scene.BorderUp - 1, cam.transform.position.y);

        Run("pinch -200");                                    // fingers closer: zoom out
        // A pinch of −200 pixels widens the view by 200 / Screen.width × ZoomSpeed.
        Assert.Equal(231.26f + 200f / Screen.width * Scene.ZoomSpeed, cam.orthographicSize, 1);
        Run("pinch -4000", "pinch -4000");                   // stops at the widest size
        // The range allows for float rounding after the pinch steps. The zoom-out button must give
        // exactly 640.16.
        Assert.InRange(cam.orthographicSize, 640.15f, 640.16f);
        Run("pinch 4000");
        Assert.Equal(231.26f, cam.orthographicSize);
        Run("click CameraMovement.ZoomOutCamera");
        Assert.Equal(640.16f, cam.orthographicSize);
        Run("click CameraMovement.ZoomInCamera");
        Assert.Equal(231.26f, cam.orthographicSize);

        Run("key Escape");
        Assert.Equal("PRESS BACK AGAIN TO EXIT", Game.Message());
        // The second Escape comes more than 2 s after the first, so it only shows the message
        // again. The third Escape comes within the window and asks to quit.
        Run("wait 3", "key Escape");                          // more than 2 s later: only the message
        Assert.False(EngineHost.QuitRequested);
        Run("key Escape");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Job25_Overlays_GridLinesOnlyInBuildModeFpsReadoutExplosionSoundsAndVanishes()
    {
        Stats.money = 1e6;
        Run("wait 1");
        // GL.vertices is cleared each frame, so outside build mode it is empty.
        Assert.Empty(GL.vertices);
        Assert.Contains("FPS :10", UnityEngine.GUI.labels);
        Run("click GUI.BuildMode", "click BuildGUI.ChooseBuilding 0");
        // Each grid line adds two vertices, so 107 + 100 lines give 414 entries.
        Assert.Equal(2 * (107 + 100), GL.vertices.Count);
        Assert.Contains(new Vector3(-1600, 1792, 0), GL.vertices);
        Run("click GUI.CancelBuild");
        Assert.Empty(GL.vertices);

        Run("wait 1");
        // Building 10 is chosen directly on BuildGUI rather than through a click.
        Get<BuildGUI>().ChooseBuilding(10);                   // a coal burner with no generator beside it
        Run("tap 1 1", "click BuildingSystem.PlaceBuilding");
        Assert.True(WasPrinted("Sound explosion"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Explosion_Controller>());
        Run("wait 1");
        // The explosion object is gone one second later.
        Assert.Null(UnityEngine.Object.FindObjectOfType<Explosion_Controller>());
    }

    [Fact]
    public void Job26_DebugAndLinks_KeysMoneyButtonsAndLinks()
    {
        Run("key R");
        Assert.True(WasPrinted("Animator RateUsPanel SetTrigger Show"));
        Run("wait 7");
        // By 7 s the autosave has written DateString. Key E then deletes the saved keys and leaves
        // prefs.txt blank.
        Assert.True(PlayerPrefs.HasKey("DateString"));
        Run("key E");
        Assert.False(PlayerPrefs.HasKey("DateString"));
        Assert.Empty(File.ReadAllText(Path.Combine(DataFolder, "prefs.txt")).Trim());

        Run("click GUI.AddMoney", "click GUI.AddRes");
        Assert.Equal(1e27, Stats.money);
        Assert.Equal(1e19, Stats.researchPoints);
        // The reset brings money and research points back to exactly 0.
        Run("click GUI.ResetMoneyAndRes");
        Assert.Equal(0, Stats.money);
        Assert.Equal(0, Stats.researchPoints);

        // Each link button prints "OpenURL" plus its address. They must come in click order, and
        // the rate link must equal GUI.appstoreLink.
        Run("click GUI.MailAZ", "click GUI.TwitterAZ", "click GUI.TwitterLORVIVIO", "click GUI.Rate");
        Assert.Equal(new[] { "OpenURL mailto:contact@studio.example", "OpenURL http://twitter.com/example_dev",
            "OpenURL https://twitter.com/example_studio", "OpenURL " + GUI.appstoreLink },
            Printed.Where(l => l.StartsWith("OpenURL")));
    }

    // ---- the save formats loading back ----

    [Theory]
    [InlineData(32)]
    [InlineData(31)]  // a save from before the last research step: padded to 32 on load
    public void SaveFormat_NewPlayerDataInPlayerPrefsLoadsBackBuildingsTechsAndAreas(int techCount)
    {
        // Before anything is saved, the load for this key gives null.
        Assert.Null(Serializer.LoadfromPlayerPrefs<NewPlayerData>(GameData.NEW_SAVE_KEY));  // no save yet
        // Each tuple is (building type, lifetime, x, y).
        var data = Data(new[] { (0, 3.0, 1, 1), (1, 0.0, -3, 4), (8, 0.0, 12, 2) });
        data.unlockedTechs = new int[techCount];
        data.unlockedTechs[0] = data.unlockedTechs[2] = data.unlockedTechs[5] = 1;
        data.unlockedAreas[0] = 1;
        data.bannerShow = false;
        data.offersInt = 2;
        Serializer.SavetoPlayerPrefs(GameData.NEW_SAVE_KEY, data);

        Game.Start(DataFolder);                               // the app was killed: no save on the way out
        var pos = Get<BuildingSystem>().buildingsPos;
        // Lifetime was saved as 3.0. The range 2 to 3 also accepts a value that has dropped after
        // load.
        Assert.InRange(Assert.IsType<WindTurbine>(pos[new Vector2(1, 1)]).lifetime, 2, 3);
        Assert.Equal(Scene.CellCentre(-3, 4), Assert.IsType<Office1>(pos[new Vector2(-3, 4)]).transform.position);
        Assert.IsType<Battery>(pos[new Vector2(12, 2)]);     // in area 0, bought
        Assert.Equal(3, GameData.data.buildingsScripts.Count);
        Assert.Equal(32, GameData.data.unlockedTechs.Length);
        // Techs 0, 2 and 5 were set in the save, and ResearchGUI shows the same pattern in its
        // first seven entries.
        Assert.Equal(new[] { 1, 0, 1, 0, 0, 1, 0 }, Get<ResearchGUI>().unlockedTech.Take(7));
        Assert.Equal(1, Get<MapUnlockSystem>().unlockedAreas[0]);
        // Area 0 is unlocked in the save, so its cover is hidden. Area 1 keeps its cover.
        Assert.False(Scene.Objects["Area0Cover"].activeSelf);
        Assert.True(Scene.Objects["Area1Cover"].activeSelf);
        Assert.False(GameData.data.bannerShow);
        Assert.Equal(2, GameData.data.offersInt);
    }

    [Fact]
    public void SaveFormat_SavetoFileLoadsBackAndGivesNullForMissingOrOtherType()
    {
        string file = Path.Combine(DataFolder, "slot.dat");
        // A file that does not exist loads as null.
        Assert.Null(Serializer.LoadfromFile<NewPlayerData>(file));

        Serializer.SavetoFile(file, Data(new[] { (0, 5.0, 1, 1), (1, 0.0, 2, 1), (13, 0.0, 3, 1) }));
        var shorter = Data(new[] { (21, 30.0, -2, 3) });
        shorter.unlockedAreas[4] = 1;
        // The shorter save replaces the longer one, so reading it back must give only one building
        // and no leftover bytes from the first.
        Serializer.SavetoFile(file, shorter);                 // written over the longer save
        var back = Serializer.LoadfromFile<NewPlayerData>(file);
        var b = Assert.Single(back.buildingsSerializable);
        Assert.Equal((21, 30.0, -2, 3), (b.buildingType, b.lifetime, b.x, b.y));
        Assert.Equal(1, back.unlockedAreas[4]);

        string other = Path.Combine(DataFolder, "other.dat");
        Serializer.SavetoFile(other, new BuildingSerializable());
        // A file holding a BuildingSerializable cannot load as NewPlayerData, and the load gives
        // null.
        Assert.Null(Serializer.LoadfromFile<NewPlayerData>(other));
    }

    // ---- helpers ----

    static NewPlayerData Data((int type, double life, int x, int y)[] buildings)
    {
        // Builds a save with default fields and one BuildingSerializable for each tuple, in the
        // given order.
        var data = new NewPlayerData();
        foreach (var (type, life, x, y) in buildings)
            data.buildingsSerializable.Add(new BuildingSerializable { buildingType = type, lifetime = life, x = x, y = y });
        return data;
    }

    static string Text(string name)
    {
        // Reads the TextMeshProUGUI text on the named scene object. A missing name throws from the
        // dictionary.
        return Scene.Objects[name].GetComponent<TextMeshProUGUI>().text;
    }

    static Image Image(string name)
    {
        return Scene.Objects[name].GetComponent<Image>();
    }

    string[] Sounds()
    {
        // These are the sound records in print order, taken from all printed lines since the last
        // clear.
        return Printed.Where(l => l.StartsWith("Sound ")).ToArray();
    }
}
