/*
 * Runs the title screen. Awake instantiates the manager prefabs when objects with those names are
 * missing, and Start signs in, starts the theme music and slides in the logo and button panels.
 * OnGUI draws buttons at Inspector-set rects offset by the panels' slide position. Choosing one
 * plays a sound, records it in _lastSelected and runs StartFade, whose fader callback OnFade loads
 * the matching scene or quits. The Options button opens or closes a separately instantiated
 * options object.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
  private enum MenuOption
  {
    /// <summary>
    /// With None at -1, Campaign is 0, so the enum values double as indexes into optionText.
    /// </summary>
    None = -1,
    Campaign,
    Skirmish,
    HowToPlay,
    DataArchives,
    Leaderboards,
    Facebook,
    Exit
  }

  private const string VERSION = "1.0.2";
  public Texture2D logoTexture;
  public GUISkin skin;
  public GameObject fadePrefab;
  public SlidingUIPanel logoPanel;
  public SlidingUIPanel buttonPanel;
  public Rect campaignButtonPos;
  public Rect skirmishButtonPos;
  public Rect howtoplayButtonPos;
  public Rect storyButtonPos;
  public Rect leaderboardsButtonPos;
  public Rect facebookButtonPos;
  public Rect optionsPos;
  public Rect unlockButtonPos;
  public AudioClip selectedSound;
  public string[] optionText;
  public GameObject gameCenterManagerPrefab;
  public GameObject gameCenterEventListenerPrefab;
  public GameObject optionsPrefab;
  public IAPUnlocker _iapUnlocker;
  public ScanlineEffect _scanlineEffect;

  public TextAsset feedbackURL;

  private MusicMixer _musicMixer;
  private Options _options;
  private bool loading;
  private MenuOption _lastSelected;

  private void Awake()
  {
    CreateGameCenterManager();
  }

  private void Start()
  {
    _lastSelected = MenuOption.None;
    Manager<GameCenter>.Instance.SignIn();
    GameObject musicMixer = GameObject.Find("MusicMixer");
    if (musicMixer != null)
    {
      _musicMixer = musicMixer.GetComponent<MusicMixer>();
      _musicMixer.Play(MusicTrack.Theme);
    }
    logoPanel.Appear(0.15f);
    buttonPanel.Appear(0.15f);
    Resources.UnloadUnusedAssets();
  }

  private void OnGUI()
  {
    GUIEx.BeginScaling();
    GUI.skin = skin;

    GUI.DrawTexture(new Rect(172, 50 + logoPanel.UIPosition.y, 700, 154), logoTexture);
    GUI.Label(new Rect(920, 740, 100, 30), VERSION, skin.GetStyle("VersionLabel"));

    // While a confirm dialog is open, every menu button is drawn disabled.
    if (ConfirmDialog.Instance != null)
    {
      GUI.enabled = false;
    }

    if (!loading)
    {
      Rect btnPos = campaignButtonPos;
      // Adding the panel's UIPosition.y makes each button slide in and out with its panel.
      btnPos.y += buttonPanel.UIPosition.y;
      if (_scanlineEffect.Button(btnPos, "Campaign"))
      {
        SelectOption(MenuOption.Campaign);
      }
      btnPos.y += campaignButtonPos.height;
      // The option's description label sits directly below its button, one button-height down.
      GUI.Label(btnPos, optionText[(int)MenuOption.Campaign]);


      btnPos = skirmishButtonPos;
      btnPos.y += buttonPanel.UIPosition.y;
      if (_scanlineEffect.Button(btnPos, "Skirmish"))
      {
        SelectOption(MenuOption.Skirmish);
      }
      btnPos.y += skirmishButtonPos.height;
      GUI.Label(btnPos, optionText[(int)MenuOption.Skirmish]);


      btnPos = storyButtonPos;
      btnPos.y += buttonPanel.UIPosition.y;
      if (_scanlineEffect.Button(btnPos, "Data Archives"))
      {
        SelectOption(MenuOption.DataArchives);
      }

      btnPos = howtoplayButtonPos;
      btnPos.y += buttonPanel.UIPosition.y;
      if (_scanlineEffect.Button(btnPos, "Help"))
      {
        SelectOption(MenuOption.HowToPlay);
      }

      btnPos = leaderboardsButtonPos;
      btnPos.y += buttonPanel.UIPosition.y;
      GUI.color = Color.white;
      if (_scanlineEffect.Button(btnPos, "Exit"))
      {
        SelectOption(MenuOption.Exit);
      }

      GUI.enabled = ConfirmDialog.Instance == null;

      btnPos = optionsPos;
      btnPos.y += logoPanel.UIPosition.y;
      if (_scanlineEffect.Button(btnPos, "Options", skin.GetStyle("OptionsButton")))
      {
        Manager<AudioManager>.Instance.Play(selectedSound);
        // Creates the options object when there is none, and otherwise asks the existing one to
        // close.
        if (_options == null)
        {
          ShowOptions();
        }
        else
        {
          _options.Close();
        }
      }
    }
    else
    {
      GUI.Label(new Rect(422, 530, 320, 80), "Loading...", skin.GetStyle("LoadingLabelStyle"));
    }



    GUIEx.EndScaling();
  }

  private void SelectOption(MenuOption option)
  {
    Manager<AudioManager>.Instance.Play(selectedSound);
    _lastSelected = option;
    ActivateOption(option);
  }

  private void ActivateOption(MenuOption option)
  {
    switch (option)
    {
    // This option opens an external page instead of fading out of the menu.
    case MenuOption.Facebook:
      Application.OpenURL("http://www.facebook.com/examplestudio");
      break;
    default:
      StartCoroutine(StartFade());
      break;
    }
  }

  private void ShowOptions()
  {
    GameObject opts = (GameObject)Instantiate(optionsPrefab);
    _options = opts.GetComponent<Options>();
  }

  /// <summary>
  /// Waits for the 0.15 s panel slide-out, then starts the fade; OnFade loads the scene for
  /// _lastSelected. Setting loading at once hides the buttons so nothing else can be chosen.
  /// </summary>
  IEnumerator StartFade()
  {
    loading = true;
    logoPanel.Disappear();
    buttonPanel.Disappear();
    yield return new WaitForSeconds(0.15f);

    CameraFader cf = ((GameObject)Instantiate(fadePrefab)).GetComponent<CameraFader>();
    cf.OnFadeComplete = OnFade;
  }

  private void OnFade()
  {
    Debug.Log("Fade complete");

    // Each scene branch logs a named event before loading; Exit quits, and None loads nothing.
    switch (_lastSelected)
    {
    case MenuOption.Campaign:
        FlurryBinding.logEvent("openCampaign", false);
      Application.LoadLevel("campaign_setup");
      break;
    case MenuOption.Skirmish:
        FlurryBinding.logEvent("openSkirmish", false);
      Application.LoadLevel("config_skirmish");
      break;
    case MenuOption.DataArchives:
        FlurryBinding.logEvent("openDataArchives", false);
      Application.LoadLevel("data_archives");
      break;
    case MenuOption.HowToPlay:
        FlurryBinding.logEvent("openHelp", false);
      Application.LoadLevel("help");
      break;
    case MenuOption.Leaderboards:
      FlurryBinding.logEvent("openLeaderboards", false);
      Application.LoadLevel("leaderboards");
      break;
    case MenuOption.Exit:
      Application.Quit();
      break;
    default:
      break;
    }
  }

  private void CreateGameCenterManager()
  {
    // Prefabs are only instantiated when no object with that name is found, so coming back to the
    // menu does not add second copies.
    GameObject go = GameObject.Find("GameCenterManager");
    if (go == null)
    {
      Instantiate(gameCenterManagerPrefab);
    }

    go = GameObject.Find("GameCenterEventListener");
    if (go == null)
    {
      Instantiate(gameCenterEventListenerPrefab);
    }
  }

  private void StartFeedback()
  {
    // feedbackURL's text is a format string, and VERSION fills its {0} placeholder.
    string fdUrl = string.Format(feedbackURL.text, VERSION);

    Debug.Log(fdUrl);
    Application.OpenURL(fdUrl);

  }

}
