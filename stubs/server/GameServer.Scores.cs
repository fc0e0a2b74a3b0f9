// Stands in for the game server's world best scores pages: sendScore.php keeps every result sent
// (level, time, score), getAll.php answers the best of each level, a line "level;time;score" each
// (the lowest time above 0 and the highest score).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

public partial class GameServer
{
    public class ScoreEntry
    {
        public string Level;
        public float Time;
        public int Score;
    }

    /// <summary>Every result sent, in order.</summary>
    public readonly List<ScoreEntry> Scores = new List<ScoreEntry>();

    partial void RegisterScoreRoutes()
    {
        routes["sendScore.php"] = KeepScore;
        routes["getAll.php"] = BestScores;
    }

    private string KeepScore(NameValueCollection fields)
    {
        float time;
        int score;
        if (string.IsNullOrEmpty(fields["level"])
            || !float.TryParse(fields["time"], NumberStyles.Float, CultureInfo.InvariantCulture, out time)
            || !int.TryParse(fields["score"], NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) {
            return "error";
        }
        lock (Scores) {
            Scores.Add(new ScoreEntry { Level = fields["level"], Time = time, Score = score });
        }
        Console.WriteLine("server: score kept: " + fields["level"] + " " + fields["time"] + " s " + score);
        return "done";
    }

    private string BestScores(NameValueCollection fields)
    {
        Dictionary<string, ScoreEntry> best = new Dictionary<string, ScoreEntry>();
        lock (Scores) {
            foreach (ScoreEntry entry in Scores) {
                ScoreEntry levelBest;
                if (!best.TryGetValue(entry.Level, out levelBest)) {
                    levelBest = best[entry.Level] = new ScoreEntry { Level = entry.Level };
                }
                if (entry.Time > 0 && (levelBest.Time <= 0 || entry.Time < levelBest.Time)) {
                    levelBest.Time = entry.Time;
                }
                levelBest.Score = Math.Max(levelBest.Score, entry.Score);
            }
        }
        StringBuilder text = new StringBuilder();
        foreach (ScoreEntry levelBest in best.Values) {
            text.Append(levelBest.Level).Append(';').Append(levelBest.Time.ToString(CultureInfo.InvariantCulture)).Append(';').Append(levelBest.Score.ToString(CultureInfo.InvariantCulture)).Append('\n');
        }
        return text.ToString();
    }
}
