/*
 * End-of-game state: entering sets the context to endOfGame and shows the win overlay, and it
 * defines no transitions of its own.
 */
using UnityEngine;
using Utility.StateMachine;

namespace Utility.Demo.StateMachine
{
    public class DemoWinState : HierarchicalBaseState<GameState>
    {
        public GameObject winOverlay;

        protected override void OnEnable()
        {
            base.OnEnable();

            StateMachine.Context = GameState.endOfGame;

            winOverlay.SetActive(true);
        }
    }
}
