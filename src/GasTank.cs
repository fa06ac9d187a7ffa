/*
 * A building that, on Start, looks up StatsManager and GUI on the main camera and runs
 * AddResources, which waits one second and then finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GasTank : Building
{
    private StatsManager statsManager;
    private GUI gui;

    void Start()
    {
        statsManager = Camera.main.GetComponent<StatsManager>();
        gui = Camera.main.GetComponent<GUI>();

        StartCoroutine(AddResources());
    }

    IEnumerator AddResources()
    {
        yield return new WaitForSeconds(1f);
    }
}
