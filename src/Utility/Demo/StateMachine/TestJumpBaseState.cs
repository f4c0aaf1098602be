/*
 * Jump state: entering applies one upward force of the stats' jumpForce, and the state returns to
 * the assigned grounded state once the ground check succeeds.
 */
using UnityEngine;
using Utility.StateMachine;

namespace Utility.Demo.StateMachine {
    public class TestJumpBaseState : HierarchicalBaseState<TestPlayer>
    {
        public HierarchicalBaseState<TestPlayer> groundedBaseState;

        protected override void OnEnable()
        {
            base.OnEnable();

            StateMachine.Context.Rigidbody.AddForce(Vector3.up * StateMachine.Context.Stats.jumpForce);
        }

        protected override void CheckSwitchStates()
        {
            if (StateMachine.Context.IsGrounded())
            {
                SwitchState(groundedBaseState);
            }
        }
    }
}
