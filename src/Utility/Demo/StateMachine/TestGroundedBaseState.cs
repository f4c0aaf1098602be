/*
 * Grounded state for the test player: pressing any of the four interact buttons switches to the
 * assigned jump state, but only while the ground raycast hits.
 */
using UnityEngine;
using Utility.StateMachine;

namespace Utility.Demo.StateMachine { 
    public class TestGroundedBaseState : HierarchicalBaseState<TestPlayer>
    {
        /// <summary>
        /// Assigned in the inspector as the target of the switch when a jump starts.
        /// </summary>
        public HierarchicalBaseState<TestPlayer> jumpBaseState;

        protected override void CheckSwitchStates()
        {
            if (StateMachine.Context.Player.GetButtonDown("InteractSouth") ||
                StateMachine.Context.Player.GetButtonDown("InteractNorth") ||
                StateMachine.Context.Player.GetButtonDown("InteractEast") ||
                StateMachine.Context.Player.GetButtonDown("InteractWest"))
            {
                if (StateMachine.Context.IsGrounded())
                {
                    SwitchState(jumpBaseState);
                }
            }
        }
    }
}
