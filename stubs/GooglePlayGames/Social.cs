// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms: the calls go to the active
// platform; until one is activated no user can sign in and no score is taken.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform m_Active;

        /// <summary>
        /// Internal here, while the engine's Social.Active is public, so scripts can set a platform
        /// only through Activate.
        /// </summary>
        internal static ISocialPlatform Active
        {
            get
            {
                if (m_Active == null)
                {
                    // The engine's default is a local platform that signs users in and keeps
                    // scores; this one refuses both.
                    m_Active = new NoPlatform();
                }
                return m_Active;
            }
            set { m_Active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        private class NoPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser
            {
                get { return this; }
            }

            public bool authenticated
            {
                get { return false; }
            }

            public string id
            {
                get { return string.Empty; }
            }

            public string userName
            {
                get { return string.Empty; }
            }

            public void Authenticate(Action<bool> callback)
            {
                Stubs.ServiceLog.Add("social: Authenticate -> no platform active");
                if (callback != null)
                {
                    callback(false);
                }
            }

            public void ReportScore(long score, string board, Action<bool> callback)
            {
                Stubs.ServiceLog.Add("social: ReportScore " + score + " " + board + " -> no platform active");
                if (callback != null)
                {
                    callback(false);
                }
            }

            public void ShowLeaderboardUI()
            {
                Stubs.ServiceLog.Add("social: ShowLeaderboardUI -> no platform active");
            }
        }
    }
}
