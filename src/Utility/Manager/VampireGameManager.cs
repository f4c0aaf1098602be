/*
 * Drives the run across scenes. From the main menu or the scoring scene, the next step loads the
 * next level of levelList behind a tutorial loading screen. A finished level goes to scoring, and
 * after the last level comes the endgame scene, whose next step returns to the main menu; endless
 * mode wraps the level index instead. While a level loads, Update ignores input, and once player 0
 * confirms, the level's IGameManager is kept so the next step can clean it up.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Utility.Scoring;

namespace Utility.Manager
{
    // Handles frame transition between and in game and out game scenes, also manages return to main page logic
    public class VampireGameManager : SingletonMonoBehaviour<VampireGameManager>
    {
        [SerializeField] private List<string> levelList = new();
        [SerializeField] private string scoringScene;
        [SerializeField] private string mainMenuScene;
        [SerializeField] private string endgameScene;
        [SerializeField] private GameObject tutorialScreenBC;
        [SerializeField] private GameObject tutorialScreenYDD;
        [SerializeField] private bool endlessGame;
        [SerializeField] private GameObject endlessSign;

        [SerializeField] private PauseScript pauseScript;
        [SerializeField] private GameObject returnButton;

        private int _currentGame = -1;
        private IGameManager _currentManager;
        private bool _isLoading;

        public override void Awake()
        {
            base.Awake();
            // Keeps this object across scene loads so _currentGame and _currentManager survive
            // level changes.
            DontDestroyOnLoad(this);
        }

        private void Start()
        {
            // Registers the four player ids 0 to 3 with the main score.
            ScoreManager.Instance.MainScore.AddIds(new[] { 0, 1, 2, 3 });
        }

        private void Update()
        {
            // Input is ignored during loading; the loading coroutine reads the confirm button
            // itself.
            if (!_isLoading)
            {
                // DEBUG (Skip)
                if (Input.GetKeyDown(KeyCode.I))
                {
                    TriggerNextStep();
                }

                if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("PositiveAction"))
                {
                    // Scene fields hold scene paths, which are compared with the active scene's
                    // path.
                    if (SceneManager.GetActiveScene().path == scoringScene)
                    {
                        TriggerNextStep();
                    }
                }

                if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("PositiveAction"))
                {
                    if (SceneManager.GetActiveScene().path == endgameScene)
                    {
                        TriggerNextStep();
                    }
                }

                if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Pause"))
                {
                    if (SceneManager.GetActiveScene().path != mainMenuScene)
                    {
                        pauseScript.Pause();
                        EventSystem.current.SetSelectedGameObject(returnButton);
                    }
                }

                if (Input.GetKeyDown(KeyCode.E))
                {
                    endlessGame = !endlessGame;
                    endlessSign.SetActive(!endlessSign.activeSelf);
                    // Toggling endless mode while on index 2 resets the index to 0; any other
                    // index stays.
                    _currentGame = _currentGame == 2 ? 0 : _currentGame;
                }

                if (Input.GetKeyDown(KeyCode.R))
                {
                    ScoreManager.Instance.CurrentMiniGame.ResetScores();
                    // Reloads the current scene through the loading screen, with the mini-game's
                    // scores cleared.
                    StartCoroutine(TriggerLoadingScreen(SceneManager.GetActiveScene().path));
                }
            }
        }

        public void TriggerNextStep()
        {
            if (_currentManager != null)
            {
                // The previous level's manager is cleaned up before any scene change.
                _currentManager.CleanupManager();
                _currentManager = null;
            }

            // End of minigame
            if (SceneManager.GetActiveScene().path == scoringScene || SceneManager.GetActiveScene().path == mainMenuScene)
            {
                _currentGame++;
                if (endlessGame)
                {
                    // Wraps the index: with three levels, 2 becomes 3 and then 0, so the endgame
                    // branch below is never taken in endless mode.
                    _currentGame %= levelList.Count;
                }
                
                if (_currentGame >= levelList.Count)
                {
                    // End of game
                    SceneManager.LoadScene(endgameScene);
                    return;
                }

                // New mini game
                StartCoroutine(TriggerLoadingScreen(levelList[_currentGame]));
                return;
            }

            // End game final
            if (SceneManager.GetActiveScene().path == endgameScene && !endlessGame)
            {
                // End of game
                ReturnToMain();
                return;
            }

            // Back to scoring
            SceneManager.LoadScene(scoringScene);
        }

        public void QuitGame()
        {
            Application.Quit();
        }

        public void ReturnToMain()
        {
            // Reset to -1 so the next step from the main menu increments it to the first level, 0.
            _currentGame = -1;
            ScoreManager.Instance.MainScore.ResetScores();
            ScoreManager.Instance.CurrentMiniGame.ResetScores();
            SceneManager.LoadScene(mainMenuScene);
        }

        private void AfterFinishedLoading()
        {
            // Takes the first MonoBehaviour implementing IGameManager; this is null if the scene
            // has none, and the next step then skips cleanup.
            _currentManager = FindObjectsOfType<MonoBehaviour>()
                .OfType<IGameManager>()
                .FirstOrDefault();
            // Hides whichever tutorial screen TriggerLoadingScreen showed for the same index.
            if (_currentGame == 0)
            {
                tutorialScreenBC.SetActive(false);
            }
            else
            {
                tutorialScreenYDD.SetActive(false);
            }

            _isLoading = false;
        }

        private IEnumerator TriggerLoadingScreen(string levelPath)
        {
            var loadingOperation = SceneManager.LoadSceneAsync(levelPath);
            // With activation held, Unity stops progress at 0.9 until allowSceneActivation is set,
            // which keeps the tutorial up until player 0 confirms.
            loadingOperation.allowSceneActivation = false;
            _isLoading = true;
            EventSystem.current.SetSelectedGameObject(null);
            
            // Index 0 shows tutorialScreenBC; any other index shows tutorialScreenYDD.
            if (_currentGame == 0)
            {
                tutorialScreenBC.SetActive(true);
            }
            else
            {
                tutorialScreenYDD.SetActive(true);
            }

            while (!loadingOperation.isDone)
            {
                if (loadingOperation.progress >= 0.9f && Rewired.ReInput.players.GetPlayer(0).GetButtonDown("PositiveAction"))
                {
                    loadingOperation.allowSceneActivation = true;
                    // The short wait gives activation time to complete before the new scene is
                    // searched for its IGameManager.
                    yield return new WaitForSeconds(.1f);
                    AfterFinishedLoading();
                }

                yield return null;
            }
        }
    }
}
