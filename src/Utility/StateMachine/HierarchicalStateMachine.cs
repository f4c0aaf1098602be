/*
 * Root of the state hierarchy: holds the shared context of type T and tracks the current top-level
 * state, which root states update when they switch.
 */
using UnityEngine;

namespace Utility.StateMachine
{
    public class HierarchicalStateMachine<T> : MonoBehaviour
    {
        [SerializeField] protected T context;
        protected HierarchicalBaseState<T> currentState;

        public HierarchicalBaseState<T> CurrentState
        {
            get => currentState;
            set => currentState = value;
        }

        public T Context
        {
            get => context;
            set => context = value;
        }

        protected virtual void Awake()
        {
            // Picks the first child that is active and carries a state as the starting state, and
            // logs a warning if there is none.
            foreach (Transform childTransform in transform)
            {
                if (childTransform.gameObject.activeInHierarchy &&
                    childTransform.TryGetComponent(out HierarchicalBaseState<T> baseState))
                {
                    currentState = baseState;
                    break;
                }
            }

            if (currentState == null)
            {
                Debug.LogWarning("No State has been found for the StateMachine!", this);
            }
        }
    }
}
