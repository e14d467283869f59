/*
 * Plays the game from its menu through the driver and checks what the scene, the HUD, PlayerPrefs
 * and the console show. The tests cover sound, pause, the level banner, the tutorial, cuts,
 * quests, failing and winning. Hold places the plain ball and the power-ups, swipes cut the board,
 * and waits let the animations run. A cut drops the board piece without the plain ball, and the
 * power-ups in that piece fill the quest in order. Analytics and Facebook calls are checked by the
 * lines they write to the captured console.
 */
using System.Linq;
using Assets.Scripts.Widgets;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game's jobs, started by the Launcher and played through the example's driver.
    /// </summary>
    public class GameTests : EngineTest
    {
        /// <summary>
        /// The HUD bar's fill amount, read as the share of the board cut away: 0.5 after half is
        /// cut.
        /// </summary>
        private static float Progress => Find("Bar").GetComponent<Image>().fillAmount;

        [Fact]
        public void MenuShowsTheSavedSoundIconAndTheSwitchIsKept()
        {
            var driver = new Driver();
            Assert.NotNull(Find("Start"));
            Assert.NotNull(Find("Sound"));
            Assert.Null(Find("Mute"));

            driver.Click("SwitchAudio");
            Assert.NotNull(Find("Mute"));
            Assert.Null(Find("Sound"));
            Assert.Equal(0, AudioListener.volume);

            // Reloading the prefs and building a new driver shows that the mute choice was saved,
            // not just held in memory.
            PlayerPrefs.Reload();
            new Driver();
            Assert.NotNull(Find("Mute"));
            Assert.Equal(0, AudioListener.volume);
        }

        [Fact]
        public void PauseAndResumeReachAnalytics()
        {
            var driver = new Driver();
            driver.Wait(0.1f);
            driver.Execute("pause");
            driver.Execute("resume");

            // The count covers every ActivateApp line written since the test began.
            Assert.Equal(2, Output.Split("[Facebook] ActivateApp").Length - 1);
        }

        [Fact]
        public void StartingALevelShowsTheBoardTheBallsAndTheQuest()
        {
            var driver = StartLevel(2);

            Assert.Contains("[Analytics] CustomEvent Start Level=2", Output);
            Assert.Null(Find("MainMenuWindow(Clone)"));
            Assert.NotNull(Find("Desk"));
            Assert.NotNull(Find("Ball(Clone)"));
            Assert.NotNull(Find("PowerupBlue(Clone)"));
            var hud = Find("HudWindow(Clone)").GetComponent<HudWidget>();
            // Level 2's quest is blue, then green. The third slot is hidden, and the target marker
            // sits at 20% of its parent's width.
            Assert.Equal(hud.Blue, hud.Quests[0].Back.color);
            Assert.Equal(hud.Green, hud.Quests[1].Back.color);
            Assert.False(hud.Quests[2].gameObject.activeSelf);
            Assert.Equal(0.2f * hud.TargetParent.sizeDelta.x, hud.Target.anchoredPosition.x, 3);

            driver.Wait(5);
            foreach (var ball in new[] { Find("Ball(Clone)"), Find("PowerupBlue(Clone)") })
            {
                // After 5 s both balls still move at speed 2 and stay within the 5 by 5 board,
                // minus a margin.
                Assert.Equal(2, ball.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
                Assert.InRange(ball.transform.position.x, -2.25f, 2.25f);
                Assert.InRange(ball.transform.position.y, -2.25f, 2.25f);
            }
        }

        [Fact]
        public void ATouchSkipsTheBanner()
        {
            PlayerPrefs.SetInt("PlayerLevel", 2);
            var driver = new Driver();
            driver.Click("Start");
            driver.Wait(0.2f);
            Assert.Equal("2", Find("Level").GetComponent<Text>().text);
            Assert.Null(Find("Desk"));

            // A click on Control skips the banner at once, without waiting for its timer.
            driver.Click("Control");
            Assert.NotNull(Find("Desk"));
        }

        [Fact]
        public void EveryFifthLevelsBannerReadsBoss()
        {
            PlayerPrefs.SetInt("PlayerLevel", 5);
            var driver = new Driver();
            driver.Click("Start");
            driver.Wait(0.5f);

            Assert.Equal("Boss!", Find("Level").GetComponent<Text>().text);
        }

        [Fact]
        public void TheTutorialShowsTheCutUntilTheFirstCut()
        {
            var driver = StartLevel(1);
            var finger = Find("Finger");
            var before = finger.transform.position;
            driver.Wait(0.5f);
            Assert.NotEqual(before, finger.transform.position);
            Assert.NotNull(Find("TutorialLine(Clone)"));

            // The first cut removes the finger and the tutorial line in the same call, with no
            // wait.
            driver.Swipe(new Vector2(0, -3), new Vector2(0, 3), 0.3f);
            Assert.Null(Find("Finger"));
            Assert.Null(Find("TutorialLine(Clone)"));
        }

        /// <summary>
        /// With green before blue in level 3's first pass, the tutorial's first cut breaks the quest.
        /// </summary>
        [Fact]
        public void TheTutorialEndsWhenItsFirstCutBreaksTheQuest()
        {
            // Inserts one green iteration at the head of level 3's first pass in the JSON, so the
            // quest begins with green. The shipped file is put back afterwards.
            WithResource("ProgressionConfigDb.json", json => json.Replace("{\"LevelValue\":3,\"Level\":[{\"Iteration\":[",
                "{\"LevelValue\":3,\"Level\":[{\"Iteration\":[{\"BallType\":\"Green\",\"BallCountInOneTime\":1},"), () =>
            {
                var driver = StartLevel(3);
                driver.Swipe(new Vector2(-2.7f, 0), new Vector2(2.7f, 0), 0.3f);
                driver.Wait(3);

                Assert.NotNull(Find("Start"));
                Assert.Null(Find("Finger"));
            });
        }

        [Fact]
        public void ACutDropsThePieceWithoutThePlainBall()
        {
            var driver = StartLevel(1);
            Hold("Ball(Clone)", new Vector2(-1, 0));
            // The ball at x = -1 keeps the left half, so the right half falls and the progress
            // reads 0.5.
            driver.Swipe(new Vector2(0, -3), new Vector2(0, 3), 0.3f);
            driver.Wait(0.5f);

            Assert.Equal(0.5f, Progress, 2);
            var pieces = Engine.SceneObjects.Where(o => o.name == "Desk").ToList();
            Assert.Equal(2, pieces.Count);
            // One Desk is the falling piece, under a parent whose Rigidbody2D moves down; the
            // other stays at the origin.
            Assert.Contains(pieces, p => p.transform.parent != null && p.transform.parent.GetComponent<Rigidbody2D>().velocity.y < 0);
            Assert.Contains(pieces, p => p.transform.position == Vector3.zero);

            driver.Wait(3);
            Assert.Single(Engine.SceneObjects, o => o.name == "Desk");
        }
    
        [Fact]
        public void PowerUpsInTheFallenPieceFlyToTheNextQuestSlot()
        {
            var driver = StartLevel(2);
            Hold("Ball(Clone)", new Vector2(1.5f, 0));
            Hold("PowerupBlue(Clone)", new Vector2(-1.5f, 0));
            // The cut at x = -0.5 drops the left strip with blue at -1.5 into the first quest
            // slot, blue.
            driver.Swipe(new Vector2(-0.5f, -3), new Vector2(-0.5f, 3), 0.3f);

            Assert.Null(Find("PowerupBlue(Clone)"));
            var fx = Find("PowerUpFxBlue(Clone)");
            var slot = Find("HudWindow(Clone)").GetComponent<HudWidget>().Quests[0];
            Assert.True(slot.ParticleSystem.gameObject.activeSelf);
            // The slot's position is taken as a screen point and turned into the world point the
            // effect flies toward.
            var target = Find("Camera(Clone)").GetComponent<Camera>().ScreenToWorldPoint(slot.transform.position);
            var distance = Vector2.Distance(fx.transform.position, target);
            driver.Wait(0.3f);
            Assert.True(Vector2.Distance(fx.transform.position, target) < distance);
            driver.Wait(1);
            Assert.True(fx == null);
            Assert.DoesNotContain("CustomEvent Fail", Output);
        }

        [Fact]
        public void CuttingThroughABallFailsBackToTheMenu()
        {
            var driver = StartLevel(2);
            Hold("Ball(Clone)", new Vector2(-1, 0));
            Hold("PowerupBlue(Clone)", new Vector2(1.5f, 1.5f));
            // The cut at x = -1 passes through the plain ball at (-1, 0), which fails the level
            // with time slowed. Time comes back to 1 once the menu returns.
            driver.Swipe(new Vector2(-1, -3), new Vector2(-1, 3), 0.3f);

            Assert.Contains("[Analytics] CustomEvent Fail Square=1.0, Level=2, BallsCount=2", Output);
            Assert.True(Time.timeScale < 1);
            driver.Wait(1.5f);
            Assert.NotNull(Find("Start"));
            Assert.Null(Find("Desk"));
            Assert.Null(Find("Ball(Clone)"));
            Assert.Equal(1, Time.timeScale);
        }

        /// <summary>
        /// Level 4 wants red, then blue, each on its own: blue first breaks the order, both at once the group size.
        /// </summary>
        [Theory]
        [InlineData(1.5f)]
        [InlineData(-2)]
        public void APowerUpOutOfTheQuestsOrderShowsTheCrossAndFails(float redX)
        {
            // With redX 1.5 red stays with the ball and blue falls alone before red. With redX -2
            // red and blue fall together in the left strip.
            var driver = StartLevel(4);
            Hold("Ball(Clone)", new Vector2(1.5f, 0));
            Hold("PowerupRed(Clone)", new Vector2(redX, 1.5f));
            Hold("PowerupBlue(Clone)", new Vector2(-1.5f, 0));
            driver.Swipe(new Vector2(-0.5f, -3), new Vector2(-0.5f, 3), 0.3f);
            driver.Wait(1.7f);

            Assert.True(Find("HudWindow(Clone)").GetComponent<HudWidget>().Quests[0].Cancel.activeSelf);
            driver.Wait(1);
            Assert.NotNull(Find("Start"));
            // A failed level isn't advanced in PlayerLevel.
            Assert.Equal(4, PlayerPrefs.GetInt("PlayerLevel"));
        }

        [Fact]
        public void BelowTheTargetTheRestFillsTheBoardAndTheLastPassNeedsTheWholeQuest()
        {
            var driver = StartLevel(2);
            Hold("Ball(Clone)", new Vector2(1.5f, 1.5f));
            Hold("PowerupBlue(Clone)", new Vector2(-1.5f, 0));
            driver.Swipe(new Vector2(-0.5f, -3), new Vector2(-0.5f, 3), 0.3f);
            driver.Swipe(new Vector2(0.8f, -3), new Vector2(0.8f, 3), 0.3f);
            // Three cuts leave only the piece around the ball at (1.5, 1.5). Blue has gone to its
            // slot, and the progress reaches 1.
            driver.Swipe(new Vector2(-2.7f, 0.8f), new Vector2(2.7f, 0.8f), 0.3f);
            driver.Wait(1.5f);

            var board = Engine.SceneObjects.Single(o => o.name == "Desk" && o.transform.parent == null);
            // The remaining piece was below the target, so the board is back to its full 5 by 5.
            Assert.Equal(5, board.GetComponent<Renderer>().bounds.size.x, 2);
            Assert.Equal(5, board.GetComponent<Renderer>().bounds.size.y, 2);
            Assert.Equal(1, Progress, 2);

            Hold("Ball(Clone)", new Vector2(1.5f, 1.5f));
            // Green sits with the ball, so no cut drops it. The quest is never finished on this
            // last pass, which ends in the menu without a win.
            Hold("PowerupGreen(Clone)", new Vector2(2, 2));
            driver.Swipe(new Vector2(0.8f, -3), new Vector2(0.8f, 3), 0.3f);
            driver.Swipe(new Vector2(-2.7f, 0.8f), new Vector2(2.7f, 0.8f), 0.3f);
            driver.Wait(1.5f);
            Assert.NotNull(Find("Start"));
            Assert.DoesNotContain("CustomEvent Win", Output);
        }

        [Fact]
        public void TheLastCutWithTheQuestDoneWinsAndTheNextLevelStarts()
        {
            var driver = StartLevel(1);
            Hold("Ball(Clone)", new Vector2(-1, 0));
            driver.Swipe(new Vector2(0, -3), new Vector2(0, 3), 0.3f);
            driver.Swipe(new Vector2(-0.5f, -3), new Vector2(-0.5f, 3), 0.3f);
            // Cuts at x = 0, -0.5 and -1.4 leave the strip from -1.4 to -0.5 around the ball, and
            // the win is logged at once.
            driver.Swipe(new Vector2(-1.4f, 3), new Vector2(-1.4f, -3), 0.3f);

            Assert.Contains("[Analytics] CustomEvent Win Level=1", Output);
            driver.Wait(1.2f);
            Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
            var level = Find("Level").GetComponent<Text>();
            // PlayerLevel is already 2 while the banner still shows 1; the banner shows 2 only
            // after 2.5 s more.
            Assert.Equal("1", level.text);
            driver.Wait(2.5f);
            Assert.Equal("2", level.text);
            driver.Wait(1.5f);
            Assert.Null(Find("WinWindow(Clone)"));
            // Once the win window has gone, level 2's blue power-up is on the board.
            Assert.NotNull(Find("PowerupBlue(Clone)"));
        }
    }
}
