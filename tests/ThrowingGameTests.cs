/*
 * Plays the throwing minigame: aiming, throws, drink flight and point modifiers, NPC targets, the
 * round timer and the stage pieces acting on drinks. Throw presses the action button and then
 * overrides the new drink's position and velocity, so a test can drop drinks onto each other, onto
 * NPCs or onto stage pieces and read the result a few frames later. Timings are engine time,
 * except one loop that also sleeps in real time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.VFX;
using Utility.Manager;
using Xunit;
using YeetDrinkDown;

namespace Game.Tests
{
    public class ThrowingGameTests : GameTest
    {
        /// <summary>
        /// Into the throwing game, past the countdown.
        /// </summary>
        private static void Play()
        {
            StartGame();
            SkipTo(Scenes.ThrowingGame);
            Engine.Run(4.2f);
        }

        private static void Aim(int id, float vertical, float horizontal)
        {
            Pad(id).SetAxis("MoveVertical", vertical);
            Pad(id).SetAxis("MoveHorizontal", horizontal);
            Engine.Step();
        }

        private static float ArrowAngle(int id) => Find($"Thrower{id + 1}(Clone)").transform.Find<Transform>("Arrow").eulerAngles.z;

        /// <summary>
        /// Player 1 throws, then the drink is set where and how fast the test wants it.
        /// </summary>
        private static YeetDrinkDownProjectile Throw(Vector3 position, Vector3 velocity, int id = 0)
        {
            Press(id, "PositiveAction");
            Engine.Step();
            var drink = All<YeetDrinkDownProjectile>().Last();
            drink.transform.position = position;
            drink.GetComponent<Rigidbody>().velocity = velocity;
            return drink;
        }

        [Fact]
        public void RoundCountsDownTimesTwoMinutesAndMovesOn()
        {
            StartGame();
            SkipTo(Scenes.ThrowingGame);
            // During the countdown the pads are off and the timer shows the full two minutes.
            Assert.False(RewiredUtility.IsPlayerControllerActive(false, 2));
            Assert.Equal("02:00", Text("Timer"));
            var shown = new System.Collections.Generic.List<string>();
            RunUntil(() =>
            {
                var label = Find("CountdownText");
                if (label && shown.LastOrDefault() != Text("CountdownText"))
                {
                    shown.Add(Text("CountdownText"));
                }

                return !label;
            }, 5);
            // The countdown label shows 3, 2, 1 and YEET! in turn, then goes away with the pads
            // on.
            Assert.Equal(new[] { "3", "2", "1", "YEET!" }, shown);
            Assert.True(RewiredUtility.IsPlayerControllerActive(false, 2));
            Engine.Run(0.5f);
            Assert.Equal("02:00", Text("Timer"));
            Engine.Run(1);
            // The timer holds 02:00 for the first half second and reads 01:59 after a second and a
            // half.
            Assert.Equal("01:59", Text("Timer"));
            var timer = Find("Timer").GetComponent<TMP_Text>();
            var shownTimes = new HashSet<string>();
            RunUntil(() => shownTimes.Add(timer.text) && Engine.ActiveScene == Scenes.Scoring, 120);
            Assert.Equal("00:00", timer.text);
            // It ends at 00:00 and never shows a minus sign.
            Assert.DoesNotContain(shownTimes, t => t.Contains('-'));
        }

        [Fact]
        public void PlayerAimsWithinRangeThrowsOncePerCooldownAndTheDrinkFliesAndPoofs()
        {
            Play();
            Aim(0, -1, 0.5f);
            // Vertical -1 with horizontal 0.5 gives a 45 degree arrow; after the reversed and
            // wider aims and then vertical 0, it reads 45 again.
            Assert.Equal(45, ArrowAngle(0), 2);
            Aim(0, -1, -0.5f);
            Aim(0, -1, 0.95f);
            Aim(0, 0, 0.2f);
            Assert.Equal(45, ArrowAngle(0), 2);

            Press(0, "PositiveAction");
            Press(0, "NegativeAction");
            // The second button does not throw, leaving one drink.
            var drink = Assert.Single(All<YeetDrinkDownProjectile>());
            Assert.True(Heard("PostEvent ydd_char_YEET"));
            var velocity = drink.GetComponent<Rigidbody>().velocity;
            // Launch velocity rises about as fast as it moves sideways, matching the 45 degree
            // arrow.
            Assert.InRange(velocity.y / velocity.x, 0.9f, 1.01f);
            Engine.Run(0.3f);
            // After 0.3 seconds of flight the modifier has grown to 1.01 to 1.02, the trail
            // follows the drink and the cooldown bar is 0.1 to 0.3 full.
            Assert.InRange(drink.CurrentPointModifier, 1.01f, 1.02f);
            var trail = All<VisualEffect>().Single(v => v.name == "Trail(Clone)");
            Assert.Equal(drink.transform.position, trail.GetVector3("Position"));
            var bar = Find("Thrower1(Clone)").transform.Find<UnityEngine.UI.Image>("Bar");
            Assert.InRange(bar.fillAmount, 0.1f, 0.3f);

            RunUntil(() => !drink, 6);
            Assert.True(Heard("PostEvent Bottle_poof"));
            Press(0, "PositiveAction");
            Assert.Single(All<YeetDrinkDownProjectile>());
        }

        [Fact]
        public void PointModifierGrowsFromBouncesHitsAndFlightAndStopsAtTheGround()
        {
            Play();
            // Two still drinks from ids 0 and 1, 0.2 apart; within 0.1 seconds the lower one's
            // modifier is 3 and both combo labels show.
            var first = Throw(new Vector3(-20, 8, 3), Vector3.zero);
            var second = Throw(new Vector3(-20, 8.2f, 3), Vector3.zero, 1);
            Engine.Run(0.1f);
            Assert.Equal(3, first.CurrentPointModifier, 2);
            Assert.True(Find("ComboSmall") && Find("ComboBig"));

            second.transform.position = new Vector3(-25, 5, 3);
            second.GetComponent<Rigidbody>().velocity = new Vector3(0, 2, 0);
            Engine.Run(0.1f);
            // The second, moved clear and sent up at 2, gains only 0.004 to 0.006 in 0.1 seconds
            // of flight.
            Assert.InRange(second.CurrentPointModifier, 3.004f, 3.006f);

            RunUntil(() => first.transform.position.y < 0.3f, 3);
            Engine.Run(0.1f);
            // Reaching the ground adds 0.1, to 3.1; an NPC placed on the grounded drink then
            // scores nothing, and the drink is gone within a second.
            Assert.Equal(3.1f, first.CurrentPointModifier, 2);
            var npc = All<NPCTargets>().First();
            npc.transform.position = first.transform.position;
            Engine.Run(0.05f);
            Assert.Equal(0, MiniGame.GetScore(0));
            Engine.Run(1);
            Assert.False(first);

            var expiring = Throw(new Vector3(-20, 8, -3), Vector3.zero, 3);
            expiring.GetComponent<Rigidbody>().useGravity = false;
            AkSoundEngine.Log.Clear();
            // Without gravity the drink expires between 4.9 and 5.1 seconds after the throw and
            // poofs.
            Engine.Run(4.9f);
            Assert.True(expiring);
            Engine.Run(0.2f);
            Assert.False(expiring);
            Assert.True(Heard("PostEvent Bottle_poof"));
        }

        [Fact]
        public void NpcsComeAndGoInCyclesAndAHitScoresOnceThePointsArrive()
        {
            StartGame();
            SkipTo(Scenes.ThrowingGame);
            Assert.Empty(All<NPCTargets>());
            // Two NPCs arrive within a second with the open cue, leave with the close cue within
            // 7.1 seconds, and two arrive again within 1.1 seconds.
            RunUntil(() => All<NPCTargets>().Length == 2, 1);
            Assert.True(Heard("PostEvent ydd_env_NPCSPAWN_open"));
            RunUntil(() => Heard("PostEvent ydd_env_NPCSPAWN_close"), 7.1f);
            Assert.Empty(All<NPCTargets>());
            RunUntil(() => All<NPCTargets>().Length == 2, 1.1f);

            var walker = All<NPCTargets>().Last();
            walker.transform.position = Find("DespawnZone").transform.position;
            Engine.Run(0.05f);
            Assert.False(walker);

            var drink = Throw(new Vector3(-20, 8, 3), Vector3.zero);
            Throw(new Vector3(-20, 8.2f, 3), Vector3.zero, 1);
            Engine.Run(0.2f);
            var npc = All<NPCTargets>().First();
            // Names starting with Fan are worth 100, others 50; a hit with modifier 3 on a Fan
            // gives round(3 * 100) = 300.
            var points = npc.name.StartsWith("Fan") ? 100 : 50;
            var modifier = drink.CurrentPointModifier;
            npc.transform.position = drink.transform.position;
            Engine.Run(0.05f);
            // The hit plays its cue, removes the drink and hides the NPC model at once, but the
            // points arrive only about a second later.
            Assert.True(Heard("PostEvent ydd_msc_GetPoint"));
            Assert.False(drink);
            Assert.False(npc.transform.Find<Transform>("Model").gameObject.activeSelf);
            Assert.Equal(0, MiniGame.GetScore(0));
            Engine.Run(1.1f);
            Assert.Equal(Mathf.Round(modifier * points), MiniGame.GetScore(0));
            // Each step also sleeps 5 ms of real time, giving the hit NPC up to 200 frames and
            // about a second of wall-clock time to be removed; its points must not be added again.
            for (var i = 0; i < 200 && npc; i++)
            {
                Thread.Sleep(5);
                Engine.Step();
            }

            Assert.False(npc);
            Assert.Equal(Mathf.Round(modifier * points), MiniGame.GetScore(0));
        }

        [Fact]
        public void BumperBoosterPlatformWallAndPowerupActOnDrinks()
        {
            Play();
            var powerup = All<PowerupInteractable>().First();
            var drift = powerup.transform.position;
            Engine.Run(0.05f);
            Assert.NotEqual(drift, powerup.transform.position);
            var total = Totals.GetScore(3);
            var drink = Throw(new Vector3(-20, 8, -3), Vector3.zero, 3);
            powerup.transform.position = drink.transform.position;
            powerup.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Engine.Run(0.05f);
            Assert.False(powerup);
            // A drink touching the drifting powerup destroys it and adds 500 straight to the
            // thrower's total.
            Assert.Equal(total + 500, Totals.GetScore(3));

            var bumped = Throw(new Vector3(4, 3.8f, 3), new Vector3(3, -1, 0)).GetComponent<Rigidbody>();
            Engine.Run(0.4f);
            // The bumper turns an x velocity of 3 into 3.6.
            Assert.Equal(3.6f, bumped.velocity.x, 3);

            var boosted = Throw(new Vector3(0, 4, 1), Vector3.zero, 1).GetComponent<Rigidbody>();
            RunUntil(() => boosted.velocity.y > 1, 0.1f);
            // The booster lifts a resting drink to 4.5 to 5 upward within 0.1 seconds; its visual
            // peaks at 1.1 over the next 40 frames and is back at 1.
            Assert.InRange(boosted.velocity.y, 4.5f, 5);
            var visual = Find("BoosterVisual").transform;
            var biggest = 0f;
            for (var i = 0; i < 40; i++)
            {
                Engine.Step();
                biggest = System.Math.Max(biggest, visual.localScale.x);
            }

            Assert.Equal(1.1f, biggest, 2);
            Assert.Equal(Vector3.one, visual.localScale);

            var platform = Find("PlatformBody").transform;
            var xs = new System.Collections.Generic.List<float>();
            RunUntil(() => { xs.Add(platform.position.x); return xs.Count > 300; }, 6);
            // Over 300 frames the platform ranges from x -2 to 6, moving at most 0.1 per frame,
            // with its cue at least twice.
            Assert.Equal(6, xs.Max(), 1);
            Assert.Equal(-2, xs.Min(), 1);
            Assert.All(xs.Zip(xs.Skip(1)), p => Assert.InRange(p.Second - p.First, -0.1f, 0.1f));
            Assert.True(AkSoundEngine.Log.Count(e => e == "PostEvent ydd_env_Platform") >= 2);
            System.Array.ForEach(All<PowerupInteractable>(), p => Object.Destroy(p.gameObject));
            var resting = Throw(platform.position + Vector3.up, Vector3.zero).GetComponent<BoxCollider>();
            // Powerups are removed first so none touches this drink; its box bottom is put at 6.15
            // and must stay at that height 0.2 seconds later.
            var height = 6.15f + (resting.bounds.max.y - resting.bounds.min.y) / 2;
            resting.transform.position = new Vector3(platform.position.x, height, 0);
            Engine.Run(0.2f);
            Assert.Equal(height, resting.transform.position.y, 2);

            Throw(new Vector3(9.5f, 5, -1), new Vector3(8, 0, 0), 2);
            Engine.Run(0.3f);
            var wall = Find("Wall").GetComponent<MeshRenderer>().material;
            // A drink from id 2 hitting the wall flashes it in that player's colour, with a flash
            // amount between 0.5 and 0.999 after 0.3 seconds.
            Assert.Equal(Scenes.PlayerColors[2], wall.GetColor(Shader.PropertyToID("_FlashColor")));
            Assert.InRange(wall.GetFloat(Shader.PropertyToID("_FlashAmount")), 0.5f, 0.999f);
        }
    }
}
