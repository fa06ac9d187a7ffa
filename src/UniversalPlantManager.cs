/*
 * Removes a plant building when no generator-tagged building sits in any of the four grid cells
 * next to it. Start caches the StatsManager, BuildingSystem and GUI components from the main
 * camera, creates four neighbour slots and runs the first check. CheckPositions is public, so it
 * can be run again later. It fills the slots from the building map and counts the filled ones.
 * When none are filled, it spawns an explosion, unregisters the building, hides and destroys the
 * object, and for a solar plant schedules a warning panel once.
 */
using System.Collections.Generic;
using UnityEngine;

public class UniversalPlantManager : MonoBehaviour
{
    StatsManager statsManager;

    BuildingSystem buildingSystem;

    GUI gui;

    public List<GameObject> generators;

    public GameObject explosion;

    public int generatorsAmount;

    void Start()
    {
        statsManager = Camera.main.GetComponent<StatsManager>();
        buildingSystem = Camera.main.GetComponent<BuildingSystem>();
        gui = Camera.main.GetComponent<GUI>();
        
        // Slot order is right, left, up, down, matching the checks in CheckPositions. The list
        // must exist before the first check writes into it.
        generators = new List<GameObject> { null, null, null, null };

        CheckPositions();
    }

    public void CheckPositions()
    {
        // Converts world units to 32-unit cells, with the +16 rounding to the nearest cell; e.g. x
        // = 40 gives (40 + 16) / 32 = 1.
        int gridX = ((int)transform.position.x + 16) / 32;
        int gridY = ((int)transform.position.y + 16) / 32;

        generatorsAmount = 0;

        if(buildingSystem.buildingsPos[new Vector2(gridX + 1, gridY)] != null && buildingSystem.buildingsPos[new Vector2(gridX + 1, gridY)].CompareTag("Generator"))
        {
            generators[0] = buildingSystem.buildingsPos[new Vector2(gridX + 1, gridY)].gameObject;
        }

        if(buildingSystem.buildingsPos[new Vector2(gridX - 1, gridY)] != null && buildingSystem.buildingsPos[new Vector2(gridX - 1, gridY)].CompareTag("Generator"))
        {
            generators[1] = buildingSystem.buildingsPos[new Vector2(gridX - 1, gridY)].gameObject;
        }

        if(buildingSystem.buildingsPos[new Vector2(gridX, gridY + 1)] != null && buildingSystem.buildingsPos[new Vector2(gridX, gridY + 1)].CompareTag("Generator"))
        {
            generators[2] = buildingSystem.buildingsPos[new Vector2(gridX, gridY + 1)].gameObject;
        }

        if(buildingSystem.buildingsPos[new Vector2(gridX, gridY - 1)] != null && buildingSystem.buildingsPos[new Vector2(gridX, gridY - 1)].CompareTag("Generator"))
        {
            generators[3] = buildingSystem.buildingsPos[new Vector2(gridX, gridY - 1)].gameObject;
        }

        // The count covers all four slots, including any filled by earlier calls.
        foreach(GameObject generator in generators)
        {
            if(generator != null)
            {
                generatorsAmount++;
            }
        }

        if(generatorsAmount == 0)
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
            if(GetComponent<Building>() != null)
            {
                GameData.data.buildingsScripts.Remove(GetComponent<Building>());
            }
            // The object is hidden at once and destroyed 0.9 seconds later.
            gameObject.SetActive(false);
            Destroy(gameObject, 0.9f);
            // The shared destroyWarning flag is set here, so later solar plants skip the warning
            // once it has been scheduled.
            if(gameObject.name == "SolarPlant_Tile(Clone)" && !statsManager.destroyWarning)
            {
                Invoke("ShowWarningPanel", 0.8f);
                statsManager.destroyWarning = true;
            }
        }
    }

    void ShowWarningPanel()
    {
        gui.destroyPanelAnim.SetTrigger("Show");
    }
}
