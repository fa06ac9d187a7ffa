// Google Play Games plugin (GooglePlayGames.PlayGamesPlatform, GooglePlayGames.BasicApi): plain stand-in that prints the calls.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            EngineHost.Print("GooglePlayGames: activated");
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            EngineHost.Print("GooglePlayGames: leaderboard shown (" + leaderboardId + ")");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    // src only imports this namespace; the plugin's client configuration lives here.
    public class PlayGamesClientConfiguration
    {
    }
}
