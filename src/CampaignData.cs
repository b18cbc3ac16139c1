/*
 * Holds inspector-set campaign assets per scenario and splits the journal asset into lines at
 * Start, so JournalText returns one line for each scenario index.
 */
using UnityEngine;

public class CampaignData : MonoBehaviour 
{
    public TextAsset[] briefings;
    public string[] scenarioDate;
    public ScenarioData[] scenarioData;
    public TextAsset journalText;
    public int debugScenario;
    private string[] _journalText;

	void Start () 
    {
        _journalText = journalText.text.Split('\n');		
	}

    public string JournalText( int scenario )
    {
        if (scenario >= 0 && scenario < GlobalData.MAX_SCENARIOS)
        {
            return _journalText[scenario];
        }
        return string.Empty;
    }
	
}
