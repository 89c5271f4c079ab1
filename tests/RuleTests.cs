/*
 * Tests that start a Play run, wait until its managers exist, and then call the managers and
 * components directly, setting stats or objects by hand to reach one branch at a time. Helpers
 * build bare targets, movements and paths, and turn points in the player's local space into world
 * points, so positions follow wherever the level put the player.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using Common.Utils;
using Common.Waterfall;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Enemies;
using Gameplay.Enemies.Movements;
using Gameplay.Player;
using Gameplay.Rules;
using Gameplay.States;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// A bare target on the Enemy layer with the given tag, a 2 by 2 box, and its sweet spot at
        /// its own centre.
        /// </summary>
        private static Enemy NewTarget(string tag = "Wood")
        {
            var go = new GameObject("TestTarget");
            go.layer = LayerMask.NameToLayer("Enemy");
            go.tag = tag;
            go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
            var enemy = go.AddComponent<Enemy>();
            enemy.bestTargetTransform = new GameObject("SweetSpot").transform;
            enemy.bestTargetTransform.SetParent(go.transform, false);
            return enemy;
        }

        /// <summary>
        /// Each movement lives on its own object, passed to Engine.MarkPrefab before a target uses
        /// it.
        /// </summary>
        private static T NewMovement<T>() where T : EnemyMovement
        {
            var go = new GameObject(typeof(T).Name);
            var movement = go.AddComponent<T>();
            Engine.MarkPrefab(go);
            return movement;
        }

        private static Path NewPath(params Vector3[] points)
        {
            return new Path { points = points.ToList() };
        }

        /// <summary>
        /// Turns a point in the player's local space into world space.
        /// </summary>
        private static Vector3 Local(Vector3 point)
        {
            return MonoBehaviourSingleton<Gameplay.Player.Player>.get.transform.TransformPoint(point);
        }

        [Fact]
        public void Rules_WinAndLoseAreCheckedInListOrderAndTheFirstMetLoseRuleGivesTheReason()
        {
            using (var play = new Play())
            {
                play.Do("wait 1");
                // A default config with canDie set yields the lose rules in the order out of ammo,
                // die, out of targets.
                var level = new LevelConfig { canDie = true, winRule = new SerializedLevelWinRule(), loseRule = new SerializedLevelLoseRule() };
                var lose = level.GetLoseRules();
                Assert.Equal(new[] { typeof(OutOfAmmoRule), typeof(DieRule), typeof(OutOfTargetsRule) }, lose.Select(r => r.GetType()));

                var rules = Manager.Get<RulesManager>();
                rules.InitializeWithRules(level.GetWinRules(), lose);
                // With one target left, neither a win rule nor a lose rule is met.
                rules.stats.remainingTargets = 1;
                Assert.False(rules.CheckWinRules());
                Assert.False(rules.CheckLoseRules());

                // With no targets and no hp, the die rule is the first met in list order, so its
                // text is given. Once ammo is also 0, the out-of-ammo rule comes first and gives
                // the reason.
                rules.stats.remainingTargets = 0;
                rules.stats.hp = 0;
                Assert.Equal("YOU DIED", rules.GetLoseDescription());
                rules.stats.remainingAmmo = 0;
                // One kill with no targets left meets the win rules.
                rules.stats.kills = 1;
                Assert.True(rules.CheckWinRules());
                Assert.Equal("OUT OF AMMO", rules.GetLoseDescription());

                // A 2 s OutOfTimeRule used as a win rule counts as a score rule; it is met after
                // 2.1 s but not after 1 s.
                var timed = new OutOfTimeRule { time = 2 };
                rules.InitializeWithRules(new List<Rule> { timed }, new List<Rule>());
                Assert.True(rules.HasScoreRules());
                play.Do("wait 1");
                Assert.False(rules.CheckWinRules());
                play.Do("wait 1.1");
                Assert.True(rules.CheckWinRules());
            }
        }

        [Fact]
        public void Points_FallWithTheDistanceFromTheSweetSpot()
        {
            using (var play = new Play())
            {
                play.Do("wait 1");
                var target = NewTarget();
                var spot = target.bestTargetTransform.position;
                // The samples step right along x from the sweet spot. 0.5 units gives half the
                // points, and 1.5 units, past the box's 1-unit half width, gives none.
                Assert.Equal(100, target.GetPointsForHitIn(spot));
                Assert.Equal(50, target.GetPointsForHitIn(spot + Vector3.right * 0.5f));
                Assert.Equal(0, target.GetPointsForHitIn(spot + Vector3.right * 1.5f));
            }
        }

        [Fact]
        public void Progress_OnlyTheNextLevelAdvancesFailuresCountForItAndSkipNeedsMoreFailuresOncePerDay()
        {
            using (var play = new Play(new Dictionary<string, int> { { "levelsFinished", 1 } }))
            {
                play.Do("wait 1");
                var levels = Manager.Get<LevelsManager>();
                var stats = new Stats();
                // Finishing level 1 again, with one level already finished, leaves the count at 1;
                // only finishing the next level advances it.
                levels.FinishedLevel(levels.GetConfigWithNo(1), stats);
                Assert.Equal(1, levels.levelsFinished);
                Assert.Equal(LevelsManager.LevelState.AVAIBLE, levels.GetStateFor(levels.GetConfigWithNo(2)));
                Assert.Equal(LevelsManager.LevelState.BLOCKED, levels.GetStateFor(levels.GetConfigWithNo(3)));
                // Only four levels exist, so level 5 has no config.
                Assert.Null(levels.GetConfigWithNo(5));

                // A failure on level 1 doesn't count toward level 2. Two level-2 failures aren't
                // enough, the third makes it skippable, and the already finished level 1 never is.
                levels.FailedLevel(levels.GetConfigWithNo(1));
                levels.FailedLevel(levels.GetConfigWithNo(2));
                levels.FailedLevel(levels.GetConfigWithNo(2));
                Assert.False(levels.IsSkippable(2));
                levels.FailedLevel(levels.GetConfigWithNo(2));
                Assert.True(levels.IsSkippable(2));
                Assert.False(levels.IsSkippable(1));

                // Skipping counts level 2 as finished. A second skip on the same day then needs
                // more than three failures on level 3.
                levels.SkipLevel(2);
                Assert.Equal(2, levels.levelsFinished);
                levels.FailedLevel(levels.GetConfigWithNo(3));
                levels.FailedLevel(levels.GetConfigWithNo(3));
                levels.FailedLevel(levels.GetConfigWithNo(3));
                Assert.False(levels.IsSkippable(3));
            }
        }

        [Fact]
        public void Movements_PlaceShowEaseWalkAndHandOutEnemies()
        {
            using (var play = new Play())
            {
                play.PlayLevel(1);
                var rules = Manager.Get<RulesManager>();

                // Each movement is set up by hand on its own object; the accumulated one holds the
                // still and pop-up movements.
                var still = NewMovement<StaticStartPointsEnemyMovement>();
                still.startPoints = new List<Vector3> { new Vector3(2, 5, 10) };
                var popUp = NewMovement<ShowHidePointsEnemyMovement>();
                popUp.startPoints = new List<Vector3> { new Vector3(-2, 5, 10) };
                popUp.visibleDurationFrom = popUp.visibleDurationTo = 1f;
                var slide = NewMovement<EaseBetweenPointsEnemyMovement>();
                slide.paths = new List<Path> { NewPath(new Vector3(5, 0, 12), new Vector3(0, 0, 12)) };
                slide.speed = 1f;
                slide.easeType = EaseType.InOutSine;
                var once = NewMovement<ShowEaseHideEnemyMovement>();
                once.paths = new List<Path> { NewPath(new Vector3(0, 0, 14), new Vector3(1, 0, 14)) };
                var walk = NewMovement<NavMeshEnemyMovement>();
                walk.paths = new List<Path> { NewPath(new Vector3(-4, 0, 16), new Vector3(-2, 0, 16)) };
                walk.speed = 2f;
                walk.disposeOnArrive = true;
                var arrive = NewMovement<NavMeshEnemyMovement>();
                arrive.disposeOnArrive = true;
                var mixed = NewMovement<AccumulatedEnemyMovement>();
                mixed.accumulatedMovements = new List<EnemyMovement> { still, popUp };

                // Eight bare targets are made. The two that share the accumulated movement get its
                // parts in order: still first, pop-up second.
                var targets = new[] { "still", "popUp", "slide", "once", "walk", "arrive", "mixedStill", "mixedPopUp" }.ToDictionary(n => n, n => NewTarget());
                targets["still"].AssignAndInitializeMovement(still);
                targets["popUp"].AssignAndInitializeMovement(popUp);
                targets["slide"].transform.position = Local(new Vector3(5, 0, 12));
                targets["slide"].AssignAndInitializeMovement(slide);
                targets["once"].AssignAndInitializeMovement(once);
                targets["walk"].AssignAndInitializeMovement(walk);
                targets["arrive"].AssignAndInitializeMovement(arrive);
                targets["mixedStill"].AssignAndInitializeMovement(mixed);
                targets["mixedPopUp"].AssignAndInitializeMovement(mixed);
                // A large target count keeps the level from ending while targets leave.
                rules.stats.remainingTargets = 100;
                // The still target is dropped from its start point at height 5 onto the ground
                // below, keeping its x.
                float ground = PhysicsUtils.FindGroundAtPos(Local(new Vector3(2, 5, 10))).y;
                Assert.Equal(Local(new Vector3(2, 0, 10)).x, targets["still"].transform.position.x, 3);
                Assert.Equal(ground, targets["still"].transform.position.y, 3);
                Assert.Equal(targets["still"].transform.position, targets["mixedStill"].transform.position);
                Assert.Equal(targets["popUp"].transform.position, targets["mixedPopUp"].transform.position);

                // After 2.2 s, the slide has eased to somewhere inside its path, at least 0.5 from
                // both ends. Destroyed targets compare equal to null: the pop-ups, visible for 1
                // s, are gone, as are the one-shot ease, the walker covering 2 units at speed 2,
                // and the pathless arrival.
                play.Do("wait 2.2");
                float from = Local(new Vector3(5, 0, 12)).x, to = Local(new Vector3(0, 0, 12)).x;
                Assert.InRange(targets["slide"].transform.position.x, Mathf.Min(from, to) + 0.5f, Mathf.Max(from, to) - 0.5f);
                Assert.True(targets["still"] != null && targets["mixedStill"] != null);
                Assert.True(targets["popUp"] == null && targets["mixedPopUp"] == null);
                Assert.True(targets["once"] == null);
                Assert.True(targets["walk"] == null && targets["arrive"] == null);
                // Five targets left, one each, so the count falls from 100 to 95.
                Assert.Equal(95, rules.stats.remainingTargets);
            }
        }

        [Fact]
        public void Spawner_CountsItsTargetsAndACurveMakesThemEndless()
        {
            using (var play = new Play())
            {
                play.PlayLevel(1);
                var rules = Manager.Get<RulesManager>();
                // Level 1 spawns three targets.
                Assert.Equal(3, rules.stats.remainingTargets);
                Assert.Equal(3, Object.FindObjectsOfType<Enemy>().Length);

                var spawner = Manager.Get<EnemiesSpawnersManager>();
                var level = Manager.Get<LevelsManager>().GetConfigWithNo(2);
                // A new spawner, with one target on start and level 2's curve, adds one target
                // within 3 s, making 4.
                spawner.AddSpawnConfiguration(new EnemiesSpawnConfiguration { enemyConfiguration = Manager.Get<LevelsManager>().GetConfigWithNo(1).enemies[0].enemyConfiguration, spawningCurve = level.enemies[0].spawningCurve, spawnOnStart = 1 });
                play.Do("wait 3");
                Assert.Equal(4, rules.stats.remainingTargets);
                Assert.Equal(4, Object.FindObjectsOfType<Enemy>().Length);

                // Adding level 2's own spawn configuration sets the count to 9999, which this test
                // treats as endless.
                spawner.AddSpawnConfiguration(level.enemies[0]);
                Assert.Equal(9999, rules.stats.remainingTargets);
            }
        }

        [Fact]
        public void RateReminder_ShowsOnTheFirstLevelAndEveryDividerAfterOnceUntilRated()
        {
            using (var play = new Play())
            {
                play.Do("wait 1");
                var model = Manager.Get<ModelManager>();
                // With the default settings, the first reminder is due at level 4 and shows only
                // once per level. Level 6 is not due, level 8 is, and after rating none is.
                Assert.False(model.HasToShowRateReminderForLevel(3));
                Assert.True(model.HasToShowRateReminderForLevel(4));
                Assert.False(model.HasToShowRateReminderForLevel(4));
                Assert.False(model.HasToShowRateReminderForLevel(6));
                Assert.True(model.HasToShowRateReminderForLevel(8));
                model.RatedAlready();
                Assert.False(model.HasToShowRateReminderForLevel(12));
            }
        }

        [Fact]
        public void StateStack_PushFreezesPopResumesAndPopUntilStopsAtTheStateOrTheLastOne()
        {
            using (var play = new Play())
            {
                play.Do("wait 9");
                var machine = Manager.Get<StateMachineManager>();
                // Pushing the tutorial removes the title screen object, and popping brings it back
                // with its start button.
                machine.PushState<TutorialState>();
                Assert.True(machine.IsCurrentStateA<TutorialState>());
                Assert.Single(play.Screen, l => l.Contains("tutorialText"));
                Assert.Null(GameObject.Find("TitleScreen(Clone)"));

                machine.PopState();
                Assert.True(machine.IsCurrentStateA<TitleState>());
                Assert.NotNull(GameObject.Find("TitleScreen(Clone)"));
                Assert.Contains("  button startButton [Start]", play.Screen);

                // PopStatesUntil stops at the given state further down; given a state that isn't
                // on the stack, it stops at the last one left.
                machine.PushState<TutorialState>();
                machine.PushState<ChooseLevelState>();
                machine.PopStatesUntil<TitleState>();
                Assert.True(machine.IsCurrentStateA<TitleState>());
                machine.PopStatesUntil<PauseState>();
                Assert.True(machine.IsCurrentStateA<TitleState>());
            }
        }

        [Fact]
        public void Settings_AreReadByTypeAndKeepTheirDefaultsWhenMissingOrUnreadable()
        {
            // A null value is unreadable, a present number is read, and a removed key is simply
            // missing.
            const string settings = "{\"rateusreminder.firstlevel\": null, \"rateusreminder.nextleveldivider\": 2, \"ad.title.probability\": 1}";
            using (var play = new Play(settings: settings, missing: "rewardedad.minfailures"))
            {
                play.Do("wait 1");
                var model = Manager.Get<ModelManager>();
                // The missing key keeps its default of 2 with no log line, while the null one is
                // logged as unreadable.
                Assert.Equal(2, model.GetFailuresCountToSeeRewardedAd());
                Assert.Contains(Engine.Log, l => l.Contains("rateusreminder.firstlevel is unreadable"));
                Assert.DoesNotContain(Engine.Log, l => l.Contains("rewardedad.minfailures"));
                // The unreadable first level keeps its default of 4, so with divider 2 the
                // reminder is due at 4 and 6 but not at 2.
                Assert.False(model.HasToShowRateReminderForLevel(2));
                Assert.True(model.HasToShowRateReminderForLevel(4));
                Assert.True(model.HasToShowRateReminderForLevel(6));
                // Title ad probability 1 makes the title ask for an ad.
                Assert.True(model.HasToShowAdForState(Object.FindObjectOfType<TitleState>()));
            }
        }

        [Fact]
        public void AdConditions_NeedMoreSessionsEnoughLevelsTheDividerAndTheProbability()
        {
            const string settings = "{\"ad.success.minsessions\": 1, \"ad.success.probability\": 1, \"ad.failure.minlevels\": 1, \"ad.failure.levelsdivider\": 2, \"ad.failure.probability\": 1}";
            using (var play = new Play(settings: settings))
            {
                play.Do("wait 1");
                var model = Manager.Get<ModelManager>();
                var levels = Manager.Get<LevelsManager>();
                var success = Object.FindObjectOfType<SuccessState>();
                var failure = Object.FindObjectOfType<FailureState>();
                // With a minimum of one session, the success ad is not due in the starting session
                // and is due after one more.
                Assert.False(model.HasToShowAdForState(success));
                Assert.False(model.HasToShowAdForState(failure));
                PlayerSession.IncrementSessionNo();
                Assert.True(model.HasToShowAdForState(success));

                // With one level finished, meeting the minimum of 1 and with divider 2, the
                // failure ad is not due when the last played level is 1 and is due when it is 2.
                levels.FinishedLevel(levels.GetConfigWithNo(1), new Stats());
                levels.lastPlayedLevelNo = 1;
                Assert.False(model.HasToShowAdForState(failure));
                levels.lastPlayedLevelNo = 2;
                Assert.True(model.HasToShowAdForState(failure));
                // Pause and loading never ask for ads.
                Assert.False(model.HasToShowAdForState(Object.FindObjectOfType<PauseState>()));
                Assert.False(model.HasToShowAdForState(Object.FindObjectOfType<LoadingState>()));
            }
        }

        [Fact]
        public void AdWaterfallStep_PassesEachRequestAndItsAnswerInBothModes()
        {
            using (var play = new Play())
            {
                play.Do("wait 1");
                var answers = new List<string>();
                var step = new HeyzapAdWaterfallStep();
                // Before the test fill, each of the three calls reports failure.
                step.ShowInterstitialAd("title", () => answers.Add("interstitial failed"));
                step.ShowRewardedAd("level-1", ok => answers.Add("rewarded " + ok), () => answers.Add("rewarded failed"));
                step.ShowBanner("top", () => answers.Add("banner failed"));

                // With the fill on, the rewarded ad finishes with True, and the interstitial mode
                // also reports True when standing in for rewarded. A shown interstitial adds no
                // answer, so the list keeps exactly the call order.
                Heyzap.HeyzapAds.SetTestFill(true);
                step.ShowRewardedAd("level-1", ok => answers.Add("rewarded " + ok), () => answers.Add("rewarded failed"));
                new HeyzapAdWaterfallStep(HeyzapAdWaterfallStep.Mode.SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED)
                    .ShowRewardedAd("level-1", ok => answers.Add("interstitial as rewarded " + ok), () => answers.Add("interstitial failed"));
                step.ShowInterstitialAd("title", () => answers.Add("interstitial failed"));
                Assert.True(Manager.Get<HeyzapManagerV2>().AreAnyAdsAvaible());

                Assert.Equal(new[] { "interstitial failed", "rewarded failed", "banner failed", "rewarded True", "interstitial as rewarded True" }, answers);
            }
        }

        [Fact]
        public void ArrowHits_SoundByTagFallBackToDirtAndQuiverOnlyOnWoodOrStone()
        {
            using (var play = new Play())
            {
                play.PlayLevel(1);
                var shooting = Manager.Get<ShootingManager>();
                var sounds = new List<string>();
                var quivers = new List<float>();
                // Each wall sits at height 50, and the arrow is fired along z from 5 units in
                // front of it at speed 30.
                foreach (var tag in new[] { "Stone", "Metal", "Water" })
                {
                    var wall = new GameObject(tag + "Wall");
                    wall.tag = tag;
                    wall.transform.position = new Vector3(0, 50, 0);
                    wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.5f);
                    // Audio is cleared for each wall, so exactly one hit sound remains after 25
                    // frames.
                    Engine.Audio.Clear();
                    shooting.RequestShoot(new ShootingManager.ShootInput { position = new Vector3(0, 50, -5), direction = Vector3.forward, speed = 30 });
                    float maxAngle = 0;
                    for (int i = 0; i < 25; i++)
                    {
                        play.host.Frame();
                        foreach (var arrow in Object.FindObjectsOfType<Arrow>())
                        {
                            // The largest yaw of the arrow's shaking part measures the quiver.
                            maxAngle = Mathf.Max(maxAngle, Mathf.Abs(Mathf.DeltaAngle(0, arrow.transformToShake.localEulerAngles.y)));
                        }
                    }
                    sounds.Add(Engine.Audio.Single().clip);
                    quivers.Add(maxAngle);
                    // The wall and arrows are removed, and one frame is run before the next tag.
                    Object.Destroy(wall);
                    shooting.Clear();
                    play.host.Frame();
                }
                // Metal has no sound of its own and falls back to dirt; stone quivers by more than
                // 1 degree, while metal doesn't quiver at all.
                Assert.Equal(new[] { "HIT_STONE", "HIT_DIRT", "HIT_WATER" }, sounds);
                Assert.True(quivers[0] > 1f);
                Assert.Equal(0f, quivers[1]);
            }
        }

        [Fact]
        public void Clips_ComeByGameSoundAndUpdateEnumRenamesByPosition()
        {
            using (var play = new Play())
            {
                play.Do("wait 1");
                var clips = Object.FindObjectOfType<EnumToClip>();
                Assert.Equal("HIT_STONE", Manager.Get<ClipsManager>().GetClipFor(GameSound.HIT_STONE).name);
                // An unknown enum value gives null and logs an invalid-key message.
                Assert.Null(clips.GetValueFor((GameSound)99));
                Assert.Contains(Engine.Log, l => l.Contains("Invalid enum value key"));

                // After the list is cut to three pairs and the third renamed, UpdateEnum renames
                // pairs by position from the enum, keeps each existing clip and appends the
                // missing sounds with no clip.
                var stone = clips.pairs[2].clip;
                clips.pairs.RemoveRange(3, clips.pairs.Count - 3);
                clips.pairs[2].name = "OLD";
                clips.UpdateEnum();
                Assert.Equal(new[] { "HIT_DIRT", "HIT_WATER", "HIT_STONE", "HIT_WOOD", "HIT_FLESH" }, clips.pairs.Select(p => p.name));
                Assert.Same(stone, clips.pairs[2].clip);
                Assert.Null(clips.pairs[4].clip);
            }
        }

        [Fact]
        public void Mixers_SwapMainMuteMutesEverySoundUnderMainAndSwapsBack()
        {
            using (var play = new Play())
            {
                // Muting on the title makes the next sound, on the level list, play muted;
                // swapping the main mute back lets the next one play unmuted.
                play.Do("wait 9", "click soundOnOffButton");
                play.Do("click startButton");
                Assert.True(Engine.Audio.Last().muted);
                Manager.Get<MixersManager>().SwapMainMute();
                play.Do("click returnButton");
                Assert.False(Engine.Audio.Last().muted);
            }
        }
    }
}
