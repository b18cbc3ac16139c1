/*
 * Draws the campaign setup menu with immediate-mode GUI. From it the player can continue, start a
 * new Arcade or Classic campaign, reset one after confirming, go home or unlock. _context decides
 * which buttons are enabled. Coroutines swap the sliding panels, waiting for each panel's
 * changeStateTime before showing the next. The campaign-active flag is stored in PlayerPrefs.
 * Leaving the menu creates a fader whose completion callback loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampaignSetupUI : MonoBehaviour
{
    private const string CAMPAIGN_ACTIVE_KEY = "CampaignActive";

    /// <summary>
    /// Default enables the main buttons, ChooseCampaignType enables the type panel, and Leaving
    /// disables everything, Home included, during a scene change.
    /// </summary>
    private enum Context
    {
        Default,
        ChooseCampaignType,
        Leaving
    }

    public GUISkin skin;
    public SlidingUIPanel _mainPanel;
    public SlidingUIPanel _campaignTypePanel;
    public SlidingUIPanel _headerPanel;
    public AudioClip selectedSound;
    public GameObject confirmPrefab;
    public IAPUnlocker iapManager;
    public Texture2D headerTexture;
    public Texture2D footerTexture;
    public TextAsset hudDisplayText;
    public GameObject fader;
    public ScanlineEffect _scanlineEffect;

    private bool _inCampaign;
    private string[] hudLines;

    private Context _context;

    IEnumerator Start()
    {
        _context = Context.Default;

        // The battle number is checked only when the key was never written. Once the key exists,
        // its stored flag wins.
        if (!PlayerPrefs.HasKey(CAMPAIGN_ACTIVE_KEY))
        {
            if (Manager<GlobalData>.Instance.CampaignBattleNo > 0)
            {
                _inCampaign = true;
            }
        }
        else
        {
            _inCampaign = (PlayerPrefs.GetInt(CAMPAIGN_ACTIVE_KEY, 0) == 0) ? false : true;
        }


        hudLines = hudDisplayText.text.Split('\n');

        yield return new WaitForSeconds(0.25f);

        _mainPanel.Appear();
        _headerPanel.Appear();
    }

    void OnGUI()
    {
        GUIEx.BeginScaling();
        GUI.skin = skin;

        // The header and footer follow the animated panel positions, so they slide together with
        // the panels.
        GUI.DrawTexture(new Rect(_headerPanel.UIPosition.x, _headerPanel.UIPosition.y, 1024, 128), headerTexture);
        GUI.DrawTexture(new Rect(0, _mainPanel.UIPosition.y + 370, 1024, 128), footerTexture);

        GUIStyle instructionStyle = skin.GetStyle("InstructionLabel");

        bool guiNormalStatus = true;
        // While a confirm dialog exists, its result is read on every OnGUI pass and all other
        // controls are disabled. Yes resets and opens the type choice; No only closes the dialog.
        if (ConfirmDialog.Instance != null)
        {
            ConfirmDialog.Instance.Display();
            GUI.enabled = false;
            if (ConfirmDialog.Instance.Result == ConfirmResult.Yes)
            {
                Manager<AudioManager>.Instance.Play(selectedSound);
                ResetCampaign();
                ConfirmDialog.Instance.End();
            }
            else if (ConfirmDialog.Instance.Result == ConfirmResult.No)
            {
                Manager<AudioManager>.Instance.Play(selectedSound);
                ConfirmDialog.Instance.End();
            }
            guiNormalStatus = false;
        }

        // Go Home button
        GUI.enabled = _context != Context.Leaving && guiNormalStatus;        
        if (_scanlineEffect.Button(new Rect(20, _mainPanel.UIPosition.y + 410, 80, 80), "Home"))
        {
            StartCoroutine(GoHome());
            Manager<AudioManager>.Instance.Play(selectedSound);
        }

        // Buttons
        GUI.enabled = _context == Context.Default && guiNormalStatus;
        if (_context == Context.Default)
        {
            if (_inCampaign)
            {
                // The float cast avoids integer division. Battle 6 with MAX_SCENARIOS at 15 gives
                // 0.4 * 100, shown as 40%.
                string message = string.Format("Progress : {0} of 15 scenarios. ({1}%)", Manager<GlobalData>.Instance.CampaignBattleNo,
                    (int)(((float)Manager<GlobalData>.Instance.CampaignBattleNo / GlobalData.MAX_SCENARIOS) * 100));

                GUI.Label(new Rect(620, _mainPanel.UIPosition.y + 15, 300, 30), message);

                message = string.Format("Turn time limits are {0}", Manager<GlobalData>.Instance.CampaignMode == GlobalData.CAMPAIGN_MODE_ARCADE ? "ON" : "OFF");
                GUI.Label(new Rect(620, _mainPanel.UIPosition.y + 40, 300, 30), message);
            }
            // Continue is enabled only while a campaign is active.
            GUI.enabled = _inCampaign && guiNormalStatus;

            // Begin Campaign            
            string beginMessage = Manager<GlobalData>.Instance.CampaignBattleNo == 0 ? "Begin Campaign" : "Continue Campaign";
            if (_scanlineEffect.Button(new Rect(412, _mainPanel.UIPosition.y, 200, 80), beginMessage))
            {
                Manager<AudioManager>.Instance.Play(selectedSound);
                StartCoroutine(ContinueCampaign());
            }

            GUI.enabled = guiNormalStatus;

            // New Campaign            
            if (_scanlineEffect.Button(new Rect(412, _mainPanel.UIPosition.y + 130, 200, 80), "New Campaign"))
            {
                Manager<AudioManager>.Instance.Play(selectedSound);

                // With an active campaign, the player must confirm first, and ResetCampaign then
                // opens the type choice. Otherwise the type choice opens at once.
                if (_inCampaign)
                {
                    ConfirmDialog.Show(confirmPrefab, "Confirm", "Reseting will erase all campaign progess. Are you sure you want to reset the campaign?");
                }
                else
                {
                    StartCoroutine(ShowCampaignOptions());
                }
            }
        }

        // The panel is drawn whenever it is not fully hidden, so it stays visible while sliding.
        // Its buttons are live only in the ChooseCampaignType context.
        if (_campaignTypePanel.Visibility != SlidingPanelUIState.Invisible)
        {
            GUI.enabled = _context == Context.ChooseCampaignType && guiNormalStatus;

            // Arcade
            if( _scanlineEffect.Button( new Rect(412, _campaignTypePanel.UIPosition.y, 200, 80), "Arcade" ))
            {
                Manager<AudioManager>.Instance.Play(selectedSound);
                StartCampaign(GlobalData.CAMPAIGN_MODE_ARCADE);
            }
                        
            GUI.Label( new Rect(100, _campaignTypePanel.UIPosition.y + 80, 824, 30), "Faster paced battles with a time limit for turns", instructionStyle );
            
            // Classic
            if (_scanlineEffect.Button(new Rect(412, _campaignTypePanel.UIPosition.y + 150, 200, 80), "Classic"))
            {
                Manager<AudioManager>.Instance.Play(selectedSound);
                StartCampaign(GlobalData.CAMPAIGN_MODE_CLASSIC);
            }

            GUI.Label( new Rect(100, _campaignTypePanel.UIPosition.y + 230, 824, 30), "Slower paced battles for Commanders that wish to ponder their moves in greater depth", instructionStyle );
        }

        // Unlock Options
        GUI.enabled = guiNormalStatus;
        // The unlock controls appear only until the purchase is made.
        if (!iapManager.Unlocked)
        {
            GUI.Label(new Rect(412, _mainPanel.UIPosition.y + 360, 200, 20), "Tap to unlock all campaign scenarios & disable Ads", skin.GetStyle("InstructionLabel"));
            if (_scanlineEffect.Button(new Rect(412, _mainPanel.UIPosition.y + 380, 200, 70), "Unlock"))
            {
                iapManager.Unlock();
            }
        }        

        GUIEx.EndScaling();
    }

    /// <summary>
    /// Leaving is set first, so no button can be pressed during the 0.2 s slide-out. The scene load
    /// then waits for the fade to finish.
    /// </summary>
    private IEnumerator GoHome()
    {
        _context = Context.Leaving;
        _mainPanel.Disappear();
        _headerPanel.Disappear();

        yield return new WaitForSeconds(0.2f);

        GameObject obj = (GameObject)Instantiate(fader);
        CameraFader cf = obj.GetComponent<CameraFader>();
        cf.OnFadeComplete = LoadHomeScene;
    }

    private void LoadHomeScene()
    {
        Application.LoadLevel("mainmenu");
    }

    IEnumerator ContinueCampaign()
    {
        _context = Context.Leaving;
        _mainPanel.Disappear();
        _headerPanel.Disappear();

        yield return new WaitForSeconds(0.2f);

        GameObject obj = (GameObject)Instantiate(fader);
        CameraFader cf = obj.GetComponent<CameraFader>();
        cf.OnFadeComplete = LoadCampaignScene;
    }

    private void LoadCampaignScene()
    {
        Application.LoadLevel("campaign");
    }

    /// <summary>
    /// The type panel starts to appear only after the main panel has finished sliding away.
    /// </summary>
    IEnumerator ShowCampaignOptions()
    {
        _mainPanel.Disappear();
        yield return new WaitForSeconds(_mainPanel.changeStateTime);

        _context = Context.ChooseCampaignType;
        _campaignTypePanel.Appear();

        yield return new WaitForSeconds(_campaignTypePanel.changeStateTime);
    }

    /// <summary>
    /// Resets stored progress and saves an empty ship list under "HumanShips". It then saves
    /// GlobalData, sends a FlurryBinding event with the mode and slides back to the main panel,
    /// where Continue is now enabled.
    /// </summary>
    void StartCampaign(int campaignTypeIndex)
    {
        _inCampaign = true;
        PlayerPrefs.SetInt(CAMPAIGN_ACTIVE_KEY, 1);
        // Drops the stored scenario number and timer so the new campaign starts from zero.
        PlayerPrefs.DeleteKey("CampaignScenario");
        PlayerPrefs.DeleteKey("CampaignScenarioTime");

        Manager<GlobalData>.Instance.CampaignMode = campaignTypeIndex;
        Manager<GlobalData>.Instance.CampaignBattleNo = 0;
        Manager<GlobalData>.Instance.TotalCampaignTime = 0;
        Manager<GlobalData>.Instance.LastCampaignScenerioTime = 0;
        SavedShip[] clearedShips = new SavedShip[0];
        Prefs.Save("HumanShips", clearedShips );

        Manager<GlobalData>.Instance.Save();

        StartCoroutine(EndCampaignOptions());

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("mode", Manager<GlobalData>.Instance.CampaignMode.ToString());
        FlurryBinding.logEventWithParameters("startNewCampaign", param, false);
    }

    /// <summary>
    /// Only clears the active flag. The stored progress is cleared later, when StartCampaign runs
    /// after a type is chosen.
    /// </summary>
    void ResetCampaign()
    {
        _inCampaign = false;
        PlayerPrefs.SetInt(CAMPAIGN_ACTIVE_KEY, 0);

        StartCoroutine(ShowCampaignOptions());
    }

    /// <summary>
    /// The reverse of ShowCampaignOptions: the type panel hides, then the main panel returns with
    /// the Default context.
    /// </summary>
    IEnumerator EndCampaignOptions()
    {
        _campaignTypePanel.Disappear();
        yield return new WaitForSeconds(_campaignTypePanel.changeStateTime);

        _context = Context.Default;
        _mainPanel.Appear();
        yield return new WaitForSeconds(_mainPanel.changeStateTime);
    }
}
