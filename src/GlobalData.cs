/*
 * Holds game settings and campaign progress for the session. Awake loads them from PlayerPrefs
 * with defaults, and Save writes the settings back. Save runs on destroy and after each campaign
 * update. The campaign scenario number and total time are written only by their own increment
 * methods. Ship config, game type, player count and skybox are not stored at all. Finishing the
 * last campaign scenario with a win submits the total time to the GameCenter singleton as a lowest
 * score.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    /// <summary>
    /// IncrementCampaignTime treats a win while CampaignBattleNo equals this as finishing the
    /// campaign.
    /// </summary>
    public static int MAX_SCENARIOS = 15;
    public static int CAMPAIGN_MODE_ARCADE = 0;
    public static int CAMPAIGN_MODE_CLASSIC = 1;
    
    const string CAMPAIGN_SCENARIO = "CampaignScenario";
    /// <summary>
    /// Key for the accumulated campaign time float. Awake reads it and IncrementCampaignTime writes
    /// it, but Save does not.
    /// </summary>
    public const string CAMPAIGN_SCENARIO_TIME = "CampaignScenarioTime";
    const string CAMPAIGN_MODE = "CampaignMode";
    const string TURN_LENGTH = "TURN_LENGTH";
    const string BATTLE_SIZE = "BATTLE_SIZE";
    const string DIFFICULTY_INDEX = "DIFFICULTY";
    const string TUTORIAL_PAGE = "TUTORIAL_PAGE";
    const string TUTORIAL_DONE = "TUTORIAL_DONE";
    const string BATTLES_WON_AGAINST_CPU = "BATTLES_WON_CPU";
    const string NAUTILID_KILLS = "NAUTILID_KILLS";
    const string MUSIC = "MUSIC";
    const string SFX = "SFX";

    public int TutorialPageNo;
    public bool TutorialDone;
    public int NoOfPlayers;
    public int TurnLengthIndex;
    public int BattleSizeIndex;
    public int DifficultyIndex;
    public ShipConfigInfo[] ShipConfig;
    public GameType GameType;
    public int CampaignBattleNo;
    public int CampaignMode;
    public float TotalCampaignTime;
    public float LastCampaignScenerioTime;
    public int SkyboxIndex;
    public int BattlesWonAgainstCPU;
    public int NautilidKills;
    public bool MusicOn;
    public bool SfxOn;
    public float RotatingCameraY;
    bool _testMode;
    public int HumanTestWins;
    public int NautilidTestWins;

    /// <summary>
    /// Indexed by DifficultyIndex, so the order must match the difficulty indices 0 to 2.
    /// </summary>
    string[] _difficultyLeaderboardName = {
            "SkirmishWinsEasy",
            "SkirmishWinsStandard",
            "SkirmishWinsHard",
    };

    // Use this for initialization
    void Awake()
    {
        ShipConfig = new ShipConfigInfo[2];
        ShipConfig[0] = new ShipConfigInfo();
        ShipConfig[1] = new ShipConfigInfo();

        GameType = GameType.Skirmish;

        NoOfPlayers = 1;

        TutorialPageNo = PlayerPrefs.GetInt(TUTORIAL_PAGE, 0);
        // Stored as an int, where any nonzero value means true.
        TutorialDone = PlayerPrefs.GetInt(TUTORIAL_DONE, 0) == 0 ? false : true;

        if (PlayerPrefs.HasKey(CAMPAIGN_SCENARIO))
            CampaignBattleNo = PlayerPrefs.GetInt(CAMPAIGN_SCENARIO);
        else
            CampaignBattleNo = 0;
        Debug.Log("Campaign is " + CampaignBattleNo);
        CampaignMode = PlayerPrefs.GetInt(CAMPAIGN_MODE, CAMPAIGN_MODE_ARCADE);

        // A missing key defaults each of these indices to 1, the second option.
        TurnLengthIndex = PlayerPrefs.GetInt(TURN_LENGTH, 1);
        BattleSizeIndex = PlayerPrefs.GetInt(BATTLE_SIZE, 1);
        DifficultyIndex = PlayerPrefs.GetInt(DIFFICULTY_INDEX, 1);
        TotalCampaignTime = PlayerPrefs.GetFloat(CAMPAIGN_SCENARIO_TIME, 0);

        BattlesWonAgainstCPU = PlayerPrefs.GetInt(BATTLES_WON_AGAINST_CPU, 0);
        NautilidKills = PlayerPrefs.GetInt(NAUTILID_KILLS, 0);

        MusicOn = PlayerPrefs.GetInt(MUSIC, 1) == 0 ? false : true;
        SfxOn = PlayerPrefs.GetInt(SFX, 1) == 0 ? false : true;
    }


    public string DifficultyLeaderboardName
    {
        get
        {
            // An out-of-range index, such as 3 or -1, yields an empty string instead of throwing.
            if (DifficultyIndex >= 0 && DifficultyIndex < _difficultyLeaderboardName.Length)
                return _difficultyLeaderboardName[DifficultyIndex];

            return string.Empty;
        }
    }


    void OnDestroy()
    {
        // Persists the settings whenever the object is destroyed, so changes to their public
        // fields need no explicit save.
        Save();
    }

    public bool TestMode
    {
        get { return false; }
        set
        {
        }
    }

    public void IncrementCampaign()
    {
        Debug.Log("Increment and save campaign scenario");
        CampaignBattleNo++;
        // The scenario number is stored under its own key here because Save does not write it.
        PlayerPrefs.SetInt(CAMPAIGN_SCENARIO, CampaignBattleNo);
        Save();
    }


    public void IncrementCampaignTime(float scenarioTime, bool victory)
    {
        LastCampaignScenerioTime = scenarioTime;
        TotalCampaignTime += scenarioTime;
        PlayerPrefs.SetFloat(CAMPAIGN_SCENARIO_TIME, TotalCampaignTime);
        // With MAX_SCENARIOS at 15, a win while CampaignBattleNo is 15 submits the rounded total,
        // for example 1234.6 becomes 1235. SetLowestScore then keeps it only if it is smaller than
        // the stored value.
        if (victory && CampaignBattleNo == MAX_SCENARIOS)
        {
            if (CampaignMode == CAMPAIGN_MODE_CLASSIC)
                Manager<GameCenter>.Instance.SetLowestScore("FastestCampaignCompletionTimeClassic", Mathf.RoundToInt(TotalCampaignTime));
            else
            Manager<GameCenter>.Instance.SetLowestScore("FastestCampaignCompletionTime", Mathf.RoundToInt(TotalCampaignTime));
        }

        Save();
    }


    /// <summary>
    /// PlayerPrefs.Save flushes every key set so far to storage, including the campaign keys
    /// written earlier by the increment methods.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt(TURN_LENGTH, TurnLengthIndex);
        PlayerPrefs.SetInt(BATTLE_SIZE, BattleSizeIndex);
        PlayerPrefs.SetInt(DIFFICULTY_INDEX, DifficultyIndex);
        PlayerPrefs.SetInt(TUTORIAL_PAGE, TutorialPageNo);
        PlayerPrefs.SetInt(TUTORIAL_DONE, TutorialDone ? 1 : 0);
        PlayerPrefs.SetInt(BATTLES_WON_AGAINST_CPU, BattlesWonAgainstCPU);
        PlayerPrefs.SetInt(NAUTILID_KILLS, NautilidKills);
        PlayerPrefs.SetInt(MUSIC, MusicOn ? 1 : 0);
        PlayerPrefs.SetInt(SFX, SfxOn ? 1 : 0);
        PlayerPrefs.SetInt(CAMPAIGN_MODE, CampaignMode);
        PlayerPrefs.Save();
    }
}
