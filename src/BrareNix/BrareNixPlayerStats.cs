/*
 * Holds one player's game state in an asset created from the editor menu: speed, food and score,
 * input permission, pickup button mode and whether the player is seated. Setting FoodMode picks
 * the matching display prefab, which fires CurrentHeldFoodChanged. Setting IsSitting to true fires
 * ScoreChanged.
 */
using UnityEngine;
using UnityEngine.Events;
using Utility.Stats;

namespace BrareNix
{
    [CreateAssetMenu(fileName = "BrareNixPlayerStats", menuName = "Stats/BrareNixPlayerStats")]
    [System.Serializable]
    public class BrareNixPlayerStats : BaseStats
    {
        public float speed = 5f;

        public bool hasFood;
        public int currentScore;
        public bool isInputAllowed = true;

        public string displayName = "Player -1";
        public PickUpType pickUpType;

        public FoodMode FoodMode
        {
            get => _foodMode;
            set
            {
                _foodMode = value;

                // A FoodMode outside these three cases leaves the current display unchanged.
                switch (_foodMode)
                {
                    case FoodMode.LowScore:
                        CurrentHeldFoodDisplay = lowScorePrefab;
                        break;
                    case FoodMode.MediumScore:
                        CurrentHeldFoodDisplay = mediumScorePrefab;
                        break;
                    case FoodMode.HighScore:
                        CurrentHeldFoodDisplay = highScorePrefab;
                        break;
                }
            }
        }

        public GameObject CurrentHeldFoodDisplay
        {
            get => _heldFoodDisplay;
            set
            {
                _heldFoodDisplay = value;
                // Fires on every assignment, even when the same prefab is set again.
                CurrentHeldFoodChanged.Invoke();
            }
        }

        public bool IsSitting
        {
            get => isSitting;
            set
            {
                isSitting = value;

                // Standing up fires nothing. Sitting down fires ScoreChanged, which
                // PlayerFoodController turns into the eat effect.
                if (isSitting)
                {
                    ScoreChanged.Invoke();
                }
            }
        }

        public UnityEvent CurrentHeldFoodChanged = new();
        public UnityEvent ScoreChanged = new();

        [SerializeField] private GameObject lowScorePrefab;
        [SerializeField] private GameObject mediumScorePrefab;
        [SerializeField] private GameObject highScorePrefab;

        private FoodMode _foodMode;
        private GameObject _heldFoodDisplay;

        private bool isSitting;
    }
}
