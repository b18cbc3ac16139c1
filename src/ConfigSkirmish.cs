/*
 * Runs the skirmish setup screen. Start copies the turn length, battle size and difficulty indices
 * from the shared global data and slides both panels in. OnGUI draws the buttons, which change
 * those local copies, or the player count directly in the global data. Only the Next button or
 * test mode writes the indices back and saves before fading to the strike group scene; Home fades
 * to the main menu without saving. While the unlocker reports locked, battle size and difficulty
 * are forced to their first option.
 */
using UnityEngine;

public class ConfigSkirmish : MonoBehaviour
{
	public GUISkin skin;
	public AudioClip selectedSound;
	public GameObject cameraFadePrefab;
	public IAPUnlocker iapUnlocker;
	public Texture2D headerTexture;
	public Texture2D footerTexture;
	public SlidingUIPanel topPanel;
	public SlidingUIPanel bottomPanel;
	public ScanlineEffect scanlineEffect;

	/// <summary>
	/// These are local copies of the global indices, and changes stay here until Next or test mode
	/// writes them back.
	/// </summary>
	private int turnLength;
	private int battleSize;
	private int difficulty;
	/// <summary>
	/// Set once a strike group load has begun, so the test-mode branch starts only one fade.
	/// </summary>
	private bool loading;

	/// <summary>
	/// Captions and detail lines are indexed by the selected option, so the arrays must cover the
	/// loops below: five turn lengths, two player counts, three battle sizes and three
	/// difficulties.
	/// </summary>
	public string[] turnLengthDesc;
	public string[] player2Desc;
	public string[] player2Details;
	public string[] battleSizeDesc;
	public string[] battleSizeDetails;
	public string[] difficultyDesc;

	private void Start()
	{
		turnLength = Manager<GlobalData>.Instance.TurnLengthIndex;
		battleSize = Manager<GlobalData>.Instance.BattleSizeIndex;
		difficulty = Manager<GlobalData>.Instance.DifficultyIndex;

		topPanel.Appear(0.25f);
		bottomPanel.Appear(0.25f);

	}

	private void Update()
	{ 
	}

	private void OnGUI()
	{
		GUIEx.BeginScaling();
		GUI.skin = skin;

		// In test mode the battle size and difficulty are forced and saved, and the next scene
		// loads on the first OnGUI call without any input.
		if (Manager<GlobalData>.Instance.TestMode && !loading)
		{
			battleSize = 1;
			difficulty = 1;

			Manager<GlobalData>.Instance.TurnLengthIndex = turnLength;
			Manager<GlobalData>.Instance.BattleSizeIndex = battleSize;
			Manager<GlobalData>.Instance.DifficultyIndex = difficulty;
			Manager<GlobalData>.Instance.Save();
			LoadConfigStrikeGroup();
		}

		// An open confirm dialog disables every control, and guiEnabled is the baseline each
		// section restores after disabling locked options.
		bool guiEnabled = ConfirmDialog.Instance == null;
		GUI.enabled = guiEnabled;

		bool unlocked = iapUnlocker.Unlocked;
		// This is forced every frame, so a higher value loaded from saved data is overridden
		// before Next can save it.
		if (!unlocked)
		{
			difficulty = 0;
			battleSize = 0;
		}
		
		GUI.DrawTexture(new Rect(0,topPanel.UIPosition.y,1024,128),headerTexture);
		GUI.DrawTexture(new Rect(0,bottomPanel.UIPosition.y+640,1024,128),footerTexture);
		
		if (scanlineEffect.Button(new Rect(20,bottomPanel.UIPosition.y+680,80,80),"Home", skin.GetStyle("HomeButton")))
		{
			Manager<AudioManager>.Instance.Play(selectedSound);
			LoadMainMenu();
		}
		
		// Turn Length
		GUI.Label(new Rect(100,bottomPanel.UIPosition.y+155,100,50),"Turn Length", skin.GetStyle("ConfigSetupLabel"));
		for (int i=0 ; i<5 ; i++)
		{
			// Buttons sit 120 pixels apart starting at x 300, so option 4 starts at 780.
			string style = turnLength == i ? "ButtonSelected" : "Button";
			if (scanlineEffect.Button(new Rect(300+(i*120),bottomPanel.UIPosition.y+140,100,80), turnLengthDesc[i], skin.GetStyle(style)))
			{
				Manager<AudioManager>.Instance.Play(selectedSound);
				turnLength = i;
			}
		}
		
		// 2-player
		GUI.Label(new Rect(100,bottomPanel.UIPosition.y+275,100,50),"Nautilids", skin.GetStyle("ConfigSetupLabel"));
		for (int i=0 ; i<2 ; i++)
		{
			// NoOfPlayers is one-based, so button 0 means one player; the details label below
			// indexes with NoOfPlayers minus 1.
			string style = Manager<GlobalData>.Instance.NoOfPlayers == i+1 ? "ButtonSelected" : "Button";

			// Once cleared for i equal to 1, the flag stays off for the rest of the loop, so every
			// later option is locked too until the assignment after the loop restores it.
			if (!unlocked && i > 0)
				GUI.enabled = false;

			if (scanlineEffect.Button(new Rect(300+(i*200),bottomPanel.UIPosition.y+260,150,80), player2Desc[i], style))
			{
				Manager<AudioManager>.Instance.Play(selectedSound);
				Manager<GlobalData>.Instance.NoOfPlayers = i+1;
			}
		}

		GUI.enabled = guiEnabled;

		GUI.Label(new Rect(300,bottomPanel.UIPosition.y+340,600,30),player2Details[Manager<GlobalData>.Instance.NoOfPlayers-1]);

		// Battle Size
		GUI.Label(new Rect(100,bottomPanel.UIPosition.y+405,100,50),"Battle Size", skin.GetStyle("ConfigSetupLabel"));
		for (int i=0 ; i<3 ; i++)
		{
			string style = battleSize == i ? "ButtonSelected" : "Button";
			
			if (!unlocked && i > 0)
				GUI.enabled = false;

			if (scanlineEffect.Button(new Rect(300+(i*200),bottomPanel.UIPosition.y+390,150,80), battleSizeDesc[i],style))
			{
				Manager<AudioManager>.Instance.Play(selectedSound);
				battleSize = i;
			}
		}

		GUI.enabled = guiEnabled;

		GUI.Label (new Rect(300,bottomPanel.UIPosition.y+470,600,30),battleSizeDetails[battleSize]);

		
		// Difficulty
		if (guiEnabled)
			GUI.enabled = Manager<GlobalData>.Instance.NoOfPlayers == 1;

		GUI.Label(new Rect(100,bottomPanel.UIPosition.y+530,100,50),"Difficulty", skin.GetStyle("ConfigSetupLabel"));
		for (int i=0 ; i<3 ; i++)
		{
			string style = string.Empty;

			if (Manager<GlobalData>.Instance.NoOfPlayers == 1)
				style = difficulty == i ? "ButtonSelected" : "Button";
			else
				style = "Button";

			if (!unlocked && i > 0)
				GUI.enabled = false;

			if (scanlineEffect.Button(new Rect(300+(i*200),bottomPanel.UIPosition.y+515,150,80), difficultyDesc[i], style))
			{
				Manager<AudioManager>.Instance.Play(selectedSound);
				difficulty = i;
			}
		}
		
		GUI.enabled = guiEnabled;

		// IAP
		if (!unlocked)
		{
			GUI.Label (new Rect(412,bottomPanel.UIPosition.y+640,200,20), "Tap to unlock all options & disable Ads", skin.GetStyle("InstructionLabel"));
			if (scanlineEffect.Button (new Rect(412,bottomPanel.UIPosition.y+660,200,70), "Unlock"))
			{
				iapUnlocker.Unlock();
			}
		}

		// Nextbutton
		if (scanlineEffect.Button(new Rect(850,bottomPanel.UIPosition.y+680,150,80),"Next"))
		{
			Manager<AudioManager>.Instance.Play(selectedSound);
			
			// NoOfPlayers was already written on click, so only the three indices need copying
			// here before Save.
			Manager<GlobalData>.Instance.TurnLengthIndex = turnLength;
			Manager<GlobalData>.Instance.BattleSizeIndex = battleSize;
			Manager<GlobalData>.Instance.DifficultyIndex = difficulty;
			Manager<GlobalData>.Instance.Save();
			LoadConfigStrikeGroup();
		}

		GUIEx.EndScaling();
	}

	private void LoadMainMenu()
	{
		topPanel.Disappear();
		bottomPanel.Disappear();

		GameObject go = (GameObject)Instantiate(cameraFadePrefab);
		CameraFader fader = go.GetComponent<CameraFader>();
		// The scene change waits for the fade to finish through this callback.
		fader.OnFadeComplete = _LoadMainMenu;
	}

	private void _LoadMainMenu()
	{
		Application.LoadLevel("mainmenu");
	}

	private void LoadConfigStrikeGroup()
	{
		// Set before the fade so the test-mode branch does not start another fade on later frames.
		loading = true;
		topPanel.Disappear();
		bottomPanel.Disappear();

		GameObject go = (GameObject)Instantiate(cameraFadePrefab);
		CameraFader fader = go.GetComponent<CameraFader>();
		fader.OnFadeComplete = _LoadConfigStrikeGroup;
	}
	
	private void _LoadConfigStrikeGroup()
	{
		Application.LoadLevel("config_strikegroup");
	}
}
