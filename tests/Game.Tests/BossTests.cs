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
        private static BossShieldElementBehaviour[] Shield =>
            Find("ShieldRoot").transform.Cast<Transform>().Select(t => t.GetComponent<BossShieldElementBehaviour>()).ToArray();

        /// <summary>
        /// Waits until the segment of that colour has turned to face the board.
        /// </summary>
        private static void WaitForFront(Driver driver, BallType type)
        {
            for (var i = 0; i < 500; i++)
            {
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

            WaitForFront(driver, BallType.Blue);
            driver.Swipe(new Vector2(-1.5f, -2.7f), new Vector2(-1.5f, 2.7f), 0.1f);
            driver.Wait(0.6f);
            Assert.Equal(2, Shield.Length);

            WaitForFront(driver, BallType.Blue);
            driver.Swipe(new Vector2(-0.5f, -2.7f), new Vector2(-0.5f, 2.7f), 0.1f);
            driver.Wait(0.6f);
            Assert.Equal(new[] { BallType.Green }, Shield.Select(s => s.BallType));

            driver.Swipe(new Vector2(1.55f, -2.7f), new Vector2(1.55f, 2.7f), 0.1f);
            driver.Wait(1.5f);
            Hold("Ball(Clone)", new Vector2(0, 2));
            Hold("PowerupGreen(Clone)", new Vector2(0, -2));
            Hold("PowerupBlue(Clone)", new Vector2(0, -1));
            WaitForFront(driver, BallType.Green);
            driver.Swipe(new Vector2(-2.7f, -1.5f), new Vector2(2.7f, -1.5f), 0.3f);
            driver.Wait(0.6f);
            Assert.Empty(Shield);
            Assert.DoesNotContain("CustomEvent Win", Output);

            driver.Swipe(new Vector2(-2.7f, -0.5f), new Vector2(2.7f, -0.5f), 0.3f);
            driver.Wait(0.6f);
            Assert.Contains("[Analytics] CustomEvent Win Level=5", Output);
            Assert.Null(Find("Boss(Clone)"));
        }
    }
}
