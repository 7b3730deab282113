// Stand-in support, not part of any SDK: the fixed local player of the Google Play Games stand-in and
// the reset tests call.
using UnityEngine;

namespace Stubs
{
    public static class PlayGamesService
    {
        public const string PlayerId = "g00000000001";
        public const string PlayerName = "Local Player";

        /// <summary>Signs out, forgets the scores and makes no platform active again.</summary>
        public static void Reset()
        {
            GooglePlayGames.PlayGamesPlatform.ResetInstance();
            Social.Active = null;
        }
    }
}
