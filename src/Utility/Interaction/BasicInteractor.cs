/*
 * Tracks which BasicInteractable objects are inside this object's trigger and sends them an
 * InteractorInfo when HandleInteraction is called. The InteractorType picks the mode.
 * InteractionOnTriggerEnter fires at once on contact with the configured interaction type, and
 * MultiInteraction gathers every Attack-type target in a list and hits all of them. Otherwise the
 * latest entered interactable is the target. Each call runs BeforeHandleInteraction, then for each
 * target IsValidInteraction, HandleCustomInteraction and ReceiveInteraction, with
 * HandleReceiveInteraction on acceptance. It ends with AfterHandleInteraction and the combined
 * result, so subclasses hook in through these virtual methods.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility.Stats;

namespace Utility.Interaction
{
    /// <summary>
    /// Empty serializable base for extra data sent with an interaction; AttackData derives from it.
    /// </summary>
    [System.Serializable]
    public class InteractionData
    {
    }

    public class BasicInteractor : MonoBehaviour
    {
        [SerializeField]
        protected InteractorType type;

        [SerializeField]
        protected InteractionType interactTypeOnTriggerEnter;

        public int playerId;

        public InteractionData data;

        /// <summary>
        /// Built in Start, so HandleInteraction needs Start to have run first; its type is
        /// overwritten on each call.
        /// </summary>
        protected InteractorInfo info;

        protected BasicInteractable _currentInteractable;

        /// <summary>
        /// Filled only in MultiInteraction mode with Attack-type interactables, and entries leave
        /// on trigger exit.
        /// </summary>
        protected List<BasicInteractable> _allAttackTargets = new List<BasicInteractable>();

        protected virtual void Start()
        {
            info = new InteractorInfo()
            {
                interactor = gameObject,
                playerId = playerId,
                data = data
            };
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent<BasicInteractable>(out var interactable))
            {
                _currentInteractable = interactable;

                // In this mode the interactable is targeted only for this one call and cleared
                // afterwards, so nothing stays selected.
                if (type == InteractorType.InteractionOnTriggerEnter)
                {
                    _currentInteractable = interactable;
                    HandleInteraction(interactTypeOnTriggerEnter);
                    _currentInteractable = null;
                    return;
                }
                else if (interactable.interactionType == InteractionType.Attack &&
                    type == InteractorType.MultiInteraction && !_allAttackTargets.Contains(interactable))
                {
                    _allAttackTargets.Add(interactable);
                    return;
                }

                _currentInteractable = interactable;
            }
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            if (other.TryGetComponent<BasicInteractable>(out var interactable))
            {
                if (type == InteractorType.MultiInteraction && _allAttackTargets.Contains(interactable))
                {
                    _allAttackTargets.Remove(interactable);
                }

                if (_currentInteractable && _currentInteractable.gameObject == interactable.gameObject)
                {
                    _currentInteractable = null;
                }
            }
        }

        public void HandleInteraction(InteractionType interactionType)
        {
            info.type = interactionType;
            BeforeHandleInteraction();

            bool success = false;

            // An empty list falls back to the single current interactable, so MultiInteraction
            // still reaches non-attack targets.
            if (type == InteractorType.MultiInteraction && _allAttackTargets.Count > 0)
            {
                foreach(var attackTarget in _allAttackTargets)
                {
                    // The non-short-circuit |= makes every target get the interaction even after
                    // one succeeds.
                    success |= CheckAndApplyInteraction(attackTarget);
                }
            }
            else
            {
                if (_currentInteractable)
                {
                    success = CheckAndApplyInteraction(_currentInteractable);
                }
            }

            AfterHandleInteraction(success);
        }

        // Overwrite to implement some specific logic (for example ScoreCounter adding score)
        protected virtual void AfterHandleInteraction(bool success)
        {

        }

        // Overwrite to implement some specific logic (for example XP calculation, VFX...)
        protected virtual void BeforeHandleInteraction()
        {

        }

        // Overwrite to implement some specific condition (for example level comparison)
        protected virtual bool IsValidInteraction(BasicInteractable interactable)
        {
            return true;
        }

        // Overwrite to implement some specific logic before the interaction is sent
        protected virtual void HandleCustomInteraction(BasicInteractable interactable)
        {

        }

        // Overwrite to implement some specific logic when interaction goes through
        protected virtual void HandleReceiveInteraction(BasicInteractable interactable)
        {
            
        }

        private bool CheckAndApplyInteraction(BasicInteractable interactable)
        {
            if (IsValidInteraction(interactable))
            {
                HandleCustomInteraction(interactable);
                // Copying data here sends the field's current value, including any change made
                // after Start or inside HandleCustomInteraction.
                info.data = data;

                if (interactable.ReceiveInteraction(info))
                {
                    HandleReceiveInteraction(interactable);
                }

                // Success means the target passed IsValidInteraction. It is reported as true even
                // when ReceiveInteraction refuses, for example on a mismatched type.
                return true;
            }

            return false;
        }
    }
}
