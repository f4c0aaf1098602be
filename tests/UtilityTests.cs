/*
 * Exercises gameplay utility components in a simulated engine. Each test builds a small scene
 * inside Engine.Build, advances time with Engine.Step, Engine.Run or RunUntil, and feeds input
 * through Key, Pad and Press. It then asserts on transforms, component state, event counts and
 * logged lines. Objects created inside Build are captured into locals declared beforehand so the
 * assertions after it can reach them. Several tests read engine-wide state such as Time.timeScale,
 * Camera.main and Debug.Logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareNix;
using BrareNix.Utility;
using Example;
using UnityEngine;
using Utility.Demo.StateMachine;
using Utility.Health;
using Utility.Manager;
using Utility.Stats;
using Xunit;
using static Example.Scenes;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class UtilityTests : GameTest
    {
        /// <summary>
        /// Parents the template under holder. The tests deactivate holder, so templates built this
        /// way stay inactive in the hierarchy and only their spawned copies take part in the scene.
        /// </summary>
        private static GameObject Prefab(string name, GameObject holder) => Obj(name, holder.transform);

        [Fact]
        public void DemoGameStatesSwitchByKeyWithTimeAndOverlays()
        {
            DemoGameStateMachine machine = null;
            GameObject pauseOverlay = null, winOverlay = null;
            Engine.Build(() =>
            {
                pauseOverlay = Obj("PauseOverlay");
                winOverlay = Obj("WinOverlay");
                // Both overlays start hidden, so the later asserts prove that the pause and win
                // states switch them on.
                pauseOverlay.SetActive(false);
                winOverlay.SetActive(false);
                var game = Obj("Game");
                Obj("Visual", Add<DemoInGameState>(Obj("InGame", game.transform)).transform);
                // Only the InGame child starts active. Paused and Won are disabled, which matches
                // the inGame context expected after the first step.
                Add<DemoPauseState>(Obj("Paused", game.transform), new { pauseOverlay }).gameObject.SetActive(false);
                Add<DemoWinState>(Obj("Won", game.transform), new { winOverlay }).gameObject.SetActive(false);
                machine = Add<DemoGameStateMachine>(game);
            });
            // One frame lets the machine start up before Context is read.
            Engine.Step();
            Assert.Equal(GameState.inGame, machine.Context);
            // Escape from inGame must pause at once: the context changes, timeScale drops to 0,
            // the pause overlay shows and CurrentState becomes the pause component.
            Key(KeyCode.Escape);
            Assert.Equal(GameState.paused, machine.Context);
            Assert.Equal(0, Time.timeScale);
            Assert.True(pauseOverlay.activeSelf);
            Assert.IsType<DemoPauseState>(machine.CurrentState);
            // A frame is stepped before the next key, so the second Escape is handled in a fresh
            // frame from the paused state, which restores timeScale 1 and hides the overlay.
            Engine.Step();
            Key(KeyCode.Escape);
            Assert.Equal(GameState.inGame, machine.Context);
            Assert.Equal(1, Time.timeScale);
            Assert.False(pauseOverlay.activeSelf);
            Engine.Step();
            // G from inGame ends the game and shows the win overlay.
            Key(KeyCode.G);
            Assert.Equal(GameState.endOfGame, machine.Context);
            Assert.True(winOverlay.activeSelf);
        }

        [Fact]
        public void TestPlayerMovesJumpsOnlyWhenGroundedAndLands()
        {
            GameObject player = null, move = null;
            Engine.Build(() =>
            {
                var stats = ScriptableObject.CreateInstance<DemoPlayerStats>();
                // The scene gets a StatsManager holding one DemoPlayerStats entry alongside the
                // player.
                Add<StatsManager>(Obj("Stats"), new { playerStats = new List<StatsConfig> { new() { stats = stats } } });
                // The floor box is centred at y -0.5 and is 1 high, so its top is at y 0. The
                // sphere at y 0.5 with Unity's default radius 0.5 rests on it, which is why 0.5 is
                // the grounded height asserted below.
                Add<BoxCollider>(Obj("Floor", null, new Vector3(0, -0.5f, 0)), new { size = new Vector3(50, 1, 50) });
                player = Obj("Player", null, new Vector3(0, 0.5f, 0));
                Add<Rigidbody>(player);
                Add<SphereCollider>(player);
                var context = Add<TestPlayer>(player);
                move = Obj("Move", player.transform);
                var grounded = Add<TestGroundedBaseState>(Obj("Grounded", move.transform));
                var jump = Add<TestJumpBaseState>(Obj("Jump", move.transform), new { groundedBaseState = grounded });
                // Jump starts disabled. Grounded and Jump reference each other, so the grounded
                // link can only be set once both exist.
                jump.gameObject.SetActive(false);
                grounded.jumpBaseState = jump;
                Add<TestMoveBaseState>(move);
                Add<TestStateMachine>(player, new { context });
            });
            var body = player.GetComponent<Rigidbody>();
            Engine.Step();
            // A full right axis for 0.5 seconds must carry x past 0.5 while y stays at 0.5 to
            // three decimals.
            Pad(0).SetAxis("MoveHorizontal", 1);
            Engine.Run(0.5f);
            Assert.True(player.transform.position.x > 0.5f);
            Assert.Equal(0.5f, player.transform.position.y, 3);

            // InteractSouth jumps from the ground; 0.3 seconds later the player is above y 1.
            Press(0, "InteractSouth");
            Engine.Run(0.3f);
            Assert.True(player.transform.position.y > 1);
            var rising = body.velocity.y;
            // InteractNorth while rising must lower the vertical velocity immediately, with no
            // frame in between.
            Press(0, "InteractNorth");
            Assert.True(body.velocity.y < rising);
            // Grounded and Jump live under Move, so the top-level machine still reports the Move
            // state during the jump.
            Assert.Same(move.GetComponent<TestMoveBaseState>(), player.GetComponent<TestStateMachine>().CurrentState);
            // Waits up to 2 seconds for vertical velocity to reach zero, i.e. the landing, then
            // checks the height is back to 0.5.
            RunUntil(() => body.velocity.y == 0, 2);
            Assert.Equal(0.5f, player.transform.position.y, 3);
            Engine.Step();
            // After one more frame, Find succeeds for Grounded but not for Jump.
            Assert.True(Find("Grounded") && !Find("Jump"));
            // InteractEast also starts a jump from the ground.
            Press(0, "InteractEast");
            Engine.Run(0.3f);
            Assert.True(player.transform.position.y > 1);
        }

        [Fact]
        public void StatsAreHandedByPlayerAndReadByFieldName()
        {
            StatsManager manager = null;
            var first = ScriptableObject.CreateInstance<BrareNixPlayerStats>();
            var second = ScriptableObject.CreateInstance<BrareNixPlayerStats>();
            // Two entries keyed by playerId 0 and 1, each holding its own asset.
            Engine.Build(() => manager = Add<StatsManager>(Obj("Stats"), new
            {
                playerStats = new List<StatsConfig> { new() { playerId = 0, stats = first }, new() { playerId = 1, stats = second } }
            }));
            Assert.Same(second, manager.GetPlayerStats<BrareNixPlayerStats>(1));
            // A wrong stats type for an existing id throws InvalidCastException. An unknown id
            // such as 5 throws InvalidOperationException.
            Assert.Throws<InvalidCastException>(() => manager.GetPlayerStats<DemoPlayerStats>(0));
            Assert.Throws<InvalidOperationException>(() => manager.GetPlayerStats<BrareNixPlayerStats>(5));
            // A second StatsManager is gone after the next frame. A destroyed Unity object
            // compares as false, and Instance still points at the first manager.
            var duplicate = Obj("MoreStats").AddComponent<StatsManager>();
            Engine.Step();
            Assert.False(duplicate);
            Assert.Same(manager, StatsManager.Instance);

            // Fields are written and read by name. displayName reads "Player -1" without being
            // set, and reading the float speed as double throws rather than converting.
            second.SetMember("speed", 7.5f);
            Assert.Equal(7.5f, second.GetMember<float>("speed"));
            Assert.Equal("Player -1", second.GetMember<string>("displayName"));
            Assert.Throws<InvalidOperationException>(() => second.GetMember<double>("speed"));
        }

        [Fact]
        public void SpawnersSpawnOnceDespawnAndPickUniqueRandomPlaces()
        {
            GenericBaseSpawner child = null, placed = null;
            RandomSpawner random = null;
            Spawnmanager manager = null;
            Engine.Build(() =>
            {
                var holder = Obj("Prefabs");
                holder.SetActive(false);
                // Defaults are kept here: the test expects this spawner to parent its copy and to
                // spawn only once.
                child = Add<GenericBaseSpawner>(Obj("ChildSpawner", null, new Vector3(1, 2, 3)), new { spawnObject = Prefab("Box", holder) });
                // Spawns unparented at its own position and rotation on every call.
                placed = Add<GenericBaseSpawner>(Obj("PlaceSpawner", null, new Vector3(4, 0, 0)), new { spawnObject = Prefab("Ball", holder), spawnAsChild = false, spawnOnce = false });
                placed.transform.rotation = Quaternion.Euler(0, 90, 0);
                random = Add<RandomSpawner>(Obj("RandomSpawner"), new
                {
                    spawnOnce = false,
                    uniqueSpawnables = true,
                    spawnAmount = 2f,
                    spawnables = new List<GameObject> { Prefab("A", holder), Prefab("B", holder) },
                    spawnLocations = new List<Transform> { Obj("P1").transform, Obj("P2").transform }
                });
                manager = Add<Spawnmanager>(Obj("Manager"), new { AllSpawners = new List<GenericBaseSpawner> { child, placed } });
            });
            // Each listener adds a different weight: 1 per placed spawn, 10 per placed despawn and
            // 100 per random spawn, so the total shows which events fired.
            var events = 0;
            placed.onSpawn.AddListener(() => events++);
            placed.onDespawn.AddListener(() => events += 10);
            random.onSpawn.AddListener(() => events += 100);

            // Two SpawnAll calls leave child with one copy, parented to it and pointing back
            // through SpawnedObject, and placed with two copies at (4,0,0) with yaw 90.
            manager.SpawnAll();
            manager.SpawnAll();
            Assert.Single(child.allSpawnedObjects);
            Assert.Equal(child.transform, child.allSpawnedObjects[0].transform.parent);
            Assert.Same(child, child.allSpawnedObjects[0].GetComponent<SpawnedObject>().ParentSpawner);
            Assert.Equal(2, placed.allSpawnedObjects.Count);
            Assert.Null(placed.allSpawnedObjects[0].transform.parent);
            Assert.Equal(new Vector3(4, 0, 0), placed.allSpawnedObjects[0].transform.position);
            Assert.Equal(90, placed.allSpawnedObjects[0].transform.eulerAngles.y, 2);
            var first = placed.allSpawnedObjects[0];
            // Despawn removes one copy and DespawnAll the other. Destruction is only seen after
            // the step.
            placed.Despawn(first);
            placed.DespawnAll();
            Engine.Step();
            Assert.False(first);
            Assert.Empty(placed.allSpawnedObjects);
            // 2 spawns × 1 + 2 despawns × 10 = 22.
            Assert.Equal(22, events);

            // Spawn with spawnAmount 2 raises the count by 100 only, so onSpawn fires once per
            // call, not once per object.
            random.Spawn();
            Assert.Equal(122, events);
            // With uniqueSpawnables, one A and one B appear, each parented to a different
            // location. The spawnables list still has both entries afterwards.
            Assert.Equal(new[] { "A(Clone)", "B(Clone)" }, random.allSpawnedObjects.Select(o => o.name).OrderBy(n => n));
            Assert.Equal(2, random.allSpawnedObjects.Select(o => o.transform.parent).Distinct().Count());
            Assert.Equal(2, random.spawnables.Count);
            // Removes one of the two random copies.
            random.DespawnRandom(1);
            Assert.Single(random.allSpawnedObjects);
            // With one copy left and spawnAmount raised to 3, the list ends at three, so this call
            // adds two. The two locations stay in the list.
            random.spawnAmount = 3;
            random.Spawn();
            Assert.Equal(3, random.allSpawnedObjects.Count);
            Assert.Equal(2, random.spawnLocations.Count);
        }

        [Fact]
        public void HeartsAreRebuiltAndTheBillboardFacesTheCameraWay()
        {
            HealthHeartBar hearts = null;
            Billboard billboard = null;
            Engine.Build(() =>
            {
                var holder = Obj("Prefabs");
                holder.SetActive(false);
                // Tagged MainCamera so Camera.main returns it; it is pitched 30 and turned 20
                // degrees.
                var camera = Add<Camera>(Obj("Camera", null, new Vector3(0, 5, -5), "MainCamera"));
                camera.transform.rotation = Quaternion.Euler(30, 20, 0);
                hearts = Add<HealthHeartBar>(Obj("Hearts"), new { heartPrefab = Prefab("Heart", holder) });
                billboard = Add<Billboard>(Obj("Label", null, new Vector3(3, 1, 2)));
            });
            // Each call rebuilds the heart children, 3 then 1. A step follows each call before the
            // child count is read.
            hearts.DisplayHearts(3);
            Engine.Step();
            Assert.Equal(3, hearts.transform.childCount);
            hearts.DisplayHearts(1);
            Engine.Step();
            Assert.Equal(1, hearts.transform.childCount);
            // The billboard copies the camera's forward direction rather than aiming at the
            // camera's position.
            Assert.True(Vector3.Distance(Camera.main.transform.forward, billboard.transform.forward) < 0.001f);
        }

        [Fact]
        public void OrbitAndJumpArcFollowTheirPaths()
        {
            CircleAround orbit = null;
            JumpAnimator jumper = null;
            Transform start = null, end = null;
            Engine.Build(() =>
            {
                var target = Obj("Target", null, new Vector3(1, 0, 1));
                // Orbits (1,0,1) at radius 2, turning 90 degrees per second and raised 0.5.
                orbit = Add<CircleAround>(Obj("Moon"), new { target = target.transform, circleRadius = 2f, rotationSpeed = 90f, elevationOffset = 0.5f, lookAtTarget = true });
                start = Obj("Start").transform;
                end = Obj("End", null, new Vector3(4, 0, 0)).transform;
                end.rotation = Quaternion.Euler(0, 90, 0);
                jumper = Add<JumpAnimator>(Obj("Jumper"), new { jumpHeight = 2f, jumpDuration = 1f });
            });
            // After 61 frames the moon sits at target + (0, 0.5, 2) = (1, 0.5, 3). With
            // lookAtTarget it faces (1,0,1) − (1,0.5,3) = (0,−0.5,−2), normalised.
            Engine.Run(61 * Engine.FrameTime);
            Assert.True(Vector3.Distance(new Vector3(1, 0.5f, 3), orbit.transform.position) < 0.01f);
            Assert.True(Vector3.Distance(new Vector3(0, -0.5f, -2).normalized, orbit.transform.forward) < 0.01f);

            Vector3? landed = null;
            jumper.jumpComplete.AddListener(() => landed = jumper.transform.position);
            jumper.JumpFromTo(jumper.gameObject, start, end);
            var peak = 0f;
            // The condition records the highest y on each check and stops once jumpComplete has
            // stored the landing position, within 1.2 seconds.
            RunUntil(() => (peak = Math.Max(peak, jumper.transform.position.y)) >= 0 && landed.HasValue, 1.2f);
            Assert.Equal(1, peak, 1);
            // The jump lands exactly on End and takes its 90-degree yaw.
            Assert.Equal(end.position, landed.Value);
            Assert.Equal(90, jumper.transform.eulerAngles.y, 3);
        }

        [Fact]
        public void TweenScriptsReachTheirEndValues()
        {
            GameObject cube = null, dude = null, alpha = null;
            Light light = null;
            Engine.Build(() =>
            {
                cube = Obj("Cube");
                light = Add<Light>(Obj("Light"));
                Add<Testing243>(Obj("Sequence"), new { cube1 = cube, lightInScene = light });
                alpha = Obj("Alpha");
                Add<Testing246>(Obj("MoveNow"), new { tweenAlpha = alpha });
                dude = Obj("Dude");
                Add<Testing248>(Obj("Ids"), new { dude1 = dude });
                Add<TestingColorTweening>(Obj("Colour"));
            });
            // After 0.12 seconds: alpha at x 10, cube scale 3, light range between 11.5 and 12.
            Engine.Run(0.12f);
            Assert.Equal(10, alpha.transform.position.x);
            Assert.Equal(Vector3.one * 3, cube.transform.localScale);
            Assert.InRange(light.range, 11.5f, 12);
            // 0.25 seconds later the sequence has moved on: scale 5.6, range 8, and the tween's
            // log line has appeared.
            Engine.Run(0.25f);
            Assert.Equal(Vector3.one * 5.6f, cube.transform.localScale);
            Assert.Equal(8, light.range);
            Assert.Contains("I am tweening!", Debug.Logged);
            Engine.Run(3);
            Assert.Equal(1, dude.transform.position.x);
            // The last update log must show pure green with obj:2.
            Assert.Equal("update:RGBA(0.000, 1.000, 0.000, 1.000) obj:2", Debug.Logged.Last(l => l.StartsWith("update")));
        }

        [Fact]
        public void TweenCapRunsOnUnscaledTimeWhileTimeStands()
        {
            Engine.Build(() => Add<TestingMaxTweens>(Obj("Cap")));
            // timeScale is 0 after 2.5 seconds, yet all 20 cubes reach x 100 and 20 finish lines
            // log Time:0, so these tweens advance on unscaled time.
            Engine.Run(2.5f);
            Assert.Equal(0, Time.timeScale);
            var cubes = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Cube").ToList();
            Assert.Equal(20, cubes.Count);
            Assert.All(cubes, c => Assert.Equal(100, c.position.x));
            Assert.Equal(20, Debug.Logged.Count(l => l == "finishes Time:0"));
        }

        [Fact]
        public void ControllerLocksReadBackAsSet()
        {
            // Sets players 1 and 2 to false. Player 0 is untouched and reads true with the false
            // flag, while player 2 reads false with the true flag.
            RewiredUtility.SetPlayersControllerActive(false, 1, 2);
            Assert.True(RewiredUtility.IsPlayerControllerActive(false, 0));
            Assert.False(RewiredUtility.IsPlayerControllerActive(true, 2));
            // Setting player 2 back changes only player 2, which now reads true; player 1 still
            // reads false.
            RewiredUtility.SetPlayersControllerActive(true, 2);
            Assert.True(RewiredUtility.IsPlayerControllerActive(false, 2));
            Assert.False(RewiredUtility.IsPlayerControllerActive(false, 1));
        }
    }
}
