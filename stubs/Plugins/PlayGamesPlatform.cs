// Stand-in for the Google Play Games plugin (a sign-in service, not available here). It keeps the
// service's state: whether the player is signed in (for the run), each achievement's steps, total
// and completion, each leaderboard's best score (in the file PLAYGAMES_FILE where it is set, loaded
// at activation and written at each change, so they last across runs; else in memory). Settings:
// PLAYGAMES_SIGNIN=fail makes sign-in fail; PLAYGAMES_STEPS="ID=n,..." sets how many steps an
// incremental achievement needs (5 unless set). Callbacks come on the main thread in the next
// frame, as the service answers later.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public int steps, total;
            public bool completed { get; set; }
        }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                bool success = Environment.GetEnvironmentVariable("PLAYGAMES_SIGNIN") != "fail";
                StandInEngine.Post(() =>
                {
                    authenticated = success;
                    Debug.Log("Play Games: sign-in " + (success ? "succeeded" : "failed"));
                    callback(success);
                });
            }
        }

        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();
        readonly Dictionary<string, int> stepsToComplete = new Dictionary<string, int>();
        /// <summary>Where the state is kept (PLAYGAMES_FILE at activation); null: in memory.</summary>
        string file;

        PlayGamesPlatform()
        {
            foreach (string pair in (Environment.GetEnvironmentVariable("PLAYGAMES_STEPS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=');
                stepsToComplete[kv[0].Trim()] = int.Parse(kv[1]);
            }
        }

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// <summary>Makes a fresh service the active Social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            instance = new PlayGamesPlatform { file = Environment.GetEnvironmentVariable("PLAYGAMES_FILE") };
            if (File.Exists(instance.file))
                foreach (string[] f in File.ReadAllLines(instance.file).Select(l => l.Split('\t')))
                    if (f[0] == "achievement") instance.achievements[f[1]] = new Achievement { id = f[1], steps = int.Parse(f[2]), total = int.Parse(f[3]), completed = f[4] == "1" };
                    else instance.leaderboards[f[1]] = long.Parse(f[2]);
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser { get { return user; } }

        Achievement Find(string id)
        {
            if (!achievements.TryGetValue(id, out Achievement a))
                achievements[id] = a = new Achievement { id = id, total = stepsToComplete.TryGetValue(id, out int n) ? n : 5 };
            return a;
        }

        void Answer(Action<bool> callback, Func<bool> work)
        {
            StandInEngine.Post(() =>
            {
                bool done = user.authenticated && work();
                if (done) Save();
                callback?.Invoke(done);
            });
        }

        void Save()
        {
            if (!string.IsNullOrEmpty(file))
                File.WriteAllLines(file, achievements.Values.Select(a => "achievement\t" + a.id + "\t" + a.steps + "\t" + a.total + "\t" + (a.completed ? 1 : 0))
                    .Concat(leaderboards.Select(b => "leaderboard\t" + b.Key + "\t" + b.Value)));
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Answer(callback, () =>
            {
                Achievement a = Find(achievementID);
                a.steps = Math.Min(a.total, a.steps + steps);
                a.completed = a.steps >= a.total;
                Debug.Log("Play Games: " + achievementID + " " + a.steps + "/" + a.total + (a.completed ? " completed" : ""));
                return true;
            });
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Answer(callback, () =>
            {
                Achievement a = Find(achievementID);
                if (progress >= 100) { a.steps = a.total; a.completed = true; }
                Debug.Log("Play Games: " + achievementID + " progress " + progress + (a.completed ? " completed" : ""));
                return true;
            });
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Answer(callback, () =>
            {
                // Only a higher score replaces the best score kept here. The real service also has
                // leaderboards where lower scores rank better.
                if (!leaderboards.TryGetValue(board, out long best) || score > best) leaderboards[board] = score;
                Debug.Log("Play Games: " + board + " score " + score);
                return true;
            });
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            StandInEngine.Post(() => callback(user.authenticated ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]));
        }

        public void ShowAchievementsUI()
        {
            if (!user.authenticated) return;
            Debug.Log("Play Games achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ",
                achievements.Values.OrderBy(a => a.id, StringComparer.Ordinal).Select(a => a.id + " " + a.steps + "/" + a.total + (a.completed ? " completed" : "")))));
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!user.authenticated) return;
            Debug.Log("Play Games leaderboard " + leaderboardId + ": " + (leaderboards.TryGetValue(leaderboardId, out long best) ? best.ToString() : "no score"));
        }
    }
}
