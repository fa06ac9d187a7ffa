/*
 * Once a second, starting one second after Start, adds smallResearchCenter.resPointsProduction to
 * the research points through StatsManager for as long as the building exists.
 */
using System.Collections;
using UnityEngine;

public class ResearchCenterSmall : Building
{
    StatsManager statsManager;
    GUI gui;

	// Use this for initialization
	void Start () 
    {
        statsManager = Camera.main.GetComponent<StatsManager>();
        gui = Camera.main.GetComponent<GUI>();

        StartCoroutine(AddResearchPoints());
	}
	
	IEnumerator AddResearchPoints()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            statsManager.AddResearchPoints(statsManager.smallResearchCenter.resPointsProduction);
        }
    }
}
