/*
 * Defines a scoring target that moves along a fixed direction, is despawned when it touches a
 * "Despawn" trigger, and on interaction gives points to the player who hit it. The points are the
 * target score times the projectile's combo modifier. They can fly to the player first, and the
 * target can play a particle effect before it returns to its spawner.
 */
using UnityEngine;
using Utility.Interaction;
using Utility.Manager;
using Utility.Scoring;

namespace YeetDrinkDown
{
	public class NPCTargets : BasicInteractable
	{
		private const string DespawnerTag = "Despawn";

		[SerializeField] 
		private ParticleHandler despawnEffect;
		
		[SerializeField]
		private MoveTo pointsPrefab;
		
		[SerializeField]
		private GameObject model;

		[SerializeField]
		private int targetScore;

		[SerializeField]
		private Vector3 direction;

		[SerializeField]
		private float speed;


		private GenericBaseSpawner _spawner;

		private float _modifier = 1f;
		
		private void Start()
		{
			_spawner = GetComponent<SpawnedObject>().ParentSpawner;
			interactionType = InteractionType.KillOnTouch;
		}

		private void Update()
		{
			// Translate works in the target's local space by default, moving it speed units per
			// second along direction.
			var movement = direction * (Time.deltaTime * speed);
			transform.Translate(movement);
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.CompareTag(DespawnerTag))
			{
				_spawner.Despawn(gameObject);
			}
		}

		protected override void HandleInteraction(InteractorInfo interactorInfo)
		{
			base.HandleInteraction(interactorInfo);
			AkSoundEngine.PostEvent("ydd_msc_GetPoint", this.gameObject);

			// Reset to 1 before each hit, so an interactor that is not a projectile scores the
			// base value.
			_modifier = 1f;

			// the interactor is the thing that dealt interaction => check for modifiers
			if (interactorInfo.interactor.TryGetComponent<ProjectileInteractor>(out ProjectileInteractor projectileInteractor))
			{
				_modifier = projectileInteractor.GetPointModifier();
			}
			
			// Mathf.Round rounds halves to even: a modifier of 1.3 with a target score of 100
			// gives 130, and 1.25 with 10 gives 12.5, which rounds to 12.
			var score = Mathf.Round(_modifier * targetScore);
			
			// With a prefab, the points are added only once the flying object reaches the player's
			// position, and the captured score is used then.
			if (pointsPrefab)
			{
				var moveToObj = Instantiate(pointsPrefab, transform.position, Quaternion.identity);
				var playerObject = MetaGameManager.Instance.PlayerObjects[interactorInfo.playerId];
				moveToObj.MoveToTarget(playerObject.transform.position).AddListener(() =>
				{
					ScoreManager.Instance.CurrentMiniGame.AddScore(interactorInfo.playerId, score);
				});
			}
			else
			{
				ScoreManager.Instance.CurrentMiniGame.AddScore(interactorInfo.playerId, score);
			}

			// The model is hidden at once so the target looks gone, and it returns to its spawner
			// only after the particles finish.
			if (despawnEffect)
			{
				despawnEffect.OnParticlesOver.AddListener(() =>
				{
					_spawner.Despawn(gameObject);
				});
				model.SetActive(false);
				despawnEffect.StartParticles();
			}
			else
			{
				_spawner.Despawn(gameObject);
			}
		}
	}
}
