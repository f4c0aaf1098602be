using System.Collections.Generic;
using System.Linq;
using BrareNix;
using BrareNix.MapElement;
using BrareNix.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;
using Utility;
using Utility.Interaction;
using Utility.Stats;
using YeetDrinkDown;
using YeetDrinkDown.Stats;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The chair game: four players on a 30 x 30 floor, chairs within a few steps of food.
        /// </summary>
        private static void BuildChairGame()
        {
            var prefabs = Hidden(Obj("Prefabs"));
            MetaGame();
            Camera();
            Solid(Obj("Floor", null, new Vector3(0, -0.5f, 0)), new Vector3(30, 1, 30));
            var manager = Obj("BrareNixGameManager");
            var smoke = Effect("Smoke", prefabs, "SmokeLifetime", 1);
            foreach (var (x, z) in new[] { (-9, 3), (9, 3), (-3, -9), (3, 9) })
            {
                var obstacle = Obj("Obstacle", manager.transform, new Vector3(x, 0.5f, z));
                Solid(obstacle, new Vector3(2, 1, 2));
                Add<Obstacle>(obstacle, new { smokePrefab = smoke });
            }

            var players = Enumerable.Range(0, 4).Select(i => ChairGamePlayer(i, prefabs)).ToList();
            var playerSpawner = Add<PlayerSpawner>(Obj("PlayerSpawner"), new
            {
                playerPrefabs = players,
                spawnLocations = new[] { (-6, -6), (6, -6), (-6, 6), (6, 6) }
                    .Select((p, i) => Obj("PlayerSpawn" + (i + 1), null, new Vector3(p.Item1, 1, p.Item2)).transform).ToList()
            });

            var chair = Obj("Chair", prefabs.transform);
            Add<Chair>(chair, new { interactionType = InteractionType.Pickup, sittingPoint = Obj("Seat", chair.transform, new Vector3(0, 1, 0)) });
            Add<SphereCollider>(chair, new { isTrigger = true, radius = 1f, center = new Vector3(0, 1, 0) });
            var chairSpawner = Add<ChairSpawner>(Obj("ChairSpawner"), new
            {
                chairPrefab = chair,
                chairSpawningGroups = new[]
                {
                    new[] { (-4, 0), (4, 0), (0, 4) },
                    new[] { (-4, 0), (4, 4), (-4, 5) }
                }.Select((layout, n) => new ChairConfig
                {
                    chair1 = Obj($"Layout{n + 1}Chair1", null, new Vector3(layout[0].Item1, 0, layout[0].Item2)).transform,
                    chair2 = Obj($"Layout{n + 1}Chair2", null, new Vector3(layout[1].Item1, 0, layout[1].Item2)).transform,
                    chair3 = Obj($"Layout{n + 1}Chair3", null, new Vector3(layout[2].Item1, 0, layout[2].Item2)).transform
                }).ToList()
            });

            var spawnerStats = ScriptableObject.CreateInstance<FoodSpawnerStats>();
            spawnerStats.configs = new[]
            {
                new RoundConfig { lowFood = 2, middleFood = 1, highFood = 1 },
                new RoundConfig { lowFood = 1, middleFood = 1, highFood = 1 },
                new RoundConfig { lowFood = 1, highFood = 1 }
            };
            var foodSpawner = Add<FoodSpawner>(Obj("FoodSpawner"), new
            {
                lowScoreFood = Food("Salad", FoodMode.LowScore, 10, prefabs),
                mediumScoreFood = Food("Pizza", FoodMode.MediumScore, 20, prefabs),
                highScoreFood = Food("Cake", FoodMode.HighScore, 30, prefabs),
                spawnPositions = new[] { (-2, -3), (2, -3), (-7, -2), (7, -2) }
                    .Select((p, i) => Obj("FoodSpawn" + (i + 1), null, new Vector3(p.Item1, 0, p.Item2)).transform).ToList(),
                spawnerConfig = spawnerStats
            });

            var countdown = Obj("Countdown");
            var countdownPanel = Obj("CountdownPanel", countdown.transform);
            var wiper = Obj("Wiper");
            var winner = Obj("WinnerPanel");
            winner.transform.localScale = Vector3.zero;
            Add<BrareNixGameManager>(manager, new
            {
                spawners = new List<BaseSpawner> { playerSpawner, chairSpawner, foodSpawner },
                countdownUi = Add<Countdown>(countdown, new { text = Label("CountdownText", countdownPanel.transform, ""), countdownParent = countdownPanel }),
                uiWiper = Add<UIWiper>(wiper, new { animator = Add<Animator>(wiper, new { stateLength = 1.5f }) }),
                delayBeforeRoundTransition = 1.5f,
                gameEnd = Add<GameEnd>(winner, new { winnerText = Label("WinnerText", winner.transform, ""), winnerBlock = Hidden(Obj("WinnerBlock", winner.transform)) })
            });

            for (var i = 0; i < 4; i++)
            {
                var ui = Obj($"Player{i + 1}UI", null, new Vector3(100 + 500 * i, 1000, 0), $"Player{i + 1}UI");
                Add<Image>(ui);
                Add<UIColorSetter>(ui, new { playerMat = new Material { name = $"Player{i + 1}", color = PlayerColors[i] } });
                var floating = Label($"Floating{i + 1}", ui.transform, "");
                Add<ScoreUI>(Label($"Score{i + 1}", ui.transform, "0").gameObject, new { playerId = i, floatingScore = floating, floatingTextAnimation = true });
                floating.gameObject.SetActive(false);
            }

            var held = new[] { "HeldSalad", "HeldPizza", "HeldCake" }.Select(name =>
            {
                var food = Obj(name, prefabs.transform);
                Add<MeshRenderer>(food, new { sharedMaterial = new Material { name = name } });
                Add<HeldFood>(food, new { eatParticlePrefab = Particles("EatParticles", prefabs) });
                Add<FlashUp>(food, new { flashTime = 0.5f });
                return food;
            }).ToList();
            Add<StatsManager>(Obj("StatsManager"), new
            {
                playerStats = Enumerable.Range(0, 4).Select(i =>
                {
                    var stats = ScriptableObject.CreateInstance<BrareNixPlayerStats>();
                    stats.displayName = "Player " + (i + 1);
                    stats.pickUpType = (PickUpType)i;
                    Set(stats, "lowScorePrefab", held[0]);
                    Set(stats, "mediumScorePrefab", held[1]);
                    Set(stats, "highScorePrefab", held[2]);
                    return new StatsConfig { playerId = i, stats = stats };
                }).ToList()
            });
        }

        private static GameObject ChairGamePlayer(int id, GameObject prefabs)
        {
            var player = Obj("Player" + (id + 1), prefabs.transform);
            Add<CharacterController>(player);
            var controller = Add<BrareNixPlayerController>(player, new
            {
                interactionType = InteractionType.Attack,
                playerID = id,
                dustEffect = Hidden(Obj("Dust", player.transform)),
                stunEffect = Hidden(Obj("Stun", player.transform)),
                KnockbackEvent = new AK.Wwise.Event { Name = "snd_char_Knockback" }
            });
            Add<PlayerFoodController>(player, new
            {
                pickupEffect = Effect("PickupEffect", prefabs, "MaxLifetime", 0.5f),
                heldFoodContainer = Obj("HeldFoodContainer", player.transform, new Vector3(0, 1.5f, 0))
            });

            var ui = Obj("PlayerUI", player.transform, new Vector3(0, 2.5f, 0));
            var buttonInteractor = Obj("Interactor", player.transform, new Vector3(0, 0, 0.8f));
            Add<BoxCollider>(buttonInteractor, new { isTrigger = true, size = new Vector3(0.8f, 1.5f, 1) });
            Add<PlayerInteraction>(buttonInteractor, new
            {
                playerObject = controller,
                animator = Add<Animator>(player),
                pushEvent = new AK.Wwise.Event { Name = "snd_char_Push" },
                playerUI = Add<PlayerUI>(ui, new { chargeBar = Add<Image>(Obj("Bar", ui.transform)), CooldownEvent = new AK.Wwise.Event { Name = "snd_char_Cooldown" } }),
                attackData = new AttackData { attackForce = 30 }
            });

            var touch = Obj("Touch", player.transform);
            Add<SphereCollider>(touch, new { isTrigger = true, radius = 0.6f });
            Add<PlayerInteractionNoButton>(touch, new
            {
                playerObject = controller,
                type = InteractorType.InteractionOnTriggerEnter,
                interactTypeOnTriggerEnter = InteractionType.Pickup
            });
            return player;
        }

        private static GameObject Food(string name, FoodMode mode, int score, GameObject prefabs)
        {
            var food = Obj(name, prefabs.transform);
            Add<SphereCollider>(food, new { isTrigger = true });
            var spot = Obj("Spot", food.transform, new Vector3(0, 3, 0));
            Add<FoodInteractable>(food, new
            {
                interactionType = InteractionType.Pickup,
                foodScore = score,
                foodMode = mode,
                spotLight = Add<SpotLightController>(spot, new { spotlight = Hidden(Obj("Light", spot.transform)) }),
                pickupParticlePrefab = Particles("PickupParticles", prefabs)
            });
            return food;
        }

        /// <summary>
        /// The throwing game: four throwers on the left, a crowd walking on the right under a raised
        /// wall, level pieces between them, all in the x-y plane with colliders deep enough in z
        /// for every lane.
        /// </summary>
        private static void BuildThrowingGame()
        {
            var prefabs = Hidden(Obj("Prefabs"));
            MetaGame();
            Camera();
            var ground = Obj("Ground", null, new Vector3(10, -0.5f, 0), "Ground");
            Solid(ground, new Vector3(80, 1, 20));
            Add<BasicInteractable>(ground, new { interactionType = InteractionType.KillOnTouch });

            var projectile = Projectile(prefabs);
            var throwers = Enumerable.Range(0, 4).Select(i => Thrower(i, projectile, prefabs)).ToList();
            var playerSpawner = Add<YeetDrinkDownPlayerSpawner>(Obj("PlayerSpawner"), new
            {
                spawnAsChild = false,
                playerSpawnConfigs = throwers.Select((t, i) => new PlayerSpawnConfig
                {
                    playerPrefab = t,
                    spawnTransform = Obj("ThrowerSpawn" + (i + 1), null, new Vector3(-10, 1, 3 - 2 * i)).transform
                }).ToList()
            });

            var countdown = Obj("Countdown");
            var panel = Obj("CountdownPanel", countdown.transform);
            Add<YeetDrinkDownGameManager>(Obj("YeetDrinkDownGameManager"), new
            {
                textCountdown = Add<TextCountdown>(countdown, new
                {
                    text = Label("CountdownText", panel.transform, ""),
                    countdownParent = panel,
                    countdownConfigs = new[] { "3", "2", "1", "YEET!" }.Select(t => new CountdownConfig { displayText = t }).ToList()
                }),
                timerText = Label("Timer", null, ""),
                playerSpawner
            });

            var npcSpawner = Add<RandomSpawner>(Obj("NPCSpawner"), new
            {
                spawnOnce = false,
                uniqueSpawnables = true,
                spawnAmount = 2f,
                spawnables = new List<GameObject> { Npc("Fan", 100, 1, prefabs), Npc("Grandpa", 50, -1, prefabs) },
                spawnLocations = new[] { 6, 10, 14, 18 }.Select(x => Obj("NPCSpawn" + x, null, new Vector3(x, 1, 0)).transform).ToList()
            });
            Add<YeetDrinkDownNPCSpawnManager>(Obj("NPCManager"), new { npcSpawners = npcSpawner });
            foreach (var x in new[] { 2, 24 })
            {
                Trigger(Obj("DespawnZone", null, new Vector3(x, 1, 0), "Despawn"), new Vector3(1, 2, 20));
            }

            var powerup = Obj("Powerup", prefabs.transform);
            Add<Rigidbody>(powerup, new { useGravity = false });
            Trigger(powerup, new Vector3(1, 1, 10));
            Add<PowerupBehaviour>(powerup, new { speed = 1f });
            Add<PowerupInteractable>(powerup, new { interactionType = InteractionType.KillOnTouch });
            var powerups = Add<GenericBaseSpawner>(Obj("PowerupSpawner", null, new Vector3(8, 6, 0)), new { spawnObject = powerup, spawnOnce = false, spawnAsChild = false });
            var spawnManager = Add<Spawnmanager>(Obj("SpawnManager"), new { AllSpawners = new List<GenericBaseSpawner> { powerups } });
            npcSpawner.onSpawn.AddListener(spawnManager.SpawnAll);

            Add<Bumper>(Solid(Obj("Bumper", null, new Vector3(4, 3, 0)), new Vector3(1, 1, 10)).gameObject);
            var booster = Obj("Booster", null, new Vector3(0, 4, 0));
            Trigger(booster, new Vector3(2, 2, 10));
            Add<DirectedBooster>(booster, new { boostStrength = 5f, visualiser = Obj("BoosterVisual", booster.transform) });
            var platform = Obj("Platform");
            var platformBody = Obj("PlatformBody", platform.transform, new Vector3(2, 6, 0));
            Add<Rigidbody>(platformBody, new { isKinematic = true });
            Solid(platformBody, new Vector3(2, 0.3f, 10));
            Add<LinearPingPongFollow>(platform, new
            {
                transformA = Obj("PlatformA", platform.transform, new Vector3(-2, 6, 0)).transform,
                transformB = Obj("PlatformB", platform.transform, new Vector3(6, 6, 0)).transform,
                payload = platformBody
            });
            var wall = Obj("Wall", null, new Vector3(11.5f, 7.5f, 0));
            Solid(wall, new Vector3(1, 10, 20));
            Add<MeshRenderer>(wall, new { sharedMaterial = new Material { name = "Wall" } });
            var curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
            Add<FlashOnCollide>(wall, new { flasher = Add<FlashUp>(wall, new { flashSpeedCurve = curve }) });

            Add<StatsManager>(Obj("StatsManager"), new
            {
                playerStats = Enumerable.Range(0, 4).Select(i =>
                {
                    var stats = ScriptableObject.CreateInstance<YeetDrinkDownPlayerStats>();
                    stats.displayName = "Player " + (i + 1);
                    stats.shootCooldown = 2;
                    stats.aimRangeLeft = -10;
                    stats.aimRangeRight = 80;
                    return new StatsConfig { playerId = i, stats = stats };
                }).ToList()
            });
        }

        private static GameObject Thrower(int id, GameObject projectile, GameObject prefabs)
        {
            var thrower = Obj("Thrower" + (id + 1), prefabs.transform);
            var arrow = Obj("Arrow", thrower.transform, new Vector3(0.5f, 0.5f, 0));
            Add<YeetDrinkDownProjectileSpawner>(arrow, new { spawnObject = projectile, spawnOnce = false, spawnAsChild = false, playerId = id });
            var ui = Obj("PlayerUI", arrow.transform, new Vector3(0, 1, 0));
            Add<PlayerUI>(ui, new { chargeBar = Add<Image>(Obj("Bar", ui.transform)), CooldownEvent = new AK.Wwise.Event { Name = "ydd_ui_Cooldown" } });
            Add<YeetDrinkDownPlayerController>(thrower, new { playerId = id, arrow, YeetEvent = new AK.Wwise.Event { Name = "ydd_char_YEET" } });
            return thrower;
        }

        private static GameObject Projectile(GameObject prefabs)
        {
            var drink = Obj("Drink", prefabs.transform, default, "YeetDrinkDownProjectile");
            Add<Rigidbody>(drink);
            Solid(drink, new Vector3(0.3f, 0.3f, 0.3f));
            var trail = Effect("Trail", prefabs, "SmokeLifetime", 0);
            trail.vectorNames.Add("Position");
            trail.vectorValues.Add(Vector3.zero);
            trail.gameObject.AddComponent(typeof(YeetDrinkDownProjectile).Assembly.GetType("YeetDrinkDown.VFXPositionBinderExternal"));
            Add<YeetDrinkDownProjectile>(drink, new
            {
                spawnForce = 15f,
                trailEffectPrefab = trail.gameObject,
                poofPrefab = Effect("Poof", prefabs, "SmokeLifetime", 0.5f),
                comboVfxConfig = new List<ComboVfxConfig>
                {
                    new() { requiredModifier = 1.5f, vfxInstance = Hidden(Obj("ComboSmall", drink.transform)) },
                    new() { requiredModifier = 3, vfxInstance = Hidden(Obj("ComboBig", drink.transform)) }
                }
            });
            var hit = Obj("Hit", drink.transform);
            Trigger(hit, new Vector3(0.5f, 0.5f, 0.5f));
            Add<ProjectileInteractor>(hit, new { yeetDrinkDownProjectile = drink.GetComponent<YeetDrinkDownProjectile>(), HitEvent = new AK.Wwise.Event { Name = "ydd_Hit" } });
            return drink;
        }

        private static GameObject Npc(string name, int score, int direction, GameObject prefabs)
        {
            var npc = Obj(name, prefabs.transform, default, "NPC");
            Add<Rigidbody>(npc, new { isKinematic = true });
            Trigger(npc, new Vector3(1, 2, 10));
            var poof = Hidden(Obj("DespawnEffect", npc.transform));
            Effect("Smoke", poof, "SmokeLifetime", 0.3f);
            var points = Obj("Points", prefabs.transform);
            Add<NPCTargets>(npc, new
            {
                despawnEffect = Add<ParticleHandler>(poof),
                pointsPrefab = Add<MoveTo>(points, new { animateOnStart = false, duration = 1f }),
                model = Obj("Model", npc.transform),
                targetScore = score,
                direction = new Vector3(direction, 0, 0),
                speed = 1f
            });
            return npc;
        }

        private static void Camera() =>
            Add<Camera>(Obj("MainCamera", null, new Vector3(0, 15, -15), "MainCamera")).transform.rotation = Quaternion.Euler(45, 0, 0);

        private static BoxCollider Solid(GameObject go, Vector3 size) => Add<BoxCollider>(go, new { size });

        private static BoxCollider Trigger(GameObject go, Vector3 size) => Add<BoxCollider>(go, new { size, isTrigger = true });

        private static VisualEffect Effect(string name, GameObject holder, string property, float value) =>
            Add<VisualEffect>(Obj(name, holder.transform), new { floatNames = new List<string> { property }, floatValues = new List<float> { value } });

        private static ParticleSystem Particles(string name, GameObject holder)
        {
            var particles = Add<ParticleSystem>(Obj(name, holder.transform));
            var main = particles.main;
            main.duration = 0.5f;
            return particles;
        }
    }
}
