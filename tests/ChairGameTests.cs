/*
 * Plays the chair minigame through simulated pads and engine frames, checking seating, food pickup
 * and eating, scores, pushes and chair lookup against the game's managers and the recorded sound
 * log. Helpers turn a target point into held stick axes frame by frame and then press the action
 * button, so each test first gets past the countdown. Player ids count from zero while object
 * names count from one: id 0 is Player1(Clone) and wins as "Player 1".
 */
using System.Linq;
using BrareNix;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Utility.Interaction;
using Utility.Manager;
using Utility.Stats;
using Xunit;

namespace Game.Tests
{
    public class ChairGameTests : GameTest
    {
        /// <summary>
        /// Spawn point of each player by id; player 0 must be back on Spawns[0] after a round, and
        /// knockback of player 1 is measured from Spawns[1].
        /// </summary>
        private static readonly Vector3[] Spawns = { new(-6, 1, -6), new(6, 1, -6), new(-6, 1, 6), new(6, 1, 6) };

        /// <summary>
        /// Into the chair game, past the countdown.
        /// </summary>
        private static void Play()
        {
            StartGame();
            SkipTo(Scenes.ChairGame);
            Engine.Run(4.2f);
        }

        private static Transform Player(int id) => Find($"Player{id + 1}(Clone)").transform;

        private static BrareNixPlayerStats Stats(int id) => StatsManager.Instance.GetPlayerStats<BrareNixPlayerStats>(id);

        private static BrareNixGameManager Manager => BrareNixGameManager.Instance;

        /// <summary>
        /// Steers the player's stick toward target until it is there or seated.
        /// </summary>
        private static void WalkTo(int id, Vector3 target, System.Func<bool> done = null)
        {
            var player = Player(id);
            // Each frame recomputes the flat direction to the target and holds it on the stick,
            // failing after 6 seconds. From (-6, 1, -6) to (-6, 0, -2) the way is (0, 0, 4), so
            // MoveHorizontal is 0 and MoveVertical is 1.
            RunUntil(() =>
            {
                var way = target - player.position;
                way.y = 0;
                // Arrival is within 0.2 units, the game having taken input away (as once seated),
                // or the caller's condition; both axes then go to 0, since axis values stay held
                // until changed.
                var there = way.magnitude < 0.2f || !Stats(id).isInputAllowed || (done?.Invoke() ?? false);
                Pad(id).SetAxis("MoveHorizontal", there ? 0 : way.normalized.x);
                Pad(id).SetAxis("MoveVertical", there ? 0 : way.normalized.z);
                return there;
            }, 6);
        }

        /// <summary>
        /// Squared distance orders the same as distance; picked-up food is deactivated and so no
        /// longer found, and First throws when none is left.
        /// </summary>
        private static FoodInteractable NearestFood(int id) =>
            All<FoodInteractable>().OrderBy(f => (f.transform.position - Player(id).position).sqrMagnitude).First();

        /// <summary>
        /// Picks the nearest free chair from where the player stands, stops walking as soon as
        /// contact has seated the player, and presses the button only when it has not.
        /// </summary>
        private static Chair SitDown(int id)
        {
            var chair = Manager.GetClosestActiveChairToPosition(Player(id).position);
            WalkTo(id, chair.transform.position, chair.IsPickedUp);
            if (!chair.IsPickedUp())
            {
                Press(id, "PositiveAction");
            }

            Assert.True(chair.IsPickedUp());
            return chair;
        }

        [Fact]
        public void ThreeRoundsOfThreeTwoAndOneChairsThenScoring()
        {
            StartGame();
            SkipTo(Scenes.ChairGame);
            Assert.False(RewiredUtility.IsPlayerControllerActive(false, 0));
            Assert.Equal("3", Text("CountdownText"));
            Engine.Run(4.2f);
            Assert.False(Find("CountdownPanel"));
            Assert.True(RewiredUtility.IsPlayerControllerActive(false, 3));
            WalkTo(3, NearestFood(3).transform.position);
            foreach (var (chairs, food, sound) in new[] { (3, 3, "Round_end_01"), (2, 3, "Round_end_02"), (1, 2, "Round_end_03") })
            {
                Assert.Equal(chairs, All<Chair>().Length);
                Assert.Equal(food, All<FoodInteractable>().Length);
                // Players 3, 0 and 2 sit in that order, cut to the chair count: all three in round
                // one, 3 and 0 in round two, only 3 in round three, which makes player 3 ("Player
                // 4") the winner.
                foreach (var id in new[] { 3, 0, 2 }.Take(chairs))
                {
                    SitDown(id);
                }

                Engine.Step();
                Assert.True(Heard("PostEvent " + sound));
                if (chairs > 1)
                {
                    Assert.True(Stats(0).IsSitting);
                    Assert.False(RewiredUtility.IsPlayerControllerActive(false, 0));
                    // 2.3 seconds in, player 0 is back at spawn and standing; 0.8 seconds later,
                    // 3.1 in total, the pad is live again.
                    Engine.Run(2.3f);
                    Assert.Equal(Spawns[0], Player(0).position);
                    Assert.False(Stats(0).IsSitting);
                    Engine.Run(0.8f);
                    Assert.True(RewiredUtility.IsPlayerControllerActive(false, 0));
                    // Obstacles drop by two per chair removed: 4 - 2 * (4 - 3) = 2 after round
                    // one, 4 - 2 * (4 - 2) = 0 after round two.
                    Assert.Equal(4 - 2 * (4 - chairs), All<BrareNix.MapElement.Obstacle>().Length);
                }
            }

            Assert.Contains(Animator.StringToHash("Wipe"), Find("Wiper").GetComponent<Animator>().Triggers);
            Engine.Run(1.2f);
            Assert.True(Heard("PostEvent msc_bc_Win"));
            Assert.Equal("Player 4", Text("WinnerText"));
            Assert.True(Find("WinnerBlock"));
            Assert.Equal(Vector3.one, Find("WinnerPanel").transform.localScale);
            // Taken before the change to Scoring; setting FoodMode on it afterwards must create no
            // objects, inactive ones included.
            var stats = Stats(0);
            Engine.Run(0.4f);
            Assert.Equal(Scenes.Scoring, Engine.ActiveScene);
            var objects = Object.FindObjectsOfType<Transform>(true).Length;
            stats.FoodMode = FoodMode.HighScore;
            Assert.Equal(objects, Object.FindObjectsOfType<Transform>(true).Length);
        }

        [Fact]
        public void PlayerCarriesFoodToAChairAndScoresIt()
        {
            Play();
            var start = Player(0).position;
            var food = NearestFood(0);
            // Points by food kind: list index times 10 plus 10, so Salad 10, Pizza 20, Cake 30; a
            // name not in the list gives -1 and so 0.
            var score = new[] { "Salad", "Pizza", "Cake" }.ToList().IndexOf(food.name.Replace("(Clone)", "")) * 10 + 10;
            WalkTo(0, food.transform.position);
            Assert.NotEqual(start, Player(0).position);
            Press(0, "PositiveAction");
            Assert.True(Heard("PostEvent snd_char_PICKUP_p1"));
            Assert.False(food.gameObject.activeSelf);
            Assert.True(Stats(0).hasFood);
            var held = Player(0).GetComponentInChildren<HeldFood>();
            Assert.NotNull(held);
            Engine.Run(0.8f);
            Assert.All(Manager.GetCurrentlyActiveChairs(), c => Assert.Equal(c.transform.position, c.SpotLight.transform.position));

            var chair = SitDown(0);
            var floating = Find("Floating1").transform.position;
            Assert.Equal(UnityEngine.Camera.main.WorldToScreenPoint(chair.transform.position), floating);
            Assert.Equal(score, MiniGame.GetScore(0));
            Assert.True(Heard("PostEvent snd_char_EAT_p1"));
            Assert.False(held.gameObject.activeSelf);
            Pad(0).SetAxis("MoveHorizontal", 1);
            Engine.Run(1.2f);
            Assert.True(Vector3.Distance(chair.sittingPoint.transform.position, Player(0).position) < 0.01f);
            Assert.Equal(" " + score, Text("Score1"));

            // Two adds of 5 within 0.2 seconds: the label stays put and shows their sum, 10, and
            // 1.05 seconds later both reach the score text.
            MiniGame.AddScore(0, 5);
            Assert.Equal(floating, Find("Floating1").transform.position);
            Engine.Run(0.2f);
            MiniGame.AddScore(0, 5);
            Assert.Equal("10", Text("Floating1"));
            Engine.Run(1.05f);
            Assert.Equal(" " + (score + 10), Text("Score1"));
        }

        [Fact]
        public void PickupTypeDecidesButtonOrContact()
        {
            Play();
            var food = NearestFood(0);
            // With the food's spotLight field cleared, walking onto it no longer picks it up but
            // the button does; food left as spawned is taken by contact.
            Scenes.Set(food, "spotLight", null);
            WalkTo(0, food.transform.position);
            Assert.False(Stats(0).hasFood);
            Press(0, "PositiveAction");
            Assert.True(Stats(0).hasFood);
            Assert.False(food.gameObject.activeSelf);

            WalkTo(3, NearestFood(3).transform.position);
            Assert.True(Stats(3).hasFood);

            var chair = Manager.GetClosestActiveChairToPosition(Player(2).position);
            WalkTo(2, chair.transform.position);
            Assert.True(Stats(2).IsSitting);

            chair = Manager.GetClosestActiveChairToPosition(Player(1).position);
            WalkTo(1, chair.transform.position);
            Assert.False(Stats(1).IsSitting);
            Press(1, "PositiveAction");
            Assert.True(Stats(1).IsSitting);
        }

        [Fact]
        public void HeldFoodAndTakenChairsAreNotTakenTwice()
        {
            Play();
            WalkTo(0, NearestFood(0).transform.position);
            Press(0, "PositiveAction");
            // With food in hand the next nearest food is another one, and pressing at it leaves it
            // in the scene, not picked up.
            var second = NearestFood(0);
            WalkTo(0, second.transform.position);
            Press(0, "PositiveAction");
            Assert.True(second);
            Assert.False(second.IsPickedUp());

            var chair = SitDown(0);
            Assert.False(chair.GetComponent<SphereCollider>().enabled);
            WalkTo(1, chair.transform.position);
            Press(1, "PositiveAction");
            Assert.False(Stats(1).IsSitting);
        }

        [Fact]
        public void PushKnocksAStandingRivalBackAndWaitsForTheCooldown()
        {
            Play();
            WalkTo(0, new Vector3(4.6f, 1, -6));
            var animator = Player(0).GetComponent<Animator>();
            Press(0, "NegativeAction");
            Assert.True(Heard("PostEvent snd_char_Push") && Heard("PostEvent snd_char_Knockback"));
            Engine.Run(1);
            // Player 1 is knocked 1.5 to 2.5 units along +x with z unchanged to three decimals.
            Assert.InRange(Player(1).position.x - Spawns[1].x, 1.5f, 2.5f);
            Assert.Equal(Spawns[1].z, Player(1).position.z, 3);
            var bar = Player(0).Find<Image>("Bar");
            // One second in the cooldown bar is partly refilled; a second push now adds no
            // animator trigger, and 2.6 seconds after the first the bar is full.
            Assert.InRange(bar.fillAmount, 0.3f, 0.6f);
            Press(0, "NegativeAction");
            Assert.Single(animator.Triggers);
            Engine.Run(1.6f);
            Assert.Equal(1, bar.fillAmount);

            var chair = SitDown(1);
            WalkTo(0, chair.transform.position + new Vector3(-1.5f, 0, 0));
            WalkTo(0, chair.transform.position + new Vector3(-1.2f, 0, 0));
            AkSoundEngine.Log.Clear();
            Press(0, "NegativeAction");
            Engine.Run(1);
            // The push at a seated player still plays, with a trigger and its cue, but knocks
            // nothing: no knockback cue, and player 1 stays on the sitting point.
            Assert.Equal(2, animator.Triggers.Count);
            Assert.True(Heard("PostEvent snd_char_Push"));
            Assert.False(Heard("PostEvent snd_char_Knockback"));
            Assert.True(Vector3.Distance(chair.sittingPoint.transform.position, Player(1).position) < 0.01f);
        }

        [Fact]
        public void SeatTakenByContactDuringAPushHolds()
        {
            Play();
            var chair = Manager.GetClosestActiveChairToPosition(new Vector3(-4, 0, 0));
            WalkTo(0, chair.transform.position + new Vector3(-3.9f, 0, 0));
            WalkTo(0, chair.transform.position + new Vector3(-3.5f, 0, 0));
            // Player 2 stands 2.2 units left of the chair with player 0 further left; a knockback
            // of 1.5 to 2.5 units along +x spans that gap, and the contact seat must hold.
            WalkTo(2, chair.transform.position + new Vector3(-2.2f, 0, 0));
            Press(0, "NegativeAction");
            Engine.Run(1);
            Assert.True(chair.IsPickedUp() && Stats(2).IsSitting);
            Assert.True(Vector3.Distance(chair.sittingPoint.transform.position, Player(2).position) < 0.01f);
        }

        [Fact]
        public void ClosestFreeChairIsFound()
        {
            Play();
            var chairs = Manager.GetCurrentlyActiveChairs();
            var far = new Vector3(100, 0, 0);
            // Chairs ordered by squared distance to a point far along +x; once player 0 takes the
            // nearest, the lookup returns the second.
            var nearest = chairs.OrderBy(c => (c.transform.position - far).sqrMagnitude).ToList();
            Assert.Same(nearest[0], Manager.GetClosestActiveChairToPosition(far));
            WalkTo(0, nearest[0].transform.position);
            Press(0, "PositiveAction");
            Assert.Same(nearest[1], Manager.GetClosestActiveChairToPosition(far));
        }

        [Fact]
        public void ColourSetterTakesAChangedMaterialColour()
        {
            Play();
            var setter = Find("Player2UI").GetComponent<UIColorSetter>();
            // Player2UI starts blue and takes white once SetPlayerColor runs after the material
            // change.
            Assert.Equal(Color.blue, setter.GetComponent<Image>().color);
            setter.playerMat.color = Color.white;
            setter.SetPlayerColor();
            Assert.Equal(Color.white, setter.GetComponent<Image>().color);
        }
    }
}
