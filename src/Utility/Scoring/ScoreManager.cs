using System;

namespace Utility.Scoring
{
    /// <summary>
    /// Holds the totals and the running minigame's scores; a plain class, so the scores outlive
    /// scene loads.
    /// </summary>
    public class ScoreManager
    {
        public static ScoreManager Instance { get; } = new ScoreManager();

        public ScoringMatch MainScore { get; } = new ScoringMatch();
        public ScoringMatch CurrentMiniGame { get; private set; } = new ScoringMatch();

        /// <summary>
        /// Hands both matches to resolve; a new minigame gets a fresh match, so the last one's
        /// listeners stop hearing changes.
        /// </summary>
        public void ResolveMiniGame(Action<ScoringMatch, ScoringMatch> resolve, bool startNewMiniGame)
        {
            resolve(MainScore, CurrentMiniGame);
            if (startNewMiniGame)
            {
                CurrentMiniGame = new ScoringMatch();
            }
        }

        public static void ThreeToOnePoints(ScoringMatch main, ScoringMatch miniGame)
        {
            foreach (var (id, points) in miniGame.GetThreeTwoOneScoreBoard())
            {
                main.AddScore(id, points);
            }
        }
    }
}
