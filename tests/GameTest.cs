/*
 * Base for each test class here: its constructor gives each test a fresh engine and zeroed scores,
 * and its helpers press, click and key one frame at a time. Tests share static engine, input and
 * sound state, so the assembly attribute runs them one after another.
 */
using System;
using System.Globalization;
using System.Linq;
using Example;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility.Scoring;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh engine for each test, and the inputs and look-ups the tests share.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            // Invariant culture keeps floats written as "0.5", not "0,5", in logged and shown text
            // the tests compare.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            ScoreManager.Instance.MainScore.ResetScores();
            // Resolving with a no-op and true leaves a fresh empty minigame match, so no minigame
            // score carries over.
            ScoreManager.Instance.ResolveMiniGame((main, miniGame) => { }, true);
        }

        protected static ScoringMatch Totals => ScoreManager.Instance.MainScore;

        protected static ScoringMatch MiniGame => ScoreManager.Instance.CurrentMiniGame;

        protected static bool Heard(string entry) => AkSoundEngine.Log.Contains(entry);

        protected static Player Pad(int id) => ReInput.players.GetPlayer(id);

        /// <summary>
        /// The game as the example starts it: persistent objects, then the main menu, started.
        /// </summary>
        protected static void StartGame()
        {
            Scenes.Start();
            Engine.Step();
            Engine.Step();
        }

        protected static void Press(int player, string button)
        {
            // A pressed button is down only for the following frame, so exactly one step sees it.
            Pad(player).PressButton(button);
            Engine.Step();
        }

        protected static void Key(KeyCode key)
        {
            Input.PressKey(key);
            Engine.Step();
        }

        protected static void Click(string name)
        {
            // Calls the listeners directly, without pointer or selection events, then lets one
            // frame run.
            Find(name).GetComponent<Button>().onClick.Invoke();
            Engine.Step();
        }

        /// <summary>
        /// Only active objects are searched; the first with that name wins, and null comes back
        /// when none matches.
        /// </summary>
        protected static GameObject Find(string name) =>
            Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

        protected static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

        protected static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

        /// <summary>
        /// Plays the flow on (start, confirm tutorials, skip minigames, confirm scoring) until the
        /// scene is loaded.
        /// </summary>
        protected static void SkipTo(string scene)
        {
            // Up to 20 moves of at least 0.2 seconds: the menu is started with a click, tutorials,
            // scoring and winner are confirmed by player 0, any other scene is skipped with I; the
            // assertion fails if the scene was never reached.
            for (var i = 0; i < 20 && Engine.ActiveScene != scene; i++)
            {
                if (Engine.ActiveScene == Scenes.MainMenu && !Loading)
                {
                    Click("StartButton");
                }
                else if (Loading || Engine.ActiveScene == Scenes.Scoring || Engine.ActiveScene == Scenes.Winner)
                {
                    Press(0, "PositiveAction");
                }
                else
                {
                    Key(KeyCode.I);
                }

                Engine.Run(0.2f);
            }

            Assert.Equal(scene, Engine.ActiveScene);
        }

        private static bool Loading => Find("TutorialChairGame") != null || Find("TutorialThrowingGame") != null;

        /// <summary>
        /// Runs frames until the condition holds, failing after the given seconds.
        /// </summary>
        protected static void RunUntil(Func<bool> condition, float seconds)
        {
            // Time counts in frames of Engine.FrameTime, not real time; a condition already true
            // runs no frame.
            for (var t = 0f; !condition(); t += Engine.FrameTime)
            {
                Assert.True(t < seconds, "timed out");
                Engine.Step();
            }
        }
    }

    internal static class TransformExtensions
    {
        public static T Find<T>(this Transform root, string name) =>
            root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).GetComponent<T>();
    }
}
