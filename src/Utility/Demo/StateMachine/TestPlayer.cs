/*
 * Context for the test state machine. Start caches the rigidbody, collider radius, stats and
 * Rewired player that the states read.
 */
using Utility.Stats;
using UnityEngine;

namespace Utility.Demo.StateMachine
{
    public class TestPlayer : MonoBehaviour
    {
        public int playerId;

        public Rewired.Player Player { get; set; }

        public Rigidbody Rigidbody { get; set; }

        private float _playerSize;

        private float _groundCheckDistance = 0.1f;

        public DemoPlayerStats Stats { get; set; }

        protected void Start()
        {
            Rigidbody = GetComponent<Rigidbody>();
            _playerSize = GetComponent<SphereCollider>().radius;

            Stats = StatsManager.Instance.GetPlayerStats<DemoPlayerStats>(playerId);
            // The Rewired player comes from the stats asset's playerId, not from this component's
            // field.
            Player = Rewired.ReInput.players.GetPlayer(Stats.playerId);
        }

        /// <summary>
        /// Ray length is the radius plus 0.1: with a radius of 0.5, a hit within 0.6 below the
        /// centre counts as grounded.
        /// </summary>
        public bool IsGrounded() => Physics.Raycast(transform.position, -Vector3.up,
            _playerSize + _groundCheckDistance);
    }
}
