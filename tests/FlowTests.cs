/*
 * Drives the menus and scene flow by clicking buttons by name and pressing pad buttons and keys,
 * then reads the selected UI object, display and quality settings, active scene, scores and sound
 * log. Covers settings, the full run from menu to winner, endless mode, restart, pause and the
 * persistent audio object.
 */
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utility.Manager;
using Xunit;

namespace Game.Tests
{
    public class FlowTests : GameTest
    {
        private static GameObject Selected => EventSystem.current.currentSelectedGameObject;

        [Fact]
        public void MainMenuOpensSettingsSwitchesTabsStartsAndQuits()
        {
            StartGame();
            Assert.Equal("StartButton", Selected.name);
            Click("SettingsButton");
            Assert.True(Find("SettingsPage") && !Find("MainPage"));
            Assert.Equal("GraphicsButton", Selected.name);
            Click("AudioButton");
            Assert.True(Find("AudioPanel") && !Find("GraphicsPanel"));
            Click("GraphicsButton");
            Assert.True(Find("GraphicsPanel") && !Find("AudioPanel"));
            Click("BackButton");
            Assert.True(Find("MainPage") && !Find("SettingsPage"));
            // Back returns the selection to the button that opened settings, and pad 2's confirm
            // plays the UI cue.
            Assert.Equal("SettingsButton", Selected.name);
            Press(2, "PositiveAction");
            Assert.True(Heard("PostEvent UI_yeah"));
            Click("StartButton");
            // Start first shows the chair game tutorial; the scene stays MainMenu until a confirm.
            Assert.True(Find("TutorialChairGame"));
            Click("ExitButton");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void GraphicsSettingsReachTheDisplay()
        {
            StartGame();
            Click("SettingsButton");
            var dropdown = Find("ResolutionDropdown").GetComponent<TMP_Dropdown>();
            // Three resolutions with the middle one, 1920 x 1080, preselected; SetResolution(2)
            // picks the third.
            Assert.Equal(new[] { "1280 x 720", "1920 x 1080", "2560 x 1440" }, dropdown.options.Select(o => o.text));
            Assert.Equal(1, dropdown.value);
            var graphics = Find("Graphics").GetComponent<UI.GraphicSettings>();
            graphics.SetResolution(2);
            graphics.SetQuality(3);
            Assert.Equal((2560, 1440), (Screen.currentResolution.width, Screen.currentResolution.height));
            Assert.Equal(3, QualitySettings.GetQualityLevel());
            // The button shows the current state and a click toggles it: FullscreenOn turns
            // fullscreen off and is swapped for FullscreenOff, which takes the selection.
            Click("FullscreenOn");
            Assert.False(Screen.fullScreen);
            Assert.True(Find("FullscreenOff") && !Find("FullscreenOn"));
            Assert.Equal("FullscreenOff", Selected.name);
            Click("FullscreenOff");
            Assert.True(Screen.fullScreen);
            Assert.Equal("FullscreenOn", Selected.name);
        }

        [Fact]
        public void AudioSlidersSetTheirValuesAndControllerMovesPlaySounds()
        {
            StartGame();
            var sliders = Find("Sliders").GetComponent<UI.AudioSettings>();
            sliders.OnMasterChange(0.5f);
            sliders.OnMusicChange(0.25f);
            sliders.OnSfxChange(1);
            // Each slider sends its own RTPC with the value as given, in call order.
            Assert.Equal(new[] { "SetRTPCValue MasterVolume 0.5", "SetRTPCValue MusicVolume 0.25", "SetRTPCValue SfxVolume 1" },
                AkSoundEngine.Log.Where(e => e.StartsWith("SetRTPC")));

            // Each step selects moves[i + 1] with a direction: Down to Exit, Right to Start, Up to
            // Settings, Left to Exit; Down and Right give UI_down, Up and Left give UI_up.
            var moves = new[] { "SettingsButton", "ExitButton", "StartButton", "SettingsButton", "ExitButton" };
            var directions = new[] { MoveDirection.Down, MoveDirection.Right, MoveDirection.Up, MoveDirection.Left };
            AkSoundEngine.Log.Clear();
            for (var i = 0; i < directions.Length; i++)
            {
                EventSystem.current.SetSelectedGameObject(Find(moves[i + 1]), new AxisEventData(EventSystem.current) { moveDir = directions[i] });
            }

            // A selection with no move event plays nothing, so the log holds only the four cues.
            EventSystem.current.SetSelectedGameObject(Find("StartButton"));
            Assert.Equal(new[] { "PostEvent UI_down", "PostEvent UI_down", "PostEvent UI_up", "PostEvent UI_up" }, AkSoundEngine.Log);
        }

        [Fact]
        public void GameRunsFromMenuThroughBothMiniGamesAndScoringToTheWinnerAndBack()
        {
            StartGame();
            Click("StartButton");
            Engine.Run(1);
            Assert.Equal(Scenes.MainMenu, Engine.ActiveScene);
            Press(0, "PositiveAction");
            Engine.Run(0.2f);
            Assert.Equal(Scenes.ChairGame, Engine.ActiveScene);
            // Confirming the tutorial loads the chair game within 0.2 seconds, without the
            // tutorial.
            Assert.False(Find("TutorialChairGame"));
            SkipTo(Scenes.Scoring);
            Engine.Run(3);
            // Nobody scored, so player 0 ties for first and gets 3; the throwing game adds 3 more,
            // and confirming the winner returns to the menu with all totals at zero.
            Assert.Equal(3, Totals.GetScore(0));
            SkipTo(Scenes.ThrowingGame);
            SkipTo(Scenes.Scoring);
            SkipTo(Scenes.Winner);
            Assert.Equal(6, Totals.GetScore(0));
            Press(0, "PositiveAction");
            Assert.Equal(Scenes.MainMenu, Engine.ActiveScene);
            Assert.All(Totals.Scores, s => Assert.Equal(0, s.Value));
        }

        [Fact]
        public void EndlessModeGoesBackToTheFirstMiniGame()
        {
            StartGame();
            SkipTo(Scenes.ThrowingGame);
            // E in the throwing game turns on endless mode, after which scoring leads back to the
            // chair game rather than the winner.
            Key(KeyCode.E);
            Assert.True(Find("EndlessSign"));
            SkipTo(Scenes.Scoring);
            SkipTo(Scenes.ChairGame);
        }

        [Fact]
        public void RestartReloadsTheMiniGameWithItsScoresAtZero()
        {
            StartGame();
            SkipTo(Scenes.ChairGame);
            MiniGame.AddScore(1, 20);
            var manager = Object.FindObjectsOfType<BrareNix.BrareNixGameManager>().Single();
            Key(KeyCode.R);
            Assert.Equal(0, MiniGame.GetScore(1));
            Assert.True(Find("TutorialChairGame"));
            Key(KeyCode.I);
            Assert.Equal(Scenes.ChairGame, Engine.ActiveScene);
            Engine.Run(4.2f);
            // The manager survives until the tutorial is confirmed, then is destroyed and replaced
            // by a single new one.
            Assert.Same(manager, Object.FindObjectsOfType<BrareNix.BrareNixGameManager>().Single());
            Press(0, "PositiveAction");
            Engine.Run(0.2f);
            Assert.False(manager);
            Assert.Single(Object.FindObjectsOfType<BrareNix.BrareNixGameManager>());
        }

        [Fact]
        public void PauseStopsGameTimeAndResumeRestartsIt()
        {
            StartGame();
            Press(0, "Pause");
            Assert.Equal(1, Time.timeScale);
            SkipTo(Scenes.ChairGame);
            Engine.Run(4.2f);
            Press(0, "Pause");
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("ReturnButton", Selected.name);
            var player = Find("Player1(Clone)").transform;
            var start = player.position;
            Pad(0).SetAxis("MoveHorizontal", 1);
            // While paused, -1 on VerticalMovement comes with a UI_down cue and MoveHorizontal
            // moves nobody; both stay held, so after resume the player covers over 2 units in 0.5
            // seconds.
            Pad(0).SetAxis("VerticalMovement", -1);
            Engine.Run(1);
            Assert.Equal(start, player.position);
            Assert.True(Heard("PostEvent UI_down"));
            Click("ResumeButton");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Find("PauseOverlay"));
            Engine.Run(0.5f);
            Assert.True(player.position.x > start.x + 2);
            Press(0, "Pause");
            Click("ReturnButton");
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(Scenes.MainMenu, Engine.ActiveScene);
        }

        [Fact]
        public void FinalWinnerShowsTheCueFacesAndNamesInOrderOfTheTotals()
        {
            StartGame();
            SkipTo(Scenes.Scoring);
            Totals.AddScore(2, 20);
            Totals.AddScore(0, 10);
            Totals.AddScore(3, 5);
            // Totals added at the first scoring screen put id 2 ahead of ids 0 and 3 with id 1
            // last, so the winner screen lists Player 3 first with the happy face and the Win_p3
            // cue.
            SkipTo(Scenes.ThrowingGame);
            SkipTo(Scenes.Scoring);
            SkipTo(Scenes.Winner);
            Assert.True(Heard("PostEvent Win_p3"));
            Assert.Equal(new[] { "Player 3", "Player 1", "Player 4", "Player 2" },
                Enumerable.Range(1, 4).Select(i => Text("Name" + i)));
            Assert.Equal(new[] { "Player3Happy", "Player1Sad", "Player4Sad", "Player2Sad" },
                Enumerable.Range(1, 4).Select(i => Find("Picture" + i).GetComponent<Image>().sprite.name));
        }

        [Fact]
        public void AudioPersistsAcrossScenesAndOnlyTheFirstUnloadsTheBank()
        {
            StartGame();
            var audio = Find("AudioManager");
            SkipTo(Scenes.ChairGame);
            Assert.True(audio);
            // A second AudioManagerGlobal is gone one frame later without unloading any bank;
            // exiting from the menu unloads Main and destroys the first.
            var second = new GameObject("SecondAudio", typeof(AkBank), typeof(AudioManagerGlobal));
            Engine.Step();
            Assert.False(second);
            Assert.DoesNotContain(AkSoundEngine.Log, e => e.StartsWith("UnloadBank"));
            Engine.Run(4.2f);
            Press(0, "Pause");
            Click("ReturnButton");
            Engine.Step();
            Click("ExitButton");
            Assert.True(Heard("UnloadBank Main"));
            Assert.False(audio);
        }
    }
}
