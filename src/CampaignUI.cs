/*
 * Shows the pre-battle campaign screen, with the current scenario's briefing or a journal of past
 * scenarios. Either view is scrolled by a slider. Start takes the scenario number from GlobalData
 * and builds both text lists once. OnGUI then draws 18 lines from the offset the slider sets.
 * Enter Battle starts a fade whose callback stores the scenario settings and loads the battle
 * loader scene. Without the purchase, battles from MAX_LOCKED_SCENARIO onward cannot be entered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampaignUI : MonoBehaviour
{
    private const int MAX_LOCKED_SCENARIO = 4;

    public GUISkin skin;
    public Texture2D backgroundTexture;
    public Texture2D blackTexture;
    public GameObject fadePrefab;
    public AudioClip selectedSound;
    public GameObject confirmPrefab;
    public SlidingUIPanel panel;
    public ScanlineEffect scanlineRenderer;
    public IAPUnlocker iapManager;

    public Texture2D messageBreakBarTexture;
    public CampaignData _campaignData;
    private int _scenarioNo;
    private float _sliderPos;
    /// <summary>
    /// The first visible line of the briefing; _journalBase does the same for the journal. Both
    /// views share one _sliderPos.
    /// </summary>
    private int _baseline;
    private string[] _briefingText;
    private List<string> _journalText;
    private int _journalBase;
    private List<Color> _journalColor;

    private bool loading;
    private bool _showBriefing;

    IEnumerator Start()
    {
        _scenarioNo = Manager<GlobalData>.Instance.CampaignBattleNo;
        LoadBriefingText();
        LoadJournalText();

        _showBriefing = true;

        GameObject go = GameObject.Find("MusicMixer");
        if (go != null)
        {
            MusicMixer mixer = go.GetComponent<MusicMixer>();
            if (mixer != null)
            {
                mixer.Play(MusicTrack.Theme);
            }
        }

        yield return new WaitForSeconds(0.25f);
        panel.Appear();
    }
    
    private void LoadBriefingText()
    {
        // There must be a briefing asset for the current battle number.
        TextAsset textAsset = _campaignData.briefings[_scenarioNo];
        _briefingText = textAsset.text.Split('\n');
    }

    /// <summary>
    /// The journal asset holds one section per scenario, split by "&gt;&gt;&gt;" lines, and the
    /// separators are kept. Earlier scenarios keep every line, the first one prefixed with its
    /// date. Later sections show only a placeholder in place of their first line. With _scenarioNo
    /// 1, "A\nB\n&gt;&gt;&gt;\nC" gives "date0 : A", "B", "&gt;&gt;&gt;", "date1 : (current
    /// scenario)". _journalColor stays parallel, with one colour per entry.
    /// </summary>
    private void LoadJournalText()
    {
        string [] text = _campaignData.journalText.text.Split('\n');
        _journalText = new List<string>();
        _journalColor = new List<Color>();

        int scenario = 0;
        bool scenarioDateStamped = false;
        foreach( string line in text )
        {
            if ( line == ">>>" )
            {
                _journalText.Add( line );
                ++scenario;
                scenarioDateStamped = false;
                _journalColor.Add( Color.white );
            } 
            else if ( scenario < _scenarioNo )
            {
                string prefix;
                if ( !scenarioDateStamped )
                {
                    prefix = _campaignData.scenarioDate[scenario] + " : " + line;
                }
                else
                {
                    prefix = line;
                }
                scenarioDateStamped = true;
                _journalText.Add( prefix );
                _journalColor.Add( Color.white );
            } 
            else if ( !scenarioDateStamped )
            {
                string prefix;
                if (scenario == _scenarioNo)
                {
                    prefix = _campaignData.scenarioDate[scenario] + " : (current scenario)";
                    _journalColor.Add( new Color( 0.5f, 0.67f, 0.73f ) );
                }
                else 
                {
                    // Later scenarios show as locked only when the current battle is already at
                    // the locked limit and nothing is purchased.
                    if (!iapManager.Unlocked && _scenarioNo >= MAX_LOCKED_SCENARIO)
                    {
                        prefix = "????-??-?? : (locked)";
                    }
                    else
                    {
                        prefix = "????-??-?? : (incomplete)";
                    }
                    _journalColor.Add(new Color(0.75f, 0.75f, 0.75f, 0.5f));
                }
                scenarioDateStamped = true;
                _journalText.Add( prefix );
            }
        }
        
    }
	
	void OnGUI()
    {
        GUIEx.BeginScaling();
        GUI.skin = skin;
        
        // Draw Background
        GUI.DrawTexture( new Rect( 0, 0, 1024, 768 ), backgroundTexture );
        GUI.color = new Color( 1, 1, 1, 0.5f );
        GUI.DrawTexture( new Rect( 0, panel.UIPosition.y, 1024, 80 ), blackTexture );
        GUI.color = Color.white;

        // Home is disabled while loading and goes to the main menu with no fade.
        GUI.enabled = !loading;
        // Home Button
        if ( scanlineRenderer.Button( new Rect( 20, panel.UIPosition.y, 80, 80), "Home", skin.GetStyle("HomeButton") ))
        {
            Manager<AudioManager>.Instance.Play(selectedSound);
            Application.LoadLevel( "mainmenu" );
        }

        GUI.enabled = true;
        if (_showBriefing)
        {
            DrawBriefingText();
        }
        else
        {
            DrawJournal();
        }
          
        // Toggle Journal/Briefing buttons
        if (scanlineRenderer.Button(new Rect(854, 70, 120, 80), _showBriefing ? "Journal" : "Briefing"))
        {
            Manager<AudioManager>.Instance.Play(selectedSound);
            _showBriefing = !_showBriefing;
            // Switching views puts the slider back at the top.
            _sliderPos = 0;
        }
        
        // Journal/Briefing Slider
        if (_showBriefing)
        {
            if (_briefingText.Length > 18)
            {
                _sliderPos = GUI.VerticalSlider( new Rect( 920, 150, 60, 350 ), _sliderPos, 0, _briefingText.Length - 18 );
                _baseline = Mathf.RoundToInt( _sliderPos );
            }
        }
        else
        {
            if (_journalText.Count > 18)
            {
                _sliderPos = GUI.VerticalSlider( new Rect( 920, 150, 60, 350 ), _sliderPos, 0, _journalText.Count - 18 );
                _journalBase = Mathf.RoundToInt( _sliderPos );
            }                
        }

        // The Enter Battle button is disabled while loading, and at the locked limit until purchase.
        GUI.enabled = !loading;
        if (!iapManager.Unlocked && Manager<GlobalData>.Instance.CampaignBattleNo >= MAX_LOCKED_SCENARIO)
        {
            GUI.enabled = false;
        }

        // Enter Battle Button        
        if (Manager<GlobalData>.Instance.CampaignBattleNo < GlobalData.MAX_SCENARIOS)
        {
            if (scanlineRenderer.Button(new Rect(850, panel.UIPosition.y, 150, 80), "Enter Battle"))
            {
                Manager<AudioManager>.Instance.Play(selectedSound);                
                CameraFader cf = ((GameObject)Instantiate(fadePrefab)).GetComponent<CameraFader>();
                cf.OnFadeComplete = OnFade;
                // Home and Enter Battle stay disabled until the fade calls OnFade.
                loading = true;
                panel.Disappear();
            }
        }

        // Unlock Options
        GUI.enabled = true;
        if (!iapManager.Unlocked)
        {
            GUI.Label(new Rect(412, panel.UIPosition.y + 75, 200, 20), "Tap to unlock all campaign scenarios & disable Ads", skin.GetStyle("InstructionLabel"));
            if (scanlineRenderer.Button(new Rect(412, panel.UIPosition.y, 200, 70), "Unlock"))
            {
                iapManager.Unlock();
            }
        }

    	GUIEx.EndScaling();
    }
    
    void OnFade()
    {        
        Manager<GlobalData>.Instance.GameType = GameType.Campaign;
        // The skybox comes from the current scenario's ScenarioData.
        Manager<GlobalData>.Instance.SkyboxIndex = _campaignData.scenarioData[_scenarioNo].backgroundIndex;

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("MissionNo", Manager<GlobalData>.Instance.CampaignBattleNo.ToString());
        FlurryBinding.logEventWithParameters("StartCampaignScenario", param, false);

        Application.LoadLevel("battlesceneloader");
    }

	void DrawBriefingText()
    {
		// Centres short briefings: 10 lines start at (768 - 300)/2 - 40 = 194. 18 lines would give
		// 74, which is clamped to 100.
		int y = (768 - (_briefingText.Length * 30))/2 - 40;
		if (y < 100) y = 100;
		
        int l = _baseline;
        for (int i = 0; i < 18; ++i)
        {
            // Past the end, nothing is drawn and y stops moving.
            if (l < _briefingText.Length)
            {
                string line = _briefingText[l];

                if ( line == ">>>" )
                {
                    scanlineRenderer.DrawTexture( new Rect( 120, y, 512, 15 ), messageBreakBarTexture );
                } 
                else
                {
                    scanlineRenderer.LabelShadow(new Vector2(100, y), line); // HUD text is in lines of 30 pixels
                }
				y += 30;
            }
            ++l;
        }
    }

    void DrawJournal()
    {
        int y = 100;
        // Always draws 18 entries from _journalBase, starting at a fixed top of 100.
        for (int l = 0; l < 18; ++l)
        {
            Color c = _journalColor[_journalBase + l];
            string line = _journalText[_journalBase + l];

            if ( line != ">>>" )
            {
                scanlineRenderer.LabelShadow(new Vector2(100, y), line, c); // HUD text is in lines of 30 pixels
            }
            else
            {
                scanlineRenderer.DrawTexture( new Rect( 120, y, 512, 15 ), messageBreakBarTexture );
            }
            y += 30;
        }
    }
}
