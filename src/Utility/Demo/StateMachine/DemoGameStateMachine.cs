/*
 * Concrete hierarchical state machine typed on GameState, hosting the demo game states.
 */
using UnityEngine;
using Utility.StateMachine;

namespace Utility.Demo.StateMachine
{
    public class DemoGameStateMachine : HierarchicalStateMachine<GameState>
    {
    }
}
