/*
 * Stand-in for the platform's sign-in and leaderboard service (Game Center or Play Games through
 * UnityEngine.Social), not the service: a local player signs in at once, scores are kept in
 * memory, and the leaderboard "shown" is the best score of each board, written to the console.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        public static string shown;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            boards.TryGetValue(board, out best);
            boards[board] = Math.Max(best, score);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            shown = string.Join(", ", boards);
            Console.WriteLine("leaderboard: " + shown);
        }
    }
}
