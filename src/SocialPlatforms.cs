using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Activates Google Play Games as the Social platform in Awake, then signs the player in during
/// Start and records the result in socialLogged. Posting a score and showing the leaderboard act
/// only when signed in. ShowLeaderBoardUI otherwise retries sign-in without opening the leaderboard
/// afterwards.
/// </summary>
public class SocialPlatforms : MonoBehaviour
{
    StatsManager statsManager;

    bool socialLogged;

    // Use this for initialization
    void Awake()
    {
        // Must run before the Authenticate call in Start so that Social.localUser goes through
        // Play Games. Unity runs every Awake before any Start.
        PlayGamesPlatform.Activate();
        statsManager = GetComponent<StatsManager>();
    }

    private void Start()
    {
        Social.localUser.Authenticate(success =>
        {
            socialLogged = success;
        });
    }

    public const string leaderBoardID = "YOUR_LEADERBOARD_ID";

    public void PostScoreToLeaderBoard()
    {
        if (socialLogged)
        {
            // The money value is cast to long, dropping any fractional part, and the callback
            // ignores whether the report succeeded.
            Social.ReportScore((long)statsManager.money, leaderBoardID, success => { });
        }
    }

    public void ShowLeaderBoardUI()
    {
        if (socialLogged)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoardID);
        }
        else
        {
            // On success this only updates socialLogged, so the player must tap again to see the
            // leaderboard.
            Social.localUser.Authenticate(success =>
            {
                Debug.Log("onProcessAuthentication: " + success);
                socialLogged = success;
            }
            );
        }
    }
}
