/*
 * Hierarchical state machine typed on TestPlayer, hosting the test movement states.
 */
using UnityEngine;
using Utility.StateMachine;

namespace Utility.Demo.StateMachine
{
    public class TestStateMachine : HierarchicalStateMachine<TestPlayer>
    {
    }
}
