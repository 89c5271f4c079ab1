/*
 * End-to-end tests that each build a fresh Play run with chosen saved progress and served
 * settings, drive it with text commands such as waits, clicks, presses and drags, and then check
 * the current state name, the printed console text, the screen listing, saved prefs and the
 * recorded sounds. The helpers below turn saved progress into a prefs seed and hold the shot
 * sequences that several level tests reuse. A test that needs two setups opens two Play runs in
 * turn; each run starts from wiped prefs, so nothing carries over between them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Common.Managers;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Enemies;
using Gameplay.Player;
using Gameplay.Rules;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Tests
{
    /// <summary>One test a job of the game, each played through the example's world and loop.</summary>
    public class JobTests
    {
        /// <summary>
        /// Seeds the two progress prefs that the level and failure tests read back. For example,
        /// Progress(0, 1) starts on level 1 with one failure already counted, so two lost runs
        /// bring the count to 3.
        /// </summary>
        private static Dictionary<string, int> Progress(int levelsFinished, int failures = 0)
        {
            return new Dictionary<string, int> { { "levelsFinished", levelsFinished }, { "failures-for-current-level", failures } };
        }

        /// <summary>
        /// Three aimed shots and one straight shot, each drag an offset from the stick centre; the
        /// ad test asserts SuccessState right after this sequence on level 1.
        /// </summary>
        private static void ShootAllTargets(Play play)
        {
            play.Shoot("0 40");
            play.Shoot("-100 0");
            play.Shoot("100 0");
            play.Shoot();
        }

        /// <summary>
        /// Shoots far downward until the game leaves GameplayState, waiting 1.5 s after each
        /// release; the cap of 12 shots ends the loop even if the level never does.
        /// </summary>
        private static void MissUntilOutOfArrows(Play play)
        {
            for (int shot = 0; shot < 12 && play.State == "GameplayState"; shot++)
            {
                play.Shoot("0 -300", 1.5f);
            }
        }

        [Fact]
        public void Start_CountsTheSessionDownloadsSettingsAndShowsTheTitleAfterEightSeconds()
        {
            // At 7 s the game is still loading, yet the session has already been counted and
            // notifications printed; by 8.5 s the title shows.
            using (var play = new Play())
            {
                play.Do("wait 7");
                Assert.Equal("LoadingState", play.State);
                Assert.Equal(1, PlayerSession.GetSessionNo());
                Assert.Contains("[notification]", play.Printed);

                play.Do("wait 1.5");
                Assert.Equal("TitleState", play.State);
                // There are five notification lines and the first is the cancel line, so earlier
                // notifications are cancelled before the four new ones are scheduled.
                var notifications = play.Printed.Split(Environment.NewLine).Where(l => l.StartsWith("[notification]")).ToList();
                Assert.Equal("[notification] earlier notifications cancelled", notifications[0]);
                Assert.Equal(5, notifications.Count);
            }
            // With the ad test fill switched on, the title is reached after 0.5 s instead of the 8
            // s of the first run.
            using (var play = new Play())
            {
                Heyzap.HeyzapAds.SetTestFill(true);
                play.Do("wait 0.5");
                Assert.Equal("TitleState", play.State);
            }
        }

        [Fact]
        public void Title_ButtonsMuteOpenCountAndTheAdTestsShowInDeveloperMode()
        {
            // Developer mode is what puts adTestsButton on the title; the second run, without it,
            // checks that the button is absent.
            using (var play = new Play(developer: true))
            {
                play.Do("wait 9");
                Assert.True(Manager.Get<MusicManager>().IsPlaying());
                Assert.NotNull(GameObject.Find("CrosspromoIcon(Clone)"));

                // Clicks run in order within one Do, and each must find its button or the run
                // fails.
                play.Do("click soundOnOffButton", "click seeOtherGamesButton", "click achievementsButton", "click adTestsButton");
                float volume;
                // Muting through the sound button leaves the main mixer volume at -80.
                Manager.Get<MixersManager>().mixer.GetFloat("MainVolume", out volume);
                Assert.Equal(-80f, volume);
                Assert.Contains("[open] https://play.google.com/store/apps/developer", play.Printed);
                Assert.Contains(play.host.NewLog("Stats"), l => l.Contains("see other games"));
                Assert.Contains("[social] achievements view", play.Printed);
                Assert.Contains("[heyzap] mediation test suite", play.Printed);

                play.Do("click startButton");
                Assert.Equal("ChooseLevelState", play.State);
            }
            using (var play = new Play())
            {
                play.Do("wait 9");
                Assert.DoesNotContain(play.Screen, l => l.Contains("adTestsButton"));
            }
        }

        [Fact]
        public void LevelChoice_ListsSavedProgressAndLoadsTheChosenLevel()
        {
            // Progress(1) marks level 1 finished, so the list shows 1 as finished, 2 as available,
            // and 3 as blocked text with no button.
            using (var play = new Play(Progress(1)))
            {
                // Return on the level list goes back to the title, and start opens the list again.
                play.Do("wait 9", "click startButton", "click returnButton");
                Assert.Equal("TitleState", play.State);

                play.Do("click startButton");
                Assert.Contains("  button finished [1]", play.Screen);
                Assert.Contains("  button available [2]", play.Screen);
                Assert.Contains("  text blocked: 3", play.Screen);

                // Choosing level 2 loads its scenery and, one second later, shows its rules.
                play.Do("click 2", "wait 1");
                Assert.Equal("DisplayRulesState", play.State);
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<Scenery>());
            }
        }

        [Fact]
        public void LevelStart_ShowsSavedBestAndFriendsTimesAndOffersRankingsPlayAndBack()
        {
            // Progress(3) makes level 4 the next level; its saved best time is set after the list
            // is open and before level 4 is clicked.
            using (var play = new Play(Progress(3)))
            {
                play.Do("wait 9", "click startButton");
                PlayerPrefs.SetFloat("LEADERBOARD_ID_LEVEL_4", 37.2f);
                play.Do("click 4");
                Assert.Equal("StartLevelState", play.State);
                // The saved 37.2 seconds shows as 00:37.
                Assert.Contains("  text playerScoreText: 00:37", play.Screen);

                play.Do("click rankingsButton", "click backToMapButton");
                Assert.Contains("[social] leaderboard view", play.Printed);
                Assert.Equal("ChooseLevelState", play.State);

                // A reported score of 41500 then shows as 00:41 for both the player and the best
                // time, so scores are reported in milliseconds. With no friends' score, the
                // friends' text is left out.
                Social.ReportScore(41500, "LEADERBOARD_ID_LEVEL_4", ok => { });
                play.Do("click 4");
                Assert.Contains("  text playerScoreText: 00:41", play.Screen);
                Assert.Contains("  text bestScoreText: 00:41", play.Screen);
                Assert.DoesNotContain(play.Screen, l => l.Contains("friendScoreText"));

                // Play on the level-start screen leads on to the rules screen.
                play.Do("click playButton", "wait 1");
                Assert.Equal("DisplayRulesState", play.State);
            }
        }

        [Fact]
        public void PlayALevel_PlacesThePlayerSpawnsTargetsAndShowsTheHud()
        {
            using (var play = new Play(Progress(1)))
            {
                // Level 2 needs 200 points within 45 seconds and has wind, as its rules screen
                // lists.
                play.Do("wait 9", "click startButton", "click 2", "wait 1");
                Assert.Contains("  text levelText: 2", play.Screen);
                Assert.Contains("  text ruleText: Get 200 points", play.Screen);
                Assert.Contains("  text ruleText: You have 45 seconds", play.Screen);
                Assert.Contains("  text windRuleText: Mind the wind", play.Screen);

                // Three seconds after the start click, the timer reads 00:03 and the points start
                // at 0 out of 200.
                play.Do("click startButton", "wait 3");
                Assert.Equal("GameplayState", play.State);
                Assert.Contains("  text pointsText: 0 / 200", play.Screen);
                Assert.Contains("  text whiteTimerText: 00:03", play.Screen);
                // The player stands above the scenery's position for the level, raised by its
                // heightAboveGround.
                var player = UnityEngine.Object.FindObjectOfType<Gameplay.Player.Player>();
                var stand = UnityEngine.Object.FindObjectOfType<Scenery>().GetPlayerPositionTransformForLevelNo(2).position;
                Assert.Equal(stand + Vector3.up * player.heightAboveGround, player.transform.position);
                Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Enemy>());
            }
        }

        [Fact]
        public void AimAndShoot_TurnsZoomsFliesHitsAndCountsDown()
        {
            using (var play = new Play())
            {
                play.PlayLevel(1);
                var camera = Camera.main;
                var weapon = UnityEngine.Object.FindObjectOfType<PlayerWeapon>();
                // Holding and dragging 400 to the right for 0.6 s zooms the camera below its 60
                // degree view, turns the crossbow between 20 and 30 degrees and shows the
                // crosshair.
                play.Do("press", "drag 400 0", "wait 0.6");
                Assert.True(camera.fieldOfView < 60f);
                Assert.InRange(weapon.weaponTransform.localEulerAngles.y, 20f, 30.01f);
                Assert.True(UnityEngine.Object.FindObjectOfType<PlayerCrosshair>().crosshairImage.color.a > 0f);

                // The first aimed arrow lands in the rock, where its hole is parented. The second,
                // straight shot hits a target, so after two shots the screen shows 6 arrows, 1 of
                // 3 kills and a hit marker, and a wooden hit sound with a position plays.
                play.Do("release", "wait 2");
                Assert.Equal("Rock", GameObject.Find("BulletHole(Clone)").transform.parent.name);
                play.Shoot(null, 1f);
                Assert.Contains("  text arrowsText: x6", play.Screen);
                Assert.Contains("  text killsText: 1 / 3", play.Screen);
                Assert.Contains("  hit camera", play.Screen);
                Assert.Contains("HIT_WOOD positioned", play.Sounds());

                // Another straight shot makes a line marked (dead) appear on the screen.
                play.Shoot(null, 1f);
                Assert.Contains(play.Screen, l => l.Contains("(dead)"));
            }
        }

        [Fact]
        public void LevelEnd_WinSavesProgressAndReportsAchievementsAndLossGivesTheReason()
        {
            using (var play = new Play())
            {
                play.PlayLevel(1);
                // Three aimed shots, then ammo is cut to one, so the final shot wins the level
                // while also using the last arrow. The result is still success, and level 1 is
                // saved as finished.
                play.Shoot("0 40");
                play.Shoot("-100 0");
                play.Shoot("100 0");
                Manager.Get<RulesManager>().stats.remainingAmmo = 1;
                play.Shoot();
                Assert.Equal("SuccessState", play.State);
                Assert.Equal(1, PlayerPrefs.GetInt("levelsFinished"));
                IAchievement[] achievements = null;
                // The callback must run before the next line, or achievements would still be null
                // at the assertion.
                Social.LoadAchievements(a => achievements = a);
                Assert.Contains(achievements, a => a.id == "ACHIEVEMENT_ID_FINISHED_FIRST_LEVEL");

                // A restart replays level 1; removing every target then ends it with OUT OF
                // TARGETS one second later.
                play.Do("click restartButton", "wait 1", "click startButton");
                foreach (var target in UnityEngine.Object.FindObjectsOfType<Enemy>())
                {
                    target.Dispose();
                }
                play.Do("wait 1");
                Assert.Contains("  text reasonText: OUT OF TARGETS", play.Screen);
                play.Do("click backToMapButton");
                Assert.Equal("ChooseLevelState", play.State);
            }
            using (var play = new Play(Progress(1)))
            {
                play.PlayLevel(2);
                // The second run plays level 2 with 165 points banked, so the 35 points of the
                // next hit reach the 200 needed, as the 35 label and 200 / 200 show.
                Manager.Get<RulesManager>().stats.points = 165;
                play.Do("press", "wait 0.3", "release", "wait 0.1");
                // The arrow's sideways speed grows by more than 0.3 in 0.2 s of flight, the drift
                // that level 2's wind rule warns of.
                var arrow = UnityEngine.Object.FindObjectOfType<Arrow>().GetComponent<Rigidbody>();
                float sideways = arrow.velocity.x;
                play.Do("wait 0.2");
                Assert.True(arrow.velocity.x - sideways > 0.3f);

                play.Do("wait 0.5");
                Assert.Contains("  text pointsText: 200 / 200", play.Screen);
                Assert.Contains(play.Screen, l => l.StartsWith("  label 35 "));
                // Winning level 2 saves two levels finished, and the back button returns to the
                // list.
                play.Do("wait 1", "click backToMapButton");
                Assert.Equal(2, PlayerPrefs.GetInt("levelsFinished"));
                Assert.Equal("ChooseLevelState", play.State);

                // Replaying level 2 and waiting 46 s runs past its 45 second limit, so it fails
                // with OUT OF TIME; restart reopens the level 2 rules.
                play.Do("click 2", "wait 1", "click startButton", "wait 46");
                Assert.Equal("FailureState", play.State);
                Assert.Contains("  text reasonText: OUT OF TIME", play.Screen);
                play.Do("click restartButton", "wait 1");
                Assert.Contains("  text levelText: 2", play.Screen);
            }
        }

        [Fact]
        public void Pause_FreezesAndReturnRestartAndQuitLeaveIt()
        {
            using (var play = new Play())
            {
                play.PlayLevel(1);
                // Pausing sets the time scale to 0, and return restores a positive one.
                play.Do("click pauseButton");
                Assert.Equal("PauseState", play.State);
                Assert.Equal(0f, Time.timeScale);

                play.Do("click returnButton");
                Assert.Equal("GameplayState", play.State);
                Assert.True(Time.timeScale > 0f);

                // Restart from the pause menu reloads the scenery, checked in the printed log
                // after the last PauseState entry. Level 1 then opens on its tutorial.
                play.Do("click pauseButton", "click restartButton", "wait 1");
                Assert.Contains("[state] LoadSceneryState", play.Printed.Split("PauseState").Last());
                Assert.Equal("TutorialState", play.State);

                // Quit from the pause menu goes straight back to the level list.
                play.Do("click startButton", "click pauseButton", "click quitButton");
                Assert.Equal("ChooseLevelState", play.State);
            }
        }

        [Fact]
        public void Success_RankedPlayShowsItsTimeReachesTheLeaderboardAndTheRateUsReminderComesFirst()
        {
            using (var play = new Play(Progress(3)))
            {
                // Level 4 is won after 30 s of play; its time shows as 00:3x and reaches the
                // leaderboard as about 30000, inside 29000 to 32000.
                play.Do("wait 9", "click startButton", "click 4", "click playButton", "wait 1", "click startButton", "wait 30");
                Assert.Equal("SuccessState", play.State);
                Assert.Contains(play.Screen, l => l.StartsWith("  text timeText: 00:3"));
                long best = 0;
                Manager.Get<SocialPlatformManager>().social.LoadBestScore("LEADERBOARD_ID_LEVEL_4", score => best = score.value);
                Assert.InRange(best, 29000, 32000);

                // Next level goes first to the rate-us screen, since the default reminder is due
                // after level 4. Returning from it goes to the list and leaves the game unrated.
                play.Do("click leadershipsButton", "click nextLevelButton");
                Assert.Contains("[social] leaderboard view", play.Printed);
                Assert.Equal("RateUsState", play.State);
                play.Do("click returnButton");
                Assert.Equal("ChooseLevelState", play.State);
                Assert.Equal(0, PlayerPrefs.GetInt("ratedAlreadyPrefID"));
            }
        }

        [Fact]
        public void RateUs_HighRatingOpensTheStoreAndLowRatingSendsFeedback()
        {
            // Sets the first reminder to level 1, so it shows after winning level 1.
            const string settings = "{\"rateusreminder.firstlevel\": 1}";
            using (var play = new Play(settings: settings))
            {
                play.PlayLevel(1);
                ShootAllTargets(play);
                // Four stars open the store page and mark the game rated; one second later, level
                // 2's rules show.
                play.Do("click nextLevelButton", "click star4");
                Assert.Contains("[open] market://details?id=com.example.crossbow", play.Printed);
                Assert.Equal(1, PlayerPrefs.GetInt("ratedAlreadyPrefID"));
                play.Do("wait 1");
                Assert.Contains("  text levelText: 2", play.Screen);
            }
            using (var play = new Play(settings: settings))
            {
                play.PlayLevel(1);
                ShootAllTargets(play);
                // Three stars lead to the feedback screen instead, and returning goes back to the
                // rating screen.
                play.Do("click nextLevelButton", "click star3");
                Assert.Equal("FeedbackState", play.State);
                play.Do("click returnButton");
                Assert.Equal("RateUsState", play.State);

                play.Do("click star3");

                // The feedback reaches the settings server asynchronously, so the test polls every
                // 20 ms for up to 3 s before checking it. Sending feedback also marks the game
                // rated.
                play.Do("type Too hard to aim", "click sendButton");
                var clock = Stopwatch.StartNew();
                while (play.server.Feedback.Count == 0 && clock.ElapsedMilliseconds < 3000)
                {
                    System.Threading.Thread.Sleep(20);
                }
                Assert.Equal(new[] { "Too hard to aim" }, play.server.Feedback);
                Assert.Equal(1, PlayerPrefs.GetInt("ratedAlreadyPrefID"));
                play.Do("wait 1");
                Assert.Contains("  text levelText: 2", play.Screen);
            }
        }

        [Fact]
        public void Failure_OffersSkipAfterThreeFailuresAndSkipLoadsTheNextLevel()
        {
            // This run has no settings server. Starting with one failure, the first lost run makes
            // two failures, which is not enough for a skip.
            using (var play = new Play(Progress(0, 1), withServer: false))
            {
                play.PlayLevel(1);
                MissUntilOutOfArrows(play);
                Assert.Equal("FailureState", play.State);
                Assert.Contains("  text reasonText: OUT OF AMMO", play.Screen);
                Assert.DoesNotContain(play.Screen, l => l.Contains("skipButton"));

                // The second loss brings the count to 3, and the skip button appears.
                play.Do("click restartButton", "wait 1", "click startButton");
                MissUntilOutOfArrows(play);
                Assert.Equal(3, PlayerPrefs.GetInt("failures-for-current-level"));
                Assert.Contains("  button skipButton [Skip]", play.Screen);

                // Skip leads to the rewarded-ad prompt, and return goes back to the failure
                // screen.
                play.Do("click skipButton");
                Assert.Equal("PreRewardedAdState", play.State);
                play.Do("click returnButton");
                Assert.Equal("FailureState", play.State);
                // Without an ad fill, accepting leaves the prompt up, with no waiting text and no
                // progress saved.
                play.Do("click skipButton", "click okButton", "wait 1");
                Assert.Equal("PreRewardedAdState", play.State);
                Assert.Equal(0, PlayerPrefs.GetInt("levelsFinished"));
                Assert.DoesNotContain(play.Screen, l => l.Contains("waitingText"));

                // With the test fill on, the ad plays and the level counts as finished, opening
                // level 2's rules.
                Heyzap.HeyzapAds.SetTestFill(true);
                play.Do("click okButton", "wait 1");
                Assert.Equal(1, PlayerPrefs.GetInt("levelsFinished"));
                Assert.Equal("DisplayRulesState", play.State);
                Assert.Contains("  text levelText: 2", play.Screen);
            }
        }

        [Fact]
        public void RemoteSettings_ServedTextsAreScheduledAndAMissingOneKeepsItsEmptyDefault()
        {
            // The served text replaces the one-day notification and is scheduled for tomorrow. The
            // seven-day text still prints, while the three-day text does not, because its removed
            // key leaves an empty default.
            using (var play = new Play(settings: "{\"localnotification.retention.1day\": \"Come back and aim\"}", missing: "localnotification.retention.3day"))
            {
                play.Do("wait 9");
                Assert.Contains("[notification] " + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " Come back and aim", play.Printed);
                Assert.Contains("A week without a shot?", play.Printed);
                Assert.DoesNotContain("The targets are back", play.Printed);
            }
        }

        [Fact]
        public void Ads_TheTitleAsksForAnInterstitialOnlyWhenTheSettingsAllowIt()
        {
            // The first run uses tr-TR, whose number and casing rules differ from the invariant
            // culture; the finally block restores the culture for later tests.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
            try
            {
                using (var play = new Play(settings: "{\"ad.title.probability\": 1, \"ad.success.probability\": 1}"))
                {
                    play.PlayLevel(1);
                    // Title ad probability 1 makes the title ask for an interstitial, which fails
                    // without a fill.
                    Assert.Contains(play.host.NewLog("Heyzap"), l => l.Contains("interstitial title: failed"));

                    ShootAllTargets(play);
                    Assert.Equal("SuccessState", play.State);
                    // The success interstitial is not requested on entering SuccessState, only
                    // within the next 0.3 s.
                    Assert.DoesNotContain(play.host.NewLog("Heyzap"), l => l.Contains("interstitial success"));
                    play.Do("wait 0.3");
                    Assert.Contains(play.host.NewLog("Heyzap"), l => l.Contains("interstitial success: failed"));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // With the default settings, the title asks for no interstitial.
            using (var play = new Play())
            {
                play.Do("wait 9");
                Assert.DoesNotContain(play.host.NewLog("Heyzap"), l => l.Contains("interstitial title"));
            }
        }

        [Fact]
        public void Sound_HitsSoundByTheirSurfaceAndTheMusicStopsWhenALevelLoads()
        {
            using (var play = new Play())
            {
                // Music plays on the level list and stops once level 1 starts, which plays the
                // tutorial opening sound.
                play.Do("wait 9", "click startButton");
                Assert.True(Manager.Get<MusicManager>().IsPlaying());
                play.Do("click 1", "wait 1", "click startButton");
                Assert.False(Manager.Get<MusicManager>().IsPlaying());
                Assert.Contains("open-tutorial", play.Sounds());

                // The first two straight shots hit dirt and then wood, and both sounds have a
                // position.
                play.Shoot();
                play.Shoot();
                Assert.Equal(new[] { "HIT_DIRT positioned", "HIT_WOOD positioned" }, play.Sounds().Where(s => s.StartsWith("HIT_")));
                // Shots 3 to 6 miss downward, and no reload sound plays until the sixth has been
                // fired.
                for (int shot = 3; shot <= 6; shot++)
                {
                    Assert.DoesNotContain("crossbow-reload", play.Sounds());
                    play.Shoot("0 -300", 1f);
                }
                Assert.Contains("crossbow-reload", play.Sounds());

                // Pressing a button scales it to 1.1; releasing brings it back to 1 and plays the
                // click sound last.
                var button = GameObject.Find("pauseButton");
                Engine.PointerDown(button);
                Assert.Equal(1.1f, button.transform.localScale.x, 3);
                Engine.PointerUp(button);
                Assert.Equal(1f, button.transform.localScale.x, 3);
                Assert.Equal("button-click", play.Sounds().Last());
            }
        }
    }
}
