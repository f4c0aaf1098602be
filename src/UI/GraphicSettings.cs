/*
 * Fills a resolution dropdown from the display's supported modes and applies the chosen
 * resolution, quality level and fullscreen state. Start builds the list once, and the dropdown's
 * index is then passed back into SetResolution. ToggleFullscreen also swaps two indicator objects
 * and moves the UI selection between them.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class GraphicSettings : MonoBehaviour
    {
        [SerializeField]
        private GameObject hakerl;
        [SerializeField]
        private GameObject notHakerl;
        
        public TMP_Dropdown resolutionDropdown;

        /// <summary>
        /// Holds only distinct width and height pairs, in the same order as the dropdown options,
        /// so a dropdown index is also an index into this array.
        /// </summary>
        private Resolution[] _resolutions;

        private void Start()
        {
            GetResolutions();
        }

        private void GetResolutions()
        {
            // Copying only width and height drops the refresh rate, so Distinct merges modes such
            // as 1920x1080 at 60 Hz and at 144 Hz into one entry.
            _resolutions = Screen.resolutions
                .Select(resolution => new Resolution { width = resolution.width, height = resolution.height })
                .Distinct().ToArray();

            resolutionDropdown.ClearOptions();
            List<string> options = new List<string>();

            // Stays 0 if no entry matches the current resolution, so the first option is shown as
            // selected.
            int currentResolutionIndex = 0;
            for (int i = 0; i < _resolutions.Length; i++)
            {
                string option = _resolutions[i].width + " x " + _resolutions[i].height;
                options.Add(option);
    
                if (_resolutions[i].width == Screen.currentResolution.width &&
                    _resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i;
                }
            }

            resolutionDropdown.AddOptions(options);
            // RefreshShownValue is called after setting the value so the dropdown's label shows
            // the chosen entry.
            resolutionDropdown.value = currentResolutionIndex;
            resolutionDropdown.RefreshShownValue();
        }

        #region Display & Quality

        public void SetQuality(int qualityIndex)
        {
            QualitySettings.SetQualityLevel(qualityIndex);
        }

        /// <summary>
        /// The selection moves to whichever indicator becomes active, so controller navigation
        /// never rests on the object that was just hidden.
        /// </summary>
        public void ToggleFullscreen()
        {
            if (Screen.fullScreen)
            {
                hakerl.SetActive(false);
                notHakerl.SetActive(true);
                Screen.fullScreen = false;
                EventSystem.current.SetSelectedGameObject(notHakerl);
            }
            else 
            {
                hakerl.SetActive(true);
                notHakerl.SetActive(false);
                Screen.fullScreen = true;
                EventSystem.current.SetSelectedGameObject(hakerl);
            }
        }

        /// <summary>
        /// Keeps the current fullscreen state and expects an index within the list built by
        /// GetResolutions.
        /// </summary>
        public void SetResolution(int resolutionIndex)
        {
            Screen.SetResolution(_resolutions[resolutionIndex].width, _resolutions[resolutionIndex].height,Screen.fullScreen);
        }

        #endregion

    }
}
