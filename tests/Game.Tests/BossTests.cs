/*
 * Plays level 5, the boss level, through the driver. Hold pins balls and power-ups, the Shield
 * property reads the shield's segments as the children of ShieldRoot, and swipes cut the board.
 * The first test breaks each segment with a power-up of its own colour while that segment faces
 * the board, then needs one more cut to log the win. The second test shows the level keeps going
 * after four passes.
 */
using System.Linq;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Model;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BossTests : EngineTest
    {
        /// <summary>
        /// Reads the segments again on every call, in ShieldRoot's child order, so counts and
        /// colours are taken at that moment.
        /// </summary>
        private static BossShieldElementBehaviour[] Shield =>
            Find("ShieldRoot").transform.Cast<Transform>().Select(t => t.GetComponent<BossShieldElementBehaviour>()).ToArray();

        /// <summary>
        /// Waits until the segment of that colour has turned to face the board.
        /// </summary>
        private static void WaitForFront(Driver driver, BallType type)
        {
            // Polls at most 500 times, 0.02 s apart, so it gives up after about 10 s of game time.
            for (var i = 0; i < 500; i++)
            {
                // The front segment is the one whose forward axis, taken in the xy plane, lies
                // closest to straight down. It counts only once it is within 1 degree.
                var front = Shield.OrderBy(s => Vector2.Angle(s.transform.forward, Vector2.down)).First();
                if (front.BallType == type && Vector2.Angle(front.transform.forward, Vector2.down) < 1)
                {
                    return;
                }
                driver.Wait(0.02f);
            }
            Assert.Fail("The " + type + " segment never turned to the front");
        }

        [Fact]
        public void MatchingPowerUpsBreakTheShieldAndTheNextHitKillsTheBoss()
        {
            var driver = StartLevel(5);
            Assert.Equal(new[] { BallType.Blue, BallType.Green }, Shield.Select(s => s.BallType));
            Hold("Ball(Clone)", new Vector2(2, 0));
            Hold("PowerupGreen(Clone)", new Vector2(-2, 0));
            Hold("PowerupBlue(Clone)", new Vector2(-1, 0));

            // The cut at x = -1.5 falls between green at -2 and blue at -1, so only green drops
            // while blue faces the board, and both segments stay.
            WaitForFront(driver, BallType.Blue);
            driver.Swipe(new Vector2(-1.5f, -2.7f), new Vector2(-1.5f, 2.7f), 0.1f);
            driver.Wait(0.6f);
            Assert.Equal(2, Shield.Length);

            WaitForFront(driver, BallType.Blue);
            // The cut at x = -0.5 then drops blue from -1 while blue is in front, which leaves
            // only the green segment.
            driver.Swipe(new Vector2(-0.5f, -2.7f), new Vector2(-0.5f, 2.7f), 0.1f);
            driver.Wait(0.6f);
            Assert.Equal(new[] { BallType.Green }, Shield.Select(s => s.BallType));

            driver.Swipe(new Vector2(1.55f, -2.7f), new Vector2(1.55f, 2.7f), 0.1f);
            driver.Wait(1.5f);
            Hold("Ball(Clone)", new Vector2(0, 2));
            Hold("PowerupGreen(Clone)", new Vector2(0, -2));
            Hold("PowerupBlue(Clone)", new Vector2(0, -1));
            WaitForFront(driver, BallType.Green);
            // The cut at y = -1.5 drops green from y = -2 with green in front; the shield is gone
            // but there is no win yet.
            driver.Swipe(new Vector2(-2.7f, -1.5f), new Vector2(2.7f, -1.5f), 0.3f);
            driver.Wait(0.6f);
            Assert.Empty(Shield);
            Assert.DoesNotContain("CustomEvent Win", Output);

            driver.Swipe(new Vector2(-2.7f, -0.5f), new Vector2(2.7f, -0.5f), 0.3f);
            driver.Wait(0.6f);
            Assert.Contains("[Analytics] CustomEvent Win Level=5", Output);
            Assert.Null(Find("Boss(Clone)"));
        }

        /// <summary>
        /// A boss level has no last pass: keeping only a strip with the balls goes on past the fourth pass.
        /// </summary>
        [Fact]
        public void TheBossLevelGoesOnPastTheFourthPass()
        {
            var driver = StartLevel(5);
            for (var pass = 0; pass < 4; pass++)
            {
                var bounds = Engine.SceneObjects.Single(o => o.name == "Desk" && o.transform.parent == null).GetComponent<Renderer>().bounds;
                var axis = bounds.size.x >= bounds.size.y ? Vector2.right : Vector2.up;
                // Example: a desk 5 wide from -2.5 to 2.5 gives an edge of 1.75, and the balls go
                // to 2.125, the middle of the 15% strip beyond the cut.
                var edge = Vector2.Dot(bounds.max, axis) - 0.15f * Vector2.Dot(bounds.size, axis);
                foreach (var ball in Engine.SceneObjects.Where(o => o.activeInHierarchy && (o.name.StartsWith("Ball(") || o.name.StartsWith("Powerup"))))
                {
                    ball.transform.position = axis * (edge + 0.075f * Vector2.Dot(bounds.size, axis));
                    ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
                var across = new Vector2(axis.y, axis.x);
                // across swaps the axis's components, so the swipe runs 2.75 to each side of the
                // edge, at right angles to the longer side.
                driver.Swipe(axis * edge - across * 2.75f, axis * edge + across * 2.75f, 0.6f);
                driver.Wait(1.5f);
            }

            Assert.NotNull(Find("Desk"));
            Assert.DoesNotContain("Exception", Output);
        }
    }
}
