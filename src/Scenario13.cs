/*
 * Raises Aggression to 1.25 on each AIBrain found in the scene when the scenario initialises;
 * Start and Update do nothing.
 */
using UnityEngine;

public class Scenario13 : IScenarioScript
{
    void Start()
    {

    }

    void Update()
    {
    }

    public override void InitialiseScenario()
    {
        AIBrain[] brains = GameObject.FindObjectsOfType(
            typeof(AIBrain)) as AIBrain[];
        foreach (AIBrain curBrain in brains)
        {
            curBrain.Aggression = 1.25f;
        }
    }

}
