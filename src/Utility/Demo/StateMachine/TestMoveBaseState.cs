/*
 * Each physics step pushes the test player's rigidbody from the two movement axes times the stats'
 * speed.
 */
using UnityEngine;
using Utility.StateMachine;

namespace Utility.Demo.StateMachine { 
    public class TestMoveBaseState : HierarchicalBaseState<TestPlayer>
    {
        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            float moveX = StateMachine.Context.Player.GetAxis("MoveHorizontal");
            float moveY = StateMachine.Context.Player.GetAxis("MoveVertical");

            // Both axes at 1 with speed 5 give a force of (5, 0, 5).
            Vector3 playerMovement = new Vector3(moveX, 0, moveY);
            StateMachine.Context.Rigidbody.AddForce(playerMovement * StateMachine.Context.Stats.speed);
        }
    }
}
