/*
 * Pause state. Entering sets the context to paused, stops scaled time and shows the overlay.
 * Leaving restores a time scale of 1 and hides the overlay, and pressing the pause key returns to
 * the in-game state.
 */
using UnityEngine;
using Utility.StateMachine;

namespace Utility.Demo.StateMachine
{
    public class DemoPauseState : HierarchicalBaseState<GameState>
    {
        public KeyCode pauseKey = KeyCode.Escape;

        public GameObject pauseOverlay;

        protected override void OnEnable()
        {
            base.OnEnable();

            StateMachine.Context = GameState.paused;

            // A time scale of 0 halts FixedUpdate and scaled time, but Update-based input polling
            // still runs.
            Time.timeScale = 0;

            pauseOverlay.SetActive(true);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Time.timeScale = 1;

            pauseOverlay.SetActive(false);
        }

        protected override void CheckSwitchStates()
        {
            if (Input.GetKeyDown(pauseKey))
            {
                DemoInGameState demoInGameState = StateMachine.gameObject.GetComponentInChildren<DemoInGameState>(true);

                if (demoInGameState)
                {
                    SwitchState(demoInGameState);
                }
            }
        }
    }
}
