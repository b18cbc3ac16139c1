/*
 * Holds one enemy ship's scenario placement (type, grid position, arrival round, destination) and,
 * in the editor, draws its icon when its parent scenario matches CampaignData's debugScenario.
 */
using UnityEngine;

public class NautilidData : MonoBehaviour {

    public ShipType shipType;
    public Vector2 position;
    public int appearanceRound;
    public Vector2 destination;

    /// <summary>
    /// Editor-only preview of the enemies in the scenario selected by debugScenario on
    /// CampaignData.
    /// </summary>
    void OnDrawGizmos()
    {
        // Needs an object named "CampaignData" and a ScenarioData on the parent, or this throws on
        // each redraw.
        GameObject go = GameObject.Find("CampaignData");
        CampaignData campaignData = go.GetComponent<CampaignData>();
        ScenarioData scenarioData = transform.parent.GetComponent<ScenarioData>();

        if (scenarioData.scenarioNo == campaignData.debugScenario)
        {
            string icon = string.Empty;
            // Ship types not listed leave the icon empty.
            switch (shipType)
            {
                case ShipType.NautilidFighter:
                    icon = "nautilid_fighter.png";
                    break;
                case ShipType.NautilidBomber:
                    icon = "nautilid_bomber.png";
                    break;
                case ShipType.NautilidGunship:
                    icon = "nautilid_gunship.png";
                    break;
                case ShipType.NautilidWarrior:
                    icon = "nautilid_warship.png";
                    break;
                case ShipType.NautilidHive:
                    icon = "nautilid_hive.png";
                    break;
            }

            // Ships present from round 0 draw white. Later arrivals draw gray.
            Gizmos.color = appearanceRound == 0 ? Color.white : Color.gray;
            // The cast truncates toward zero while position uses Floor. For example, z = -2.3 puts
            // the icon at z -2 but sets position.y to 3.
            Gizmos.DrawIcon(new Vector3((int)transform.position.x, 0, (int)transform.position.z), icon);

            // Writes the dragged editor position back as grid coordinates, with z negated into
            // rows.
            position.x = Mathf.Floor(transform.position.x);
            position.y = -Mathf.Floor(transform.position.z);
        }
    }
}
