using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Utility.Scoring
{
    /// <summary>
    /// Scores by player id. Ids and scores sit in two parallel lists, since JsonUtility does not
    /// write dictionaries.
    /// </summary>
    [Serializable]
    public class ScoringMatch
    {
        public UnityEvent<int> OnAnyScoreChanged = new();

        [SerializeField] private List<int> ids = new();
        [SerializeField] private List<float> scores = new();

        public List<KeyValuePair<int, float>> Scores =>
            ids.Select((id, i) => new KeyValuePair<int, float>(id, scores[i])).ToList();

        public void AddIds(params int[] newIds)
        {
            foreach (var id in newIds.Where(id => !ids.Contains(id)))
            {
                ids.Add(id);
                scores.Add(0);
            }
        }

        public void RemoveId(int id)
        {
            var index = ids.IndexOf(id);
            if (index >= 0)
            {
                ids.RemoveAt(index);
                scores.RemoveAt(index);
            }
        }

        public void AddScore(int id, float score)
        {
            AddIds(id);
            scores[ids.IndexOf(id)] += score;
            OnAnyScoreChanged.Invoke(id);
        }

        public float GetScore(int id)
        {
            return scores[ids.IndexOf(id)];
        }

        /// <summary>
        /// Every id that holds the top score, so a tie gives several.
        /// </summary>
        public List<int> GetBestScores()
        {
            return ids.Where((id, i) => scores[i] == scores.Max()).ToList();
        }

        public List<Tuple<int, float>> GetDescendingScoreBoard()
        {
            return ids.Select((id, i) => Tuple.Create(id, scores[i])).OrderByDescending(x => x.Item2).ToList();
        }

        /// <summary>
        /// The descending board with 3, 2 and 1 points for the top three distinct scores and 0
        /// below; equal scores get equal points.
        /// </summary>
        public List<Tuple<int, float>> GetThreeTwoOneScoreBoard()
        {
            var distinct = scores.Distinct().OrderByDescending(x => x).ToList();
            return GetDescendingScoreBoard()
                .Select(x => Tuple.Create(x.Item1, (float)Math.Max(0, 3 - distinct.IndexOf(x.Item2))))
                .ToList();
        }

        public void ResetScores()
        {
            for (var i = 0; i < ids.Count; i++)
            {
                scores[i] = 0;
                OnAnyScoreChanged.Invoke(ids[i]);
            }
        }
    }
}
