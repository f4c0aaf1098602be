/*
 * Interactor for pickups that need no button. It accepts whichever targets the player's pickup
 * mode leaves off the button, and seats the player when the target is a chair.
 */
using Utility.Interaction;
using Utility.Stats;

namespace BrareNix
{
    public class PlayerInteractionNoButton : BasicInteractor
    {
        public BrareNixPlayerController playerObject;

        private BrareNixPlayerStats _playerStats;
        private bool _isValidChairInteract;

        private void Awake()
        {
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
                _playerStats.isInputAllowed = false;

                var chair = (Chair)interactable;
                playerObject.TeleportTo(chair.sittingPoint.transform);
                playerObject.ResetKnockbackOnSitDown();
            }
        }

        protected override bool IsValidInteraction(BasicInteractable interactable)
        {
            // The stats are null until Start runs, so nothing counts as valid before then.
            if (_playerStats && _playerStats.isInputAllowed)
            {
                // This is the reverse of the button mapping: NoButton takes chairs and food here,
                // FoodButton takes chairs, ChairButton takes food, and AllButton takes nothing.
                var isChairButtonAllowed = _playerStats.pickUpType == PickUpType.NoButton || _playerStats.pickUpType == PickUpType.FoodButton;
                var isFoodButtonAllowed = _playerStats.pickUpType == PickUpType.NoButton || _playerStats.pickUpType == PickUpType.ChairButton;

                _isValidChairInteract = interactable.GetType() == typeof(Chair) && isChairButtonAllowed;
                var isValidFoodInteract = interactable.GetType() == typeof(FoodInteractable) && isFoodButtonAllowed;

                return _isValidChairInteract || isValidFoodInteract;
            }

            return false;
        }
    }
}
