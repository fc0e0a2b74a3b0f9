// Stands in for the phone's Game Center (GameKit): the scores and achievements reported from this
// phone, the world rank among those scores, and its leaderboard and achievement screens, which are
// printed. A board whose id ends in "time" is set up as elapsed time, lowest first, as such boards
// are on the service; any other board ranks highest first.
using System;
using System.Collections.Generic;

namespace Device
{
    public class GameCenter
    {
        readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

        public void ReportScore(long score, string leaderboardId)
        {
            if (!scores.ContainsKey(leaderboardId))
            {
                scores[leaderboardId] = new List<long>();
            }
            scores[leaderboardId].Add(score);
            Console.WriteLine("GameCenter: score " + score + " reported to " + leaderboardId);
        }

        /// <summary>
        /// The rank of the latest score on the board among all its scores; false when it has none.
        /// </summary>
        public bool TryGetWorldRank(string leaderboardId, out int rank)
        {
            rank = 0;
            List<long> board;
            if (!scores.TryGetValue(leaderboardId, out board))
            {
                Console.WriteLine("GameCenter: no scores on " + leaderboardId + ", no rank");
                return false;
            }
            long latest = board[board.Count - 1];
            bool lowestFirst = leaderboardId.EndsWith("time", StringComparison.OrdinalIgnoreCase);
            rank = 1;
            foreach (long score in board)
            {
                if (lowestFirst ? score < latest : score > latest)
                {
                    rank++;
                }
            }
            return true;
        }

        /// <summary>
        /// Progress only grows, as on the service.
        /// </summary>
        public void ReportAchievement(string achievementId, float percent)
        {
            float old;
            if (!achievements.TryGetValue(achievementId, out old) || percent > old)
            {
                achievements[achievementId] = percent;
            }
            Console.WriteLine("GameCenter: achievement " + achievementId + " at " + achievements[achievementId] + "%");
        }

        public void ShowLeaderboard(string leaderboardId, string timeScope)
        {
            List<long> board;
            scores.TryGetValue(leaderboardId, out board);
            Console.WriteLine("GameCenter: leaderboard " + leaderboardId + " (" + timeScope + "): "
                + (board == null ? "no scores" : string.Join(", ", board)));
        }

        public void ShowLeaderboards(string timeScope)
        {
            Console.WriteLine("GameCenter: leaderboards (" + timeScope + "), " + scores.Count + " with scores");
            foreach (KeyValuePair<string, List<long>> board in scores)
            {
                Console.WriteLine("GameCenter:   " + board.Key + ": " + string.Join(", ", board.Value));
            }
        }

        public void ShowAchievements()
        {
            Console.WriteLine("GameCenter: achievements, " + achievements.Count + " reported");
            foreach (KeyValuePair<string, float> achievement in achievements)
            {
                Console.WriteLine("GameCenter:   " + achievement.Key + " " + achievement.Value + "%");
            }
        }
    }
}
