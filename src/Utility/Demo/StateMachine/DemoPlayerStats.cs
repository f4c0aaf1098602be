/*
 * Demo player stats asset holding the player id, movement force scale and jump force read by the
 * test player states.
 */
using Utility.Stats;
using UnityEngine;

namespace Utility.Demo.StateMachine
{
    [CreateAssetMenu(fileName = "DemoPlayerStats", menuName = "Stats/DemoPlayerStats")]
    public class DemoPlayerStats : BaseStats
    {
        public int playerId;
        public float speed = 5f;
        public float jumpForce = 200f;
    }
}
