/*
 * Stores heat that producers push in through AddHeat and, once per second, turns up to a
 * size-dependent amount of it into power through StatsManager.AddPower. generatorSize picks which
 * StatsManager entry supplies the conversion rate and the heat capacitance. After each conversion,
 * UpdateLifeBar redraws the heat bar and explodes the generator if the remaining heat is above
 * capacitance. Exploding removes the generator from GameData.data.buildingsScripts, spawns the
 * explosion prefab and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;

public class Generator1 : Building
{
    private StatsManager statsManager;
    private GUI gui;

    /// <summary>
    /// The value must match one of the four case labels exactly. With any other value no heat is
    /// converted, the bar keeps its last fill and the generator never explodes.
    /// </summary>
    public string generatorSize;
    /// <summary>
    /// Stored heat; AddHeat increases it and only the conversion loop reduces it.
    /// </summary>
    private double capacity;

    public GameObject heatBar;
    public GameObject explosion;

    float capacitybarTimer;
    Vector2 barPosition;
    Vector2 barScale;
    List<GameObject> actualHeatProducers;

    void Start()
    {
        statsManager = Camera.main.GetComponent<StatsManager>();
        gui = Camera.main.GetComponent<GUI>();
        actualHeatProducers = new List<GameObject>();
        StartCoroutine(ConvertHeatToPower());
    }

    /// <summary>
    /// Heat is added even before Start has created actualHeatProducers; in that case only the
    /// producer tracking is skipped and a debug event is logged.
    /// </summary>
    public void AddHeat(double heat, GameObject heatProducer)
    {
        capacity += heat;
        if (actualHeatProducers == null)
        {
            GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Debug, "Generator actualHeatProducers == null");
        } else
        {
            // Each producer object is recorded once, however often it adds heat.
            if (!actualHeatProducers.Contains(heatProducer))
            {
                actualHeatProducers.Add(heatProducer);
            }
        }
            
    }
    
    IEnumerator ConvertHeatToPower()
    {
        while (true)
        {
            // Each tick converts the smaller of capacity and heatConversion. For example, with a
            // rate of 5, 12 stored adds 5 power and leaves 7, while 3 stored adds 3 and leaves 0.
            if (capacity > 0)
            {
                switch (generatorSize)
                {
                    case "SmallGenerator":
                        if (capacity > statsManager.smallGenerator.heatConversion)
                        {
                            statsManager.AddPower(statsManager.smallGenerator.heatConversion);
                            capacity -= statsManager.smallGenerator.heatConversion;
                        }
                        else
                        {
                            statsManager.AddPower(capacity);
                            capacity -= capacity;
                        }
                        break;
                    case "MediumGenerator":
                        if (capacity > statsManager.mediumGenerator.heatConversion)
                        {
                            statsManager.AddPower(statsManager.mediumGenerator.heatConversion);
                            capacity -= statsManager.mediumGenerator.heatConversion;
                        }
                        else
                        {
                            statsManager.AddPower(capacity);
                            capacity -= capacity;
                        }
                        break;
                    case "BigGenerator":
                        if (capacity > statsManager.bigGenerator.heatConversion)
                        {
                            statsManager.AddPower(statsManager.bigGenerator.heatConversion);
                            capacity -= statsManager.bigGenerator.heatConversion;
                        }
                        else
                        {
                            statsManager.AddPower(capacity);
                            capacity -= capacity;
                        }
                        break;
                    case "TheBiggestGenerator":
                        if (capacity > statsManager.theBiggestGenerator.heatConversion)
                        {
                            statsManager.AddPower(statsManager.theBiggestGenerator.heatConversion);
                            capacity -= statsManager.theBiggestGenerator.heatConversion;
                        }
                        else
                        {
                            statsManager.AddPower(capacity);
                            capacity -= capacity;
                        }
                        break;
                }
            }
            // This runs on every tick, including when capacity is 0, so the explosion check always
            // follows the conversion.
            UpdateLifeBar();
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Overflow is judged after conversion. With capacitance 100 and a rate of 10, 105 stored drops
    /// to 95 and the generator survives, while 115 drops only to 105 and it explodes.
    /// </summary>
    void UpdateLifeBar()
    {
        switch (generatorSize)
        {
            case "SmallGenerator":
                capacitybarTimer = (float)capacity / (float)statsManager.smallGenerator.heatCapacitance;
                if (capacity > statsManager.smallGenerator.heatCapacitance)
                {
                    Explode();
                }
                break;
            case "MediumGenerator":
                capacitybarTimer = (float)capacity / (float)statsManager.mediumGenerator.heatCapacitance;
                if (capacity > statsManager.mediumGenerator.heatCapacitance)
                {
                    Explode();
                }
                break;
            case "BigGenerator":
                capacitybarTimer = (float)capacity / (float)statsManager.bigGenerator.heatCapacitance;
                if (capacity > statsManager.bigGenerator.heatCapacitance)
                {
                    Explode();
                }
                break;
            case "TheBiggestGenerator":
                capacitybarTimer = (float)capacity / (float)statsManager.theBiggestGenerator.heatCapacitance;
                if (capacity > statsManager.theBiggestGenerator.heatCapacitance)
                {
                    Explode();
                }
                break;
        }          
        // Vector2.Lerp clamps the fill to 0..1, so the bar never grows past full, even on the tick
        // of an explosion.
        barPosition = Vector2.Lerp(new Vector2(-12.5f, -12.8f), new Vector2(0f, -12.8f), capacitybarTimer);                            //tworzy pozycjê dla lifebara lerpuj¹c miêdzy -12.8f a 0f 
        barScale = Vector2.Lerp(new Vector2(0, 1), new Vector2(1, 1), capacitybarTimer);
        heatBar.transform.localPosition = barPosition;                                  //przenosi lifebar do pozycji
        heatBar.transform.localScale = barScale;                                        //skaluje go 
    }

    /// <summary>
    /// The building is removed from GameData's list before its object is destroyed.
    /// </summary>
    void Explode() {
        if(GetComponent<Building>() != null) {
            GameData.data.buildingsScripts.Remove(GetComponent<Building>());
        }
        Instantiate(explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
