/*
 * Saves and loads the main score as JSON in StreamingAssets/MainScore.json using Unity's
 * JsonUtility.
 */
using UnityEngine;
using System.IO;

namespace Utility.Scoring
{
    public static class ScorePersister
    {
        private static readonly string path = Application.streamingAssetsPath + "/MainScore.json";

        public static ScoringMatch LoadScores()
        {
            // File.ReadAllText throws if the file does not exist yet.
            return JsonUtility.FromJson<ScoringMatch>(File.ReadAllText(path));
        }

        public static void SaveScores(ScoringMatch scoringMatch)
        {
            var jsonScore = JsonUtility.ToJson(scoringMatch);
            File.WriteAllText(path, jsonScore);
        }
    }
}
