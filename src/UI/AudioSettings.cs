/*
 * Routes three volume sliders to the Wwise sound engine. Each handler plays the same click event
 * on this object and then sets a game parameter named by one of the serialized strings to the raw
 * slider value.
 */
using UnityEngine;

namespace UI
{
    public class AudioSettings : MonoBehaviour
    {
        /// <summary>
        /// Each string is the Wwise RTPC name its handler writes to, so it must match the parameter
        /// name in the sound project.
        /// </summary>
        [SerializeField]
        private string masterVolume;
        [SerializeField]
        private string musicVolume;
        [SerializeField]
        private string sfxVolume;

        #region Volume Controll

        public void OnMasterChange(float sliderValue)
        { 
            AkSoundEngine.PostEvent("UI_down", this.gameObject);
            AkSoundEngine.SetRTPCValue(masterVolume,sliderValue);
        }

        public void OnMusicChange(float sliderValue)
        {
            AkSoundEngine.PostEvent("UI_down", this.gameObject);
            AkSoundEngine.SetRTPCValue(musicVolume,sliderValue);
        }

        public void OnSfxChange(float sliderValue)
        {
            AkSoundEngine.PostEvent("UI_down", this.gameObject);
            AkSoundEngine.SetRTPCValue(sfxVolume,sliderValue);
        }

        #endregion


    }
}
