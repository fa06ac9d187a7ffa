/*
 * Counts Office7 buildings in StatsManager.office7Amount: Start adds one and OnDestroy removes
 * one.
 */
using UnityEngine;

public class Office7 : Building
{
    StatsManager statsManager;
    GUI gui;

    void Start()
    {
        statsManager = Camera.main.GetComponent<StatsManager>();
        gui = Camera.main.GetComponent<GUI>();

        statsManager.office7Amount++;
    }

    void OnDestroy()
    {
        statsManager.office7Amount--;
    }
}
