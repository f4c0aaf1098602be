/*
 * Checks ScoringMatch ranking and id handling, ScoreManager's resolve step, saving through
 * StreamingAssets and the scoring screen's count-up, mostly on matches built directly rather than
 * through play.
 */
using System.IO;
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using Utility.Scoring;
using Xunit;

namespace Game.Tests
{
    public class ScoringTests : GameTest
    {
        private static ScoringMatch Match(params float[] scores)
        {
            var match = new ScoringMatch();
            for (var id = 0; id < scores.Length; id++)
            {
                match.AddScore(id, scores[id]);
            }

            return match;
        }

        [Fact]
        public void BestScoresAndBoardsShareTies()
        {
            // Ids 0 to 4 score 5, 9, 9, 2, 1: ids 1 and 2 tie for best and keep id order on the
            // board, and on the three-two-one board both get 3, then 2, 1 and 0.
            var match = Match(5, 9, 9, 2, 1);
            Assert.Equal(new[] { 1, 2 }, match.GetBestScores());
            Assert.Equal(new[] { 1, 2, 0, 3, 4 }, match.GetDescendingScoreBoard().Select(x => x.Item1));
            Assert.Equal(new float[] { 3, 3, 2, 1, 0 }, match.GetThreeTwoOneScoreBoard().Select(x => x.Item2));
        }

        [Fact]
        public void IdsAreAddedOnceRemovedAndResetKeepsThem()
        {
            var match = Match(4, 6);
            var changed = new System.Collections.Generic.List<int>();
            match.OnAnyScoreChanged.AddListener(changed.Add);
            // Id 1 exists, so only 2 is added; after removing 0 and resetting, ids 1 and 2 remain
            // at zero, and the listener hears exactly ids 1 and 2.
            match.AddIds(1, 2);
            match.RemoveId(0);
            match.ResetScores();
            Assert.Equal(new[] { 1, 2 }, match.Scores.Select(s => s.Key));
            Assert.All(match.Scores, s => Assert.Equal(0, s.Value));
            Assert.Equal(new[] { 1, 2 }, changed);
        }

        [Fact]
        public void ResolvingAddsThreeTwoOneAndStartsANewMiniGame()
        {
            var manager = ScoreManager.Instance;
            manager.MainScore.AddScore(0, 10);
            var old = manager.CurrentMiniGame;
            old.AddScore(0, 1);
            old.AddScore(1, 7);
            // Minigame 1 against 7 gives id 1 three points and id 0 two, so the main score goes
            // from 10 to 12; true swaps in a fresh empty match, false keeps the current one.
            manager.ResolveMiniGame(ScoreManager.ThreeToOnePoints, true);
            Assert.Equal(12, manager.MainScore.GetScore(0));
            Assert.Equal(3, manager.MainScore.GetScore(1));
            Assert.NotSame(old, manager.CurrentMiniGame);
            Assert.Empty(manager.CurrentMiniGame.Scores);
            var current = manager.CurrentMiniGame;
            manager.ResolveMiniGame(ScoreManager.ThreeToOnePoints, false);
            Assert.Same(current, manager.CurrentMiniGame);
        }

        [Fact]
        public void ScoresAreSavedAndLoadedThroughStreamingAssets()
        {
            ScorePersister.SaveScores(Match(3, 8.5f));
            Assert.True(File.Exists(Application.streamingAssetsPath + "/MainScore.json"));
            var loaded = ScorePersister.LoadScores();
            Assert.Equal(new[] { 0, 1 }, loaded.Scores.Select(s => s.Key));
            // The fractional 8.5 survives the round trip.
            Assert.Equal(8.5f, loaded.GetScore(1));
        }

        [Fact]
        public void ScoringScreenCountsUpThePointsAndCrownsTheBest()
        {
            StartGame();
            SkipTo(Scenes.ChairGame);
            Totals.AddScore(0, 4);
            // Minigame 30, 30, 10, 0 earns 3, 3, 2, 1; totals count up from 4, 0, 0, 0 to 7, 3, 2,
            // 1 within 2.2 seconds, and the crown goes to the best total only, not to the minigame
            // tie.
            MiniGame.AddScore(0, 30);
            MiniGame.AddScore(1, 30);
            MiniGame.AddScore(2, 10);
            Key(KeyCode.I);
            Engine.Step();
            var texts = Enumerable.Range(1, 4).Select(i => Find("Total" + i).GetComponent<TMP_Text>()).ToList();
            Assert.Equal(new[] { "4", "0", "0", "0" }, texts.Select(t => t.text));
            Assert.False(Find("Crown1"));
            Engine.Run(2.2f);
            Assert.Equal(new[] { "7", "3", "2", "1" }, texts.Select(t => t.text));
            Assert.Equal(new float[] { 7, 3, 2, 1 }, Totals.Scores.Select(s => s.Value));
            Assert.True(Find("Crown1"));
            Assert.False(Find("Crown2"));
            Assert.Contains("PostEvent Element_PopUp", AkSoundEngine.Log);
        }
    }
}
