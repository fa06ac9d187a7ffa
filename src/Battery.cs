/*
 * Counts itself into the shared battery total while it exists, refreshing the power text on
 * creation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Battery : Building
{
    StatsManager statsManager;
    GUI gui;

    void Start()
    {
        statsManager = Camera.main.GetComponent<StatsManager>();
        gui = Camera.main.GetComponent<GUI>();
        statsManager.batteryAmount++;
        gui.UpdateTexts("PowerText");
    }

    void OnDestroy()
    {
        statsManager.batteryAmount--;
    }
}
