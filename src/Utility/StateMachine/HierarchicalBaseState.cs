/*
 * State node for a GameObject-hierarchy state machine: each state is a GameObject, only active
 * ones update, and a state's active child is its current substate. In Awake a state finds its
 * machine, which is its parent for a root state and otherwise the nearest ancestor holding one. It
 * also finds its first active child state and, if not root, its parent state as superstate.
 * Enabling or disabling a state does the same to its current substate, and SwitchState swaps
 * active GameObjects and reports the change to the machine or the superstate.
 */
using UnityEngine;

namespace Utility.StateMachine
{
    public class HierarchicalBaseState<T> : MonoBehaviour
    {
        private HierarchicalStateMachine<T> _stateMachine;
        private HierarchicalBaseState<T> _currentSubState;
        private HierarchicalBaseState<T> _superState;

        private bool _isRootState;
        private bool _hasChildStates;

        protected HierarchicalStateMachine<T> StateMachine => _stateMachine;

        protected bool IsRootState
        {
            set => _isRootState = value;
        }

        private void Awake()
        {
            // transform.parent must exist here; a root state sits directly under the machine.
            if (transform.parent.gameObject.TryGetComponent(out HierarchicalStateMachine<T> stateMachine))
            {
                _stateMachine = stateMachine;
                _isRootState = true;
            }

            if (transform.childCount > 0)
            {
                _hasChildStates = true;
            }

            if (_stateMachine == null)
            {
                var currentParent = transform.parent;
                while (currentParent != null)
                {
                    if (currentParent.gameObject.TryGetComponent(out HierarchicalStateMachine<T> machine))
                    {
                        _stateMachine = machine;
                        break;
                    }

                    currentParent = currentParent.parent;
                }

                if (currentParent == null && _stateMachine == null)
                {
                    Debug.LogWarning("State was unable to find its StateMachine!", this);
                }
            }

            if (_hasChildStates && _currentSubState == null)
            {
                foreach (Transform childTransform in transform)
                {
                    // Only children active at Awake are considered, and the first in sibling order
                    // wins.
                    if (childTransform.gameObject.activeInHierarchy &&
                        childTransform.TryGetComponent(out HierarchicalBaseState<T> baseState))
                    {
                        _currentSubState = baseState;
                        break;
                    }
                }

                // Children that hold no active state, such as visuals, make no substate.
                _hasChildStates = _currentSubState != null;
            }


            // Only the direct parent is checked, so a non-root state needs a parent state to
            // report switches to.
            if (_superState == null && !_isRootState &&
                transform.parent.TryGetComponent(out HierarchicalBaseState<T> hierarchicalBaseState))
            {
                _superState = hierarchicalBaseState;
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
            if (_hasChildStates)
            {
                // Activating the substate runs its own OnEnable, turning on the whole current
                // branch.
                _currentSubState.gameObject.SetActive(true);
            }
        }

        protected virtual void OnDisable()
        {
            if (_hasChildStates)
            {
                _currentSubState.gameObject.SetActive(false);
            }
        }

        protected virtual void Update()
        {
            // Runs only while this state's GameObject is active.
            CheckSwitchStates();
        }

        protected virtual void FixedUpdate()
        {
            //Intentionally left empty
        }

        protected void SwitchState(HierarchicalBaseState<T> newBaseState)
        {
            // The outgoing state is deactivated first, which also deactivates its substates
            // through OnDisable.
            gameObject.SetActive(false);
            newBaseState.gameObject.SetActive(true);
            if (_isRootState)
            {
                _stateMachine.CurrentState = newBaseState;
            }
            else if (_superState != null)
            {
                _superState.SetSubState(newBaseState);
            }
        }

        protected virtual void CheckSwitchStates()
        {
            //Intentionally left empty
        }

        protected void SetSubState(HierarchicalBaseState<T> newSubBaseState)
        {
            // When called from a child's SwitchState, the old substate is that caller, which is
            // already inactive.
            _currentSubState.gameObject.SetActive(false);
            _currentSubState = newSubBaseState;
            newSubBaseState.gameObject.SetActive(true);
        }
    }
}
