using UnityEngine;

namespace Utility.Interaction
{
    public class BasicInteractable : MonoBehaviour
    {
        public InteractionType interactionType;

        private bool isPickedUp = false;

        protected void OnEnable()
        {
            // Re-enabling makes a pickup available again.
            isPickedUp = false;
        }

        // Signal to possible Interactors (for example attacks) that this was hit and returns false if not possible
        // Return true to signal possible interactee (for example score, special effects)
        public bool ReceiveInteraction(InteractorInfo interactorInfo)
        {
            // Only an interaction of this object's own type gets through.
            if (interactorInfo.type != interactionType)
            {
                return false;
            }

            // Pickups work once until they are reset; other types can fire repeatedly.
            if (interactorInfo.type == InteractionType.Pickup)
            {
                if (isPickedUp)
                {
                    return false;
                }

                // Set before HandleInteraction runs, so a repeat call made from inside the handler
                // is refused.
                isPickedUp = true;
            }

            HandleInteraction(interactorInfo);
            return true;
        }

        public bool IsPickedUp()
        {
            return interactionType == InteractionType.Pickup && isPickedUp;
        }

        // Override to implement custom Interaction
        protected virtual void HandleInteraction(InteractorInfo interactorInfo)
        {
            Debug.Log($"{interactorInfo.playerId} Sent Interaction");
        }

        // In case pick up did not work
        public void ResetPickedUp()
        {
            isPickedUp = false;
        }
    }
}
