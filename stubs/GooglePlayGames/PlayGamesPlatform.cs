// Stand-in for the Google Play Games package's GooglePlayGames.PlayGamesPlatform: a sign-in stand-in
// with one fixed local player that keeps the best score per board in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using Stubs;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform m_Instance;

        private bool m_Authenticated;
        private readonly Dictionary<string, long> m_BestScores = new Dictionary<string, long>();

        public static bool DebugLogEnabled { get; set; }

        /// <summary>
        /// Unlike the package, this builds no instance and drops configuration; only Activate makes
        /// the instance here.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            ServiceLog.Add("playgames: InitializeInstance");
        }

        public static PlayGamesPlatform Activate()
        {
            if (m_Instance == null)
            {
                m_Instance = new PlayGamesPlatform();
            }
            Social.Active = m_Instance;
            ServiceLog.Add("playgames: Activate");
            return m_Instance;
        }

        internal static void ResetInstance()
        {
            m_Instance = null;
            DebugLogEnabled = false;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return m_Authenticated; }
        }

        public string id
        {
            get { return m_Authenticated ? PlayGamesService.PlayerId : string.Empty; }
        }

        public string userName
        {
            get { return m_Authenticated ? PlayGamesService.PlayerName : string.Empty; }
        }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once with the fixed player, where the package can fail
            // and calls back later.
            m_Authenticated = true;
            ServiceLog.Add("playgames: signed in " + PlayGamesService.PlayerName + " (" + PlayGamesService.PlayerId + ")");
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!m_Authenticated)
            {
                ServiceLog.Add("playgames: ReportScore " + score + " " + board + " -> not signed in");
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
            long best;
            // Best scores live only in this object, per board, and are lost on ResetInstance; the
            // package sends them to the service.
            if (!m_BestScores.TryGetValue(board, out best) || score > best)
            {
                best = score;
                m_BestScores[board] = best;
            }
            ServiceLog.Add("playgames: ReportScore " + score + " " + board + " -> best " + best);
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowLeaderboardUI()
        {
            if (m_BestScores.Count == 0)
            {
                ServiceLog.Add("playgames: ShowLeaderboardUI (no scores)");
                return;
            }
            foreach (KeyValuePair<string, long> pair in m_BestScores)
            {
                ServiceLog.Add("playgames: ShowLeaderboardUI " + pair.Key + ": " + PlayGamesService.PlayerName + " " + pair.Value);
            }
        }
    }
}
