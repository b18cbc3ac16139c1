/*
 * Holds inspector settings for one campaign scenario. CampaignUI reads backgroundIndex to pick the
 * battle skybox.
 */
using UnityEngine;

public class ScenarioData : MonoBehaviour
{
    public int scenarioNo;

    public ShipType[] reinforcements;
    public NautilidData[] nautilids;
    public int minesCount;
    public bool carryoverLifePoints;
    public GameObject scenerioScriptPrefab;
    public int HoldForTurn;

    public Rect[] AsteroidRegions;
    public int AsteroidCount;
    public int backgroundIndex;
}
