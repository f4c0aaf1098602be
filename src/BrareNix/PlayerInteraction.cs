/*
 * Button-driven interactor for one player. It decides which pickups and attacks are allowed, seats
 * the player on a chair, aims attacks and runs the attack cooldown. IsValidInteraction records
 * whether the target is a chair, and HandleCustomInteraction relies on that flag being set first
 * to teleport the player to the seat and lock input. An attack writes the direction toward the
 * target into the shared AttackData, and every attack made off cooldown starts a 2.5 second
 * cooldown shown on the player UI.
 */
using System;
using UnityEngine;
using Utility.Interaction;
using Utility.Stats;

namespace BrareNix
{
    public class PlayerInteraction : BasicInteractor
    {
        private static readonly int AttackTriggerHash = Animator.StringToHash("Attack");

        private const float CoolDownTime = 2.5f;

        [SerializeField] private Animator animator;
        [SerializeField] private AK.Wwise.Event pushEvent;
        [SerializeField] private PlayerUI playerUI;
        [SerializeField] private AttackData attackData;

        public BrareNixPlayerController playerObject;

        private BrareNixPlayerStats _playerStats;
        private bool _canAttack = true;
        private bool _isValidChairInteract;

        private void Awake()
        {
            // The same AttackData object is reused; its direction is overwritten before each hit.
            data = attackData;
            playerId = playerObject.playerID;
        }

        protected override void Start()
        {
            base.Start();
            _playerStats = StatsManager.Instance.GetPlayerStats<BrareNixPlayerStats>(playerId);
        }

        protected override void HandleCustomInteraction(BasicInteractable interactable)
        {
            base.HandleCustomInteraction(interactable);

            if (_isValidChairInteract)
            {
                // Locks movement and buttons while seated; PlayerSpawner's stat reset allows input
                // again next round.
                _playerStats.isInputAllowed = false;

                var chair = (Chair)interactable;
                playerObject.TeleportTo(chair.sittingPoint.transform);
                playerObject.ResetKnockbackOnSitDown();

                _isValidChairInteract = false;
            }

            if (info.type == InteractionType.Attack)
            {
                pushEvent.Post(gameObject);
                // The direction runs from this interactor to the target and is normalized, so only
                // the attack force sets how hard the push is.
                var direction = interactable.transform.position - transform.position;
                direction.Normalize();
                ((AttackData)data).attackDir = direction;
            }
        }

        protected override void BeforeHandleInteraction()
        {
            base.BeforeHandleInteraction();

            if (info.type == InteractionType.Attack && _canAttack)
            {
                animator?.SetTrigger(AttackTriggerHash);
            }
        }

        protected override void AfterHandleInteraction(bool success)
        {
            // The cooldown starts whether or not the attack succeeded.
            if (info.type == InteractionType.Attack && _canAttack)
            {
                _canAttack = false;
                // _canAttack becomes true again only through the cooldown event's listener.
                playerUI.StartCooldown(CoolDownTime).AddListener(() => _canAttack = true);
            }

        }

        protected override bool IsValidInteraction(BasicInteractable interactable)
        {
            // The pickup mode decides what the button may take: AllButton takes chairs and food,
            // ChairButton only chairs, FoodButton only food, NoButton neither.
            if (info.type == InteractionType.Pickup && !interactable.IsPickedUp() && _playerStats.isInputAllowed)
            {
                var isChairButtonAllowed = _playerStats.pickUpType == PickUpType.AllButton || _playerStats.pickUpType == PickUpType.ChairButton;
                var isFoodButtonAllowed = _playerStats.pickUpType == PickUpType.AllButton || _playerStats.pickUpType == PickUpType.FoodButton;

                // The type checks are exact, so subclasses of Chair or FoodInteractable do not
                // count.
                _isValidChairInteract = interactable.GetType() == typeof(Chair) && isChairButtonAllowed;
                var isValidFoodInteract = interactable.GetType() == typeof(FoodInteractable) && isFoodButtonAllowed;

                return _isValidChairInteract || isValidFoodInteract;
            }

            // Attacks depend only on the cooldown; input permission is not checked for them.
            return info.type == InteractionType.Attack && _canAttack;
        }
    }
}
