/*
 * Moves one player's CharacterController from Rewired axes, applies knockback from attacks, and
 * passes pickup and attack presses to the child PlayerInteraction. Each frame, a knockback impact
 * above a small threshold replaces input movement. The impact then decays toward zero, and gravity
 * is applied every frame. That player's stats asset decides whether input is allowed and whether
 * the pickup button is read.
 */
using UnityEngine;
using Rewired;
using UnityEngine.UI;
using Utility.Interaction;
using Utility.Manager;
using Utility.Manager.Stats;
using Utility.Scoring;
using Utility.Stats;
using YeetDrinkDown;

namespace BrareNix
{
    public class BrareNixPlayerController : BasicInteractable
    {
        [SerializeField] public int playerID;
        [SerializeField] private GameObject dustEffect;
        [SerializeField] private GameObject stunEffect;
        [SerializeField] private AK.Wwise.Event KnockbackEvent;
        
        /// <summary>
        /// Attack force is divided by this value; e.g. force 6 along a unit direction adds an
        /// impact of length 2.
        /// </summary>
        private const float Mass = 3.0F;
        
        /// <summary>
        /// Once the impact length falls to this value or below, input movement takes over again.
        /// </summary>
        private const float ImpactMagnitudeMin = 0.2f;
        /// <summary>
        /// Lerp factor per second; at 60 fps each frame removes about 8% of the remaining impact.
        /// </summary>
        private const float ImpactTimeMultiplier = 5;
        /// <summary>
        /// The dust effect is hidden once the impact drops under this value, while the push is
        /// still moving the player.
        /// </summary>
        private const float MinDustImpact = 0.5f;

        private static readonly Vector3 Gravity = new (0.0f, -9.81f, 0.0f);
        private CharacterController _characterController;
        private BrareNixPlayerStats _playerStats;

        private Player _player;
        private float _speed;

        private Vector3 _impact = Vector3.zero;
        private Vector3 _playerVelocity;

        private PlayerInteraction _interactionController;

        private void Awake() {
            // Registers the id with the current minigame's scoring and fetches the stats before
            // Start reads the speed from them.
            ScoreManager.Instance.CurrentMiniGame.AddIds(playerID);
            _playerStats = StatsManager.Instance.GetPlayerStats<BrareNixPlayerStats>(playerID);
        }

        private void Start()
        {
            _characterController = GetComponent<CharacterController>();
            _interactionController = GetComponentInChildren<PlayerInteraction>();

            _player = ReInput.players.GetPlayer(playerID);
            // Speed is read once, so later changes to the stats' speed have no effect.
            _speed = _playerStats.speed;
        }

        private void Update()
        {
            // While the knockback is active, input movement is skipped. The stun effect turns off
            // only on a later frame when input is allowed.
            if (_impact.magnitude > ImpactMagnitudeMin)
            {
                _characterController.Move(_impact * Time.deltaTime);

                if (_impact.magnitude < MinDustImpact)
                {
                    dustEffect.SetActive(false);
                }
            }
            else if (_playerStats.isInputAllowed)
            {
                stunEffect.SetActive(false);

                var movement = new Vector3(_player.GetAxis("MoveHorizontal"), 0,
                    _player.GetAxis("MoveVertical"));
                _characterController.Move(movement * (Time.deltaTime * _speed));
                // The player faces the raw input direction; with no input the facing stays as it
                // was.
                if (movement != Vector3.zero) gameObject.transform.forward = movement;
            }

            _impact = Vector3.Lerp(_impact, Vector3.zero, ImpactTimeMultiplier * Time.deltaTime);

            if (_playerStats.isInputAllowed)
            {
                // In NoButton pickup mode the pickup button is ignored here.
                if (_playerStats.pickUpType != PickUpType.NoButton && _player.GetButtonDown("PositiveAction"))
                {
                    _interactionController.HandleInteraction(InteractionType.Pickup);
                } 
                
                if (_player.GetButtonDown("NegativeAction"))
                {
                    _interactionController.HandleInteraction(InteractionType.Attack);
                }
            }
            
            // Apply Gravity
            _characterController.Move(Gravity * Time.deltaTime);
        }

        protected override void HandleInteraction(InteractorInfo interactorInfo)
        {
            // Seated players ignore attacks. The impact is added to any remaining one, so quick
            // repeated hits stack.
            if (interactorInfo.type == InteractionType.Attack && !_playerStats.IsSitting)
            {
                var attackData = (AttackData)interactorInfo.data;
                KnockbackEvent.Post(gameObject);
                stunEffect.SetActive(true);
                dustEffect.SetActive(true);
                _impact += attackData.attackDir * attackData.attackForce / Mass;
            }
        }

        public void TeleportTo(Transform location)
        {
            // The controller is switched off around the move so that it does not undo the direct
            // transform change.
            _characterController.enabled = false;
            transform.SetPositionAndRotation(location.position, location.rotation);
            _characterController.enabled = true;
        }

        public void ResetKnockbackOnSitDown()
        {
            stunEffect.SetActive(false);
            dustEffect.SetActive(false);
            _impact = Vector3.zero;
        }
    }
}
