// Stand-in support, not part of any SDK: the event lines of the platform-service stand-ins
// (ads, billing, push, analytics, leaderboard, Facebook). The host prints them on `events`.
using System.Collections.Generic;

namespace Stubs
{
    public static class ServiceLog
    {
        public static readonly List<string> Lines = new List<string>();

        public static void Add(string line)
        {
            Lines.Add(line);
        }

        public static void Reset()
        {
            Lines.Clear();
        }
    }
}
