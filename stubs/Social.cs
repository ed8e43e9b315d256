// Stand-in for the Play Games sign-in service behind Unity's Social API, and for Unity Analytics.
// Signing in succeeds once PlayGamesPlatform.Activate has run; each leaderboard keeps its best score
// and the unlocked achievements are kept; the two "UI" calls print them. Analytics prints each event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        internal static bool activated;
        public static LocalUser localUser { get; private set; } = new LocalUser();
        public static Dictionary<string, long> scores { get; private set; } = new Dictionary<string, long>();
        public static HashSet<string> achievements { get; private set; } = new HashSet<string>();

        internal static void Reset()
        {
            activated = false;
            localUser = new LocalUser();
            scores = new Dictionary<string, long>();
            achievements = new HashSet<string>();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            }
            callback(localUser.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated && progress >= 100)
            {
                achievements.Add(achievementID);
            }
            callback(localUser.authenticated);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            // Every unlocked achievement comes back as an object with no members, so its id and
            // progress are lost, whereas Unity's IAchievement carries them.
            callback(achievements.Select(id => (IAchievement)new Achievement()).ToArray());
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards: " + string.Join(", ", scores.Select(p => p.Key + " " + p.Value)));
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements: " + string.Join(", ", achievements));
        }

        class Achievement : IAchievement
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
    }

    public class LocalUser
    {
        public bool authenticated { get; private set; }
        public string userName => authenticated ? "Player" : "";
        public string id => authenticated ? "1" : "0";
        public bool underage => false;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Social.activated;
            callback(authenticated);
        }
    }
}

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void Activate() => UnityEngine.Social.activated = true;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
