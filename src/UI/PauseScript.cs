/*
 * Shows a pause panel and freezes game time by setting timeScale to 0, and Unpause restores it to
 * 1. Update runs only while this object is active, so the navigation sounds play only while the
 * panel is shown.
 */
using Rewired;
using UnityEngine;

namespace UI
{
    public class PauseScript : MonoBehaviour
    {
        public void Pause()
        {
            gameObject.SetActive(true);
            Time.timeScale = 0f;
            
        }

        public void Unpause()
        {
            
            gameObject.SetActive(false);
            Time.timeScale = 1f;
        }

        public void Update()
        {
            // Reads only player 0, and the sound is posted on every frame the axis is held, not
            // just when it is first pressed.
            if (ReInput.players.GetPlayer(0).GetAxis("VerticalMovement")<0f)
            {
                AkSoundEngine.PostEvent("UI_down", gameObject);
            }

            if (ReInput.players.GetPlayer(0).GetAxis("VerticalMovement")>0f)
            {
                AkSoundEngine.PostEvent("UI_up", gameObject);
            }

            if (ReInput.players.GetPlayer(0).GetButtonDown("PositiveAction"))
            {
                AkSoundEngine.PostEvent("UI_yeah", gameObject);
            }
            
        }
    }
}
