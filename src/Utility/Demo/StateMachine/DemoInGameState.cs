/*
 * Running-game state. On enable it sets the machine's context to inGame, and each check switches
 * to the pause state on the pause key or to the win state on the win key.
 */
using UnityEngine;
using Utility.StateMachine;

namespace Utility.Demo.StateMachine
{
    public class DemoInGameState : HierarchicalBaseState<GameState>
    {
        public KeyCode pauseKey = KeyCode.Escape;
        public KeyCode winKey = KeyCode.G;

        protected override void OnEnable()
        {
            base.OnEnable();
            StateMachine.Context = GameState.inGame;
        }

        protected override void CheckSwitchStates()
        {
            if (Input.GetKeyDown(pauseKey))
            {
                // Passing true includes inactive children, so a state whose object is currently
                // disabled is still found. If none exists, the switch is skipped and the state
                // stays.
                DemoPauseState demoPauseState = StateMachine.gameObject.GetComponentInChildren<DemoPauseState>(true);

                if (demoPauseState)
                {
                    SwitchState(demoPauseState);
                }
            }
            else if (Input.GetKeyDown(winKey))
            {
                DemoWinState demoWinState = StateMachine.gameObject.GetComponentInChildren<DemoWinState>(true);

                if (demoWinState)
                {
                    SwitchState(demoWinState);
                }
            }
        }
    }
}
