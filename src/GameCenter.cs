using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Wraps the online game service: authenticates, mirrors scores and achievements into PlayerPrefs,
/// and flags failed uploads so they are retried after the next login.
/// </summary>
public class GameCenter : MonoBehaviour 
{
    // I put these here to make it easier to move this file from project to project
    // without affecting code outside of this file.  You could also move this
    // to another class.
    private const string SCORES_SYNC_ERROR_KEY = "LastScoreSyncFailed";
    /// <summary>
    /// Key spelling is stored in PlayerPrefs, so changing it would lose flags already saved on
    /// devices.
    /// </summary>
    private const string ACHIEVEMENT_SYNC_ERROR_KEY = "LastAcheivementReportFailed";
    private bool _isLoggedIn = false;
    private bool _loggingIn = false;
    private string _username;
    private List<GameCenterScore> _scores;
    private bool _gotScores;
    private List<GameCenterLeaderboard> _leaderboards;
    private List<GameCenterAchievementMetadata> _achievementMetadata;

    public string Username
    {
        get { return _username; }
    }

    public bool SignedIn
    {
        get { return _isLoggedIn; }
    }

    public bool SigningIn
    {
        get { return _loggingIn; }
    }


    void Awake()
    {
        _username = string.Empty;
        _gotScores = false;
    }


    // Use this for initialization
    void Start() 
    {
        // listen for success and failure
        GameCenterManager.playerAuthenticated += OnPlayerAuthenticated;
        GameCenterManager.playerFailedToAuthenticate += OnPlayerAuthenticationFailure;
        GameCenterManager.scoresForPlayerIdLoaded += OnScoresLoaded;
        GameCenterManager.retrieveScoresForPlayerIdFailed += OnRetrieveScoreFailed;
        GameCenterManager.reportScoreFailed += OnReportScoreFailed;

        // get leaderboards
        GameCenterManager.categoriesLoaded += delegate(List<GameCenterLeaderboard> leaderboards) 
        {
            _leaderboards = leaderboards;
            Debug.Log("Leaderboards loaded : " + _leaderboards.Count);

            foreach(GameCenterLeaderboard category in _leaderboards)
            {
                Debug.Log(string.Format("Leaderboard : '{0}' - '{1}'", category.leaderboardId, category.title));
                // Server scores are only pulled when no local sync error is pending, otherwise
                // they would overwrite unsent local values.
                if (PlayerPrefs.GetInt(SCORES_SYNC_ERROR_KEY, 0) == 0)
                {
                    Debug.Log("Request score : " + category.leaderboardId);
                    GameCenterBinding.retrieveScoresForPlayerId(GameCenterBinding.playerIdentifier(), category.leaderboardId);
                }
            }
        };

        // get achievements
        GameCenterManager.achievementsLoaded += OnAchievementsLoaded;

        GameCenterManager.loadCategoryTitlesFailed += delegate(string error) 
        {
            Debug.Log("Unable to load leaderboards : " + error);
            // Null tells UploadAllScores the leaderboards never arrived, so it gives up after its
            // timeout.
            _leaderboards = null;
        };

        GameCenterManager.loadAchievementsFailed += delegate(string error) 
        {
            Debug.Log("Unable to load achievements : " + error);
        };

        // Achievement metadata is used for data validation
        GameCenterManager.achievementMetadataLoaded += delegate(List<GameCenterAchievementMetadata> achievements) 
        {
            Debug.Log("Loaded Acheivement Metadata : " + achievements.Count);
            _achievementMetadata = achievements;
            foreach(GameCenterAchievementMetadata achievement in _achievementMetadata)
            {
                Debug.Log(string.Format("{0} {1} {2} pts", achievement.identifier, achievement.description, achievement.maximumPoints));
            }

            // Now load player achievements
            GameCenterBinding.getAchievements();
        };
        GameCenterManager.reportAchievementFailed += delegate(string error) 
        {
            Debug.Log("Unable to report achievement...setting a sync error : " + error);
            // The flag is read and cleared in OnAchievementsLoaded, which then re-reports locally
            // stored values.
            PlayerPrefs.SetInt(ACHIEVEMENT_SYNC_ERROR_KEY, 1);
        };
    }


    public void Reset()
    {
        // reset all achievements
        GameCenterBinding.resetAchievements();
        // The local copies are known only once the metadata callback has set the list.
        if (_achievementMetadata == null)
        {
            return;
        }
        foreach (GameCenterAchievementMetadata achievement in _achievementMetadata)
        {
            // Achievement progress is keyed by its identifier in PlayerPrefs, the same store used
            // for scores.
            PlayerPrefs.SetInt(achievement.identifier, 0);
        }
    }


    public void SignIn()
    {
        if (_isLoggedIn == true || _loggingIn == true)
        {
            return;
        }
        _loggingIn = true;
        // After a failed sync the leaderboards are asked for first, so UploadAllScores has them
        if (PlayerPrefs.GetInt(SCORES_SYNC_ERROR_KEY, 0) != 0)
        {
            GameCenterBinding.loadLeaderboardTitles();
        }
        GameCenterBinding.authenticateLocalPlayer();
    }

    public bool ShowLeaderboards()
    {
        if (_isLoggedIn == true)
        {
            GameCenterBinding.showLeaderboards();
        }
        return _isLoggedIn;
    }



    public bool ShowAchievements()
    {
        if (_isLoggedIn == true)
        {
            GameCenterBinding.showAchievements();
        }
        return _isLoggedIn;
    }


    public void IncScore(string scoreName)
    {
        Debug.Log("Incrementing score for " + scoreName);

        // Null or empty names are ignored because they cannot serve as a PlayerPrefs key or
        // leaderboard id.
        if (scoreName == null || scoreName.Length == 0)
        {
            return;
        }

        int score;
        if (PlayerPrefs.HasKey(scoreName))
        {
            score = PlayerPrefs.GetInt(scoreName);
            score += 1;
            PlayerPrefs.SetInt(scoreName, score);
        }
        else
        {
            score = 1;
            PlayerPrefs.SetInt(scoreName, 1);
        }
        Debug.Log("Score is now " + score);

        // If we're logged in we'll send now, otherwise we'll flag it as a sync error
        // and then upload when we're connected...well we'll try anyway.  Often on IOS
        // we'll need about 5-10 seconds after login.
        if (_isLoggedIn == true && _username.Length > 0)
        {
            Debug.Log("sending to GC...now");
            GameCenterBinding.reportScore(score, scoreName);
        }
        else
        {
            Debug.Log("unable to report score...flagging sync error");
            PlayerPrefs.SetInt(SCORES_SYNC_ERROR_KEY, 1);
        }
    }

    public void SetLowestScore(string scoreName, int score)
    {
        Debug.Log("Setting score for " + scoreName);

        if (scoreName == null || scoreName.Length == 0)
        {
            return;
        }

        // The large default makes any first score count as a new lowest.
        int existing = PlayerPrefs.GetInt(scoreName, 99999999);
        Debug.Log("Existing score is " + existing);

        if (score < existing)
        {
            Debug.Log("Score for is now " + score);
            PlayerPrefs.SetInt(scoreName, score);

            // If we're logged in we'll send now, otherwise we'll flag it as a sync error
            // and then upload when we're connected...well we'll try anyway.  Often on IOS
            // we'll need about 5-10 seconds after login.
            if (_isLoggedIn == true && _username.Length > 0)
            {
                Debug.Log("sending to GC...now");
                GameCenterBinding.reportScore(score, scoreName);
            }
            else
            {
                Debug.Log("unable to report score...flagging sync error");
                PlayerPrefs.SetInt(SCORES_SYNC_ERROR_KEY, 1);
            }
        }
    }


    public bool ValidateAchievement(string achievementId)
    {
        // Returns true when metadata is unavailable so achievements are not rejected just because
        // validation could not run.
        if (_isLoggedIn == false || _username.Length == 0 || _achievementMetadata == null || _achievementMetadata.Count == 0)
        {
            Debug.LogWarning("Request to validate without loaded achievements!");
            return true;
        }

        bool result = false;

        foreach (GameCenterAchievementMetadata achievement in _achievementMetadata)
        {
            if (achievement.identifier == achievementId)
            {
                result = true;
                break;
            }
        }
        return result;
    }


    public void RecordAchievement(string achievementId)
    {
        RecordAchievementProgress(achievementId, 100);
    }


    public void RecordAchievementProgress(string achievementId, int progress)
    {
        // Progress adds up to at most 100 percent, kept under the achievement's identifier
        int percent = Mathf.Clamp(PlayerPrefs.GetInt(achievementId, 0) + progress, 0, 100);
        PlayerPrefs.SetInt(achievementId, percent);
        Debug.Log(string.Format("Achievement {0} is now {1}%", achievementId, percent));

        // Reported now when logged in, otherwise OnAchievementsLoaded reports it after the next login
        if (_isLoggedIn == true && _username.Length > 0)
        {
            GameCenterBinding.reportAchievement(achievementId, percent);
        }
        else
        {
            Debug.Log("unable to report achievement...flagging sync error");
            PlayerPrefs.SetInt(ACHIEVEMENT_SYNC_ERROR_KEY, 1);
        }
    }


    void OnPlayerAuthenticated()
    {
        _isLoggedIn = true;
        _loggingIn = false;

        // fetch some info about the player
        Debug.Log("SUCCESS : Logged in!");
        _username = GameCenterBinding.playerAlias();
        Debug.Log("Game Center Alias is " + _username);
        Debug.Log("PlayerId is " + GameCenterBinding.playerIdentifier());

        // First, load the metadata for tracking validation
        // achievement data will load after that completes
        // This is the recommended way to retrieve data but it is not
        // necessary for profile data or scores (used for leaderboard).
        StartCoroutine(_LoadAchievementMetadata());

        // Second, check and see if we had a sync error, if we do upload the local scores
        if (PlayerPrefs.HasKey(SCORES_SYNC_ERROR_KEY) == true)
        {
            int fail = PlayerPrefs.GetInt(SCORES_SYNC_ERROR_KEY);
            if (fail != 0)
            {
                StartCoroutine(UploadAllScores());
                return;
            }
        }

        // Otherwise load the leaderboards, their scores are requested once they arrive
        GameCenterBinding.loadLeaderboardTitles();
    }


    IEnumerator _LoadAchievementMetadata()
    {
        // The delay gives the service time to settle after login before metadata is requested.
        yield return new WaitForSeconds(3.0f);
        Debug.Log("Start loading achievements");
        GameCenterBinding.retrieveAchievementMetadata();
    }


    void OnPlayerAuthenticationFailure(string error)
    {
        _loggingIn = false;
        _isLoggedIn = false;
        _username = string.Empty;

        Debug.LogWarning("Authenticaton failed!! - " + error);
    }


    void OnScoresLoaded(List<GameCenterScore> scores)
    {
        _scores = scores;
        Debug.Log("Got scores : " + _scores.Count);
        foreach(GameCenterScore s in _scores)
        {
            Debug.Log(string.Format("cat:'{0}' value:'{1}' Formatted : {2}", s.category, s.value, s.formattedValue));
            // Server values overwrite local ones here, so this must run only when no unsent local
            // scores exist.
            PlayerPrefs.SetInt(s.category, s.value);
        }
        _gotScores = true;
        // A successful load means local and server agree, so the pending flag is cleared.
        PlayerPrefs.DeleteKey(SCORES_SYNC_ERROR_KEY);
        PlayerPrefs.Save();
    }


    void OnAchievementsLoaded(List<GameCenterAchievement> achievements)
    {
        Debug.Log("Achievements retrieved : " + achievements.Count);
        // Read and cleared before the loop, so one failure triggers exactly one re-report pass.
        bool syncError = PlayerPrefs.HasKey(ACHIEVEMENT_SYNC_ERROR_KEY);
        PlayerPrefs.DeleteKey(ACHIEVEMENT_SYNC_ERROR_KEY);
        foreach (GameCenterAchievement achievement in achievements)
        {
            Debug.Log(string.Format("{0} : {1}", achievement.identifier, achievement.completed));
            if (syncError)
            {
                // On a sync error the locally stored values are reported again
                if (PlayerPrefs.HasKey(achievement.identifier))
                {
                    Debug.Log("Fixing sync error...reporting : " + achievement.identifier);
                    GameCenterBinding.reportAchievement(achievement.identifier, PlayerPrefs.GetInt(achievement.identifier));
                }
            }
            else
            {
                // Just save the achievement, it's value doesn't change like a score
                PlayerPrefs.SetInt(achievement.identifier, Mathf.RoundToInt(achievement.percentComplete));
            }
        }
        PlayerPrefs.Save();
    }


    void OnRetrieveScoreFailed(string error)
    {
        Debug.Log("Retrieve scores failed : " + error);
        _gotScores = false;
    }

    void OnReportScoreFailed(string error)
    {
        Debug.Log("Report score failed! : " + error);
        PlayerPrefs.SetInt(SCORES_SYNC_ERROR_KEY, 1);
    }



    IEnumerator UploadAllScores()
    {
        Debug.Log("Attempting upload of scores, because last time was fail");
        // Cleared up front; a failed report in this pass sets it again through
        // OnReportScoreFailed.
        PlayerPrefs.DeleteKey(SCORES_SYNC_ERROR_KEY);

        // Waits up to about 30 seconds, polling once a second, for leaderboards to load.
        int timeout = 30;
        while (this._leaderboards == null && timeout > 0)
        {
            yield return new WaitForSeconds(1.0f);
            timeout--;
        }

        if (this._leaderboards != null)
        {
            foreach(GameCenterLeaderboard lb in this._leaderboards)
            {
                // Only leaderboards with a locally stored value are reported.
                if (PlayerPrefs.HasKey(lb.leaderboardId))
                {
                    GameCenterBinding.reportScore(PlayerPrefs.GetInt(lb.leaderboardId), lb.leaderboardId);
                }
            }
        }

        PlayerPrefs.Save();
    }
}
