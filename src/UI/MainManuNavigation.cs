/*
 * Drives the main menu. It switches between the main page and a settings page with graphics and
 * audio tabs, and keeps the EventSystem selection on a visible button so gamepads can navigate.
 * Start links the start and exit buttons to the game manager found by the "GameManager" tag. Every
 * frame it plays a confirm sound when any of the first four players presses PositiveAction.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utility.Manager;

namespace UI
{
    public class MainManuNavigation : MonoBehaviour
    {
        [SerializeField] private GameObject mainPage;
        [SerializeField] private GameObject audioSettings;
        [SerializeField] private GameObject graphicSettings;
        [SerializeField] private GameObject settingsPage;
        [SerializeField] GameObject settingsButton;
        [SerializeField] GameObject graphicsButton;
        [SerializeField] private GameObject startMenuButton;
        [SerializeField] private GameObject exitButton;

        public void Start()
        {
            // Selecting a button at startup lets a controller navigate the menu without a mouse
            // click first.
            EventSystem.current.SetSelectedGameObject(startMenuButton);
            
            // get vampiregame manager
            var vampireGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<VampireGameManager>();
            
            // add the listener for the next step to get into the real game
            startMenuButton.GetComponent<Button>().onClick.AddListener(vampireGameManager.TriggerNextStep);
            
            // add the listener for the eqit 
            exitButton.GetComponent<Button>().onClick.AddListener(vampireGameManager.QuitGame);

        }

        public void Update()
        {

            // Checks players 0 to 3 one by one, so a confirm press by any of the four players
            // plays the sound.
            if (ReInput.players.GetPlayer(0).GetButtonDown("PositiveAction") ||
                ReInput.players.GetPlayer(1).GetButtonDown("PositiveAction") ||
                ReInput.players.GetPlayer(2).GetButtonDown("PositiveAction") ||
                ReInput.players.GetPlayer(3).GetButtonDown("PositiveAction")
                
                )
            {
                AkSoundEngine.PostEvent("UI_yeah", gameObject);
            }
        }

        #region Main Page

        public void SwitchToGraphics()
        {
            graphicSettings.SetActive(true);
            audioSettings.SetActive(false);
        }

        public void SwitchToAudio()
        {
            graphicSettings.SetActive(false);
            audioSettings.SetActive(true);
        }

        /// <summary>
        /// Returns focus to the settings button that opened the page, so the cursor lands where the
        /// player left it.
        /// </summary>
        public void ReturnToMain()
        {
            mainPage.SetActive(true);
            settingsPage.SetActive(false);
            EventSystem.current.SetSelectedGameObject(settingsButton);
        }

        /// <summary>
        /// Opens on the graphics tab's button, but the active tab is left as it was.
        /// </summary>
        public void OpenSettings()
        {
            mainPage.SetActive(false);
            settingsPage.SetActive(true);
            EventSystem.current.SetSelectedGameObject(graphicsButton);
        }

        #endregion
        
    }
}
