/*
 * Constructs the game's starting world in code inside one Engine.BeginLoad/EndLoad bracket. It
 * creates a root object with the DontDestroyOnLoad behaviour, an audio mixer with Main, Weapon and
 * Music groups, and a 1280 by 720 canvas, then adds the managers, the UI states with their screen
 * prefabs, and the player rig. The steps share data through static fields: the mixer groups route
 * sounds, and the gameplay HUD prefab stored by BuildStates is read later by BuildPlayer, so the
 * call order in Build matters. Levels builds the target and movement prefabs and the four level
 * configurations the levels manager holds.
 */
using System.Collections.Generic;
using Common.Behaviours;
using Common.Crosspromo;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States.UI;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Enemies;
using Gameplay.Enemies.Movements;
using Gameplay.Player;
using Gameplay.Rules;
using Gameplay.States;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the first scene holds, built in code: a root kept across scene loads with the managers,
    /// the states and their screens, the canvas and the player, plus the prefabs they use.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>
        /// Reassigned on every Build; Sound and the weapon sound configs read these fields, so they
        /// must be set before BuildManagers runs.
        /// </summary>
        private static AudioMixerGroup mainGroup;
        private static AudioMixerGroup weaponGroup;
        private static AudioMixerGroup musicGroup;
        /// <summary>
        /// Connector prefab of the gameplay state; BuildStates writes it and BuildPlayer reads its
        /// analog stick.
        /// </summary>
        private static GameplayStateConnector gameplayHud;

        public static void Build(GameHost.Options options)
        {
            Scenes.Register();

            Engine.BeginLoad();
            var root = new GameObject("Game");
            root.AddComponent<Gameplay.DontDestroyOnLoad>();

            var mixer = new AudioMixer("Mixer");
            mainGroup = mixer.CreateGroup("Main");
            // Weapon and Music are created as children of Main.
            weaponGroup = mixer.CreateGroup("Weapon", mainGroup);
            musicGroup = mixer.CreateGroup("Music", mainGroup);
            // Assigned before the canvas and the screens are made, so Make already has it when
            // building them.
            Make.uiGroup = mainGroup;

            // The canvas is given the same 1280 by 720 size that GameHost.Build sets for the
            // screen.
            var canvas = Make.Ui<Canvas>("Canvas", root.transform);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);

            // Managers are built first, and BuildStates must come before BuildPlayer: BuildPlayer
            // reads gameplayHud, which stays null until the gameplay state has been made.
            BuildManagers(root.transform, options, mixer, canvas);
            BuildStates(root.transform);
            BuildPlayer(root.transform, canvas);
            Engine.EndLoad();
        }

        private static void BuildManagers(Transform root, GameHost.Options options, AudioMixer mixer, Canvas canvas)
        {
            var managers = Make.Object("Managers", root).transform;

            // Tuning values for camera easing, shooting, rotation, weapon shake and wind; the
            // best-target curve maps 0 to 0 and 1 to 1 linearly, so an input of 0.4 yields 0.4.
            var config = Make.Object<GlobalConfig>("GlobalConfig", managers);
            config.cameraFovZoomInEaseType = Common.Utils.EaseType.OutQuad;
            config.cameraFovZoomOutEaseType = Common.Utils.EaseType.OutQuad;
            config.arrowShootPower = 50;
            config.rotationSpeedX = 60;
            config.rotationSpeedY = 40;
            config.weaponMaxShakeSize = 2;
            config.windMaxPower = 10;
            config.bestTargetPointsCurve = AnimationCurve.Linear(0, 0, 1, 1);

            // The command-line developer flag reaches the game only through this component.
            Make.Object<DeveloperModeBehaviour>("DeveloperMode", managers).isDeveloper = options.Developer;

            Make.Object<StateMachineManager>("StateMachineManager", managers);
            Make.Object<LevelsManager>("LevelsManager", managers).levels = Levels();
            Make.Object<RulesManager>("RulesManager", managers);
            Make.Object<ModelManager>("ModelManager", managers);
            var connection = Make.Object<ConnectionInfoManager>("ConnectionInfoManager", managers);
            connection.gameName = options.GameName;
            // This is the settings server's Url when Program started one; otherwise it is the
            // default from Options.
            connection.homeURL = options.HomeUrl;
            Make.Object<HeyzapManagerV2>("HeyzapManagerV2", managers).publisherId = "crossbow-publisher";
            Make.Object<SocialPlatformManager>("SocialPlatformManager", managers);
            Make.Object<StatsManager>("StatsManager", managers);
            Make.Object<RetentionNotificationsManager>("RetentionNotificationsManager", managers);
            Make.Object<FeedbackManager>("FeedbackManager", managers);
            Make.Object<CanvasManager>("CanvasManager", managers).canvas = canvas;
            Make.Object<AchievementsManager>("AchievementsManager", managers);

            // Arrows, bullet holes and shot sounds come from the shooting manager; the shot sound
            // is made with a null clip and plays through the Weapon group.
            var shooting = Make.Object<ShootingManager>("ShootingManager", managers);
            shooting.arrowPrefab = ArrowPrefab();
            shooting.bulletHolePrefab = Make.Prefab(Make.Object("BulletHole", null));
            shooting.soundConfig = Make.Sound(null, weaponGroup);

            Make.Object<EnemiesSpawnersManager>("EnemiesSpawnersManager", managers);
            Make.Object<MovementsManager>("MovementsManager", managers);

            var clips = Make.Object<ClipsManager>("ClipsManager", managers).GetComponent<EnumToClip>();
            // UpdateEnum runs before the loop, so every pair it leaves in the list gets a clip
            // named after that pair.
            clips.UpdateEnum();
            foreach (var pair in clips.pairs)
            {
                pair.clip = Make.Clip(pair.name);
            }

            Make.Object<MixersManager>("MixersManager", managers).mixer = mixer;
            var music = Make.Object<MusicManager>("MusicManager", managers);
            // Music goes through its own Music group rather than Main, which the UI and state
            // sounds use.
            music.music = Make.Clip("music");
            music.mixerGroup = musicGroup;

            var icon = Make.Ui("CrosspromoIcon", null);
            icon.AddComponent<Image>();
            // The crosspromo icon prefab carries only an Image.
            Make.Object<CrosspromoManager>("CrosspromoManager", managers).iconPrefab = Make.Prefab(icon);
        }

        private static void BuildStates(Transform root)
        {
            // Each state gets its own object under States, named after its class and holding the
            // connector prefab for its screen; most states also get a sound, routed through Main,
            // that plays when they start.
            var states = Make.Object("States", root).transform;

            State<LoadingState, LoadingStateConnector>(states, Screens.Loading());
            State<TitleState, TitleStateConnector>(states, Screens.Title());
            State<ChooseLevelState, ChooseLevelStateConnector>(states, Screens.ChooseLevel()).onStartSoundConfig = Sound("open-levels");
            State<StartLevelState, StartLevelStateConnector>(states, Screens.StartLevel()).onStartSoundConfig = Sound("open-start-level");
            State<LoadSceneryState, LoadSceneryStateConnector>(states, Screens.LoadScenery());
            // Only the gameplay connector prefab is kept, for the player's fallback analog stick.
            gameplayHud = State<GameplayState, GameplayStateConnector>(states, Screens.Gameplay()).connectorPrefab;
            State<TutorialState, TutorialStateConnector>(states, Screens.Tutorial()).onStartSoundConfig = Sound("open-tutorial");
            State<DisplayRulesState, DisplayRulesStateConnector>(states, Screens.DisplayRules()).onStartSoundConfig = Sound("open-rules");
            State<PauseState, PauseStateConnector>(states, Screens.Pause()).onStartSoundConfig = Sound("open-pause");
            var success = State<SuccessState, SuccessStateConnector>(states, Screens.Success());
            success.onStartSoundConfig = Sound("open-success");
            // Success and failure also carry a game sound: wood for success, stone for failure.
            success.gameSound = GameSound.HIT_WOOD;
            var failure = State<FailureState, FailureStateConnector>(states, Screens.Failure());
            failure.onStartSoundConfig = Sound("open-failure");
            failure.gameSound = GameSound.HIT_STONE;
            var rateUs = State<RateUsState, RateUsStateConnector>(states, Screens.RateUs());
            rateUs.onStartSoundConfig = Sound("open-rate-us");
            rateUs.bundleIdentifier = "com.example.crossbow";
            State<FeedbackState, FeedbackStateConnector>(states, Screens.Feedback()).onStartSoundConfig = Sound("open-feedback");
            State<PreRewardedAdState, PreRewardedAdStateConnector>(states, Screens.PreRewardedAd()).onStartSoundConfig = Sound("open-skip");
        }

        /// <summary>
        /// The generic constraints tie each state to its own connector type, so a screen prefab
        /// cannot be handed to the wrong state.
        /// </summary>
        private static TState State<TState, TConnector>(Transform parent, TConnector connectorPrefab)
            where TState : UIConnectedState<TConnector>
            where TConnector : UIConnector
        {
            var state = Make.Object<TState>(typeof(TState).Name, parent);
            state.connectorPrefab = connectorPrefab;
            return state;
        }

        /// <summary>
        /// UI and state sounds go through the Main group, while weapon sounds use the Weapon group.
        /// </summary>
        private static Sound Sound(string clip)
        {
            return Make.Sound(clip, mainGroup);
        }

        /// <summary>
        /// The player: cameras, the crossbow (animator, reload animation, arrow spawn), the scope
        /// lens, and the crosshair and hit-camera text on the canvas.
        /// </summary>
        private static void BuildPlayer(Transform root, Canvas canvas)
        {
            // The HUD is stretched over the canvas and has no UIConnector, so GameHost never
            // treats it as the current screen, though canvas-wide clicks still find its buttons.
            var hud = Make.Ui("PlayerHUD", canvas.transform);
            Make.Stretch(hud);
            var crosshairImage = Make.Image(hud.transform, "crosshair");
            // The hit text container starts inactive, so ShowWorld prints the hit text only once
            // something activates it.
            var runHitTextContainer = Make.Ui("runHitTextContainer", hud.transform, 0, 200);
            var runHitText = Make.Text(runHitTextContainer.transform, "runHitText");
            runHitTextContainer.SetActive(false);

            var hitCamera = Make.Object("HitCamera", root);
            // The hit camera starts disabled; its animator's Visible flag is what ShowWorld checks
            // to report the banner.
            hitCamera.AddComponent<Camera>().enabled = false;
            var hitAnimator = hitCamera.AddComponent<Animator>();
            hitAnimator.runtimeAnimatorController = Animators.HitCamera();

            var go = Make.Object("Player", root);
            var player = go.AddComponent<Player>();
            // All the player's behaviours sit on this one object, which is where GameHost's
            // GetComponent calls look for them.
            player.heightAboveGround = 1.5f;
            var input = go.AddComponent<PlayerInput>();
            var mainCamera = go.AddComponent<PlayerMainCamera>();
            var hitCam = go.AddComponent<PlayerHitCamera>();
            var weapon = go.AddComponent<PlayerWeapon>();
            go.AddComponent<PlayerWeaponAnimator>();
            var crosshair = go.AddComponent<PlayerCrosshair>();

            var cameraGo = Make.Object("MainCamera", go.transform);
            // The MainCamera tag makes Camera.main return this camera, which ShowWorld uses for
            // every screen position and distance.
            cameraGo.tag = "MainCamera";
            mainCamera.mainCamera = cameraGo.AddComponent<Camera>();
            mainCamera.mainCamera.fieldOfView = 60;
            // The weapon camera is a child of the main camera, so it follows the main camera's
            // transform.
            mainCamera.additionalCamera = Make.Object<Camera>("WeaponCamera", cameraGo.transform);
            cameraGo.AddComponent<AudioListener>();

            var inGameplay = Make.Object("InGameplay", go.transform);
            // InGameplay holds the weapon and the lens, and the player receives it as the object
            // that is active only in gameplay.
            player.goActiveOnlyInGameplay = inGameplay;
            var weaponPivot = Make.Object("Weapon", inGameplay.transform);
            weapon.weaponTransform = weaponPivot.transform;
            var crossbow = Make.Object("Crossbow", weaponPivot.transform);
            crossbow.AddComponent<Animator>().runtimeAnimatorController = Animators.Crossbow();
            // The reload clip is one second long with an event at 0.2 seconds. Unity animation
            // events call the named method, here Play with the reload clip as its argument, on
            // components of the animated object, and the AnimationSoundPlayer added below is on
            // that object.
            var reloadClip = new AnimationClip { name = "armsWeaponReload", length = 1f };
            reloadClip.AddEvent(new AnimationEvent { time = 0.2f, functionName = "Play", objectReferenceParameter = Make.Clip("crossbow-reload") });
            var reload = crossbow.AddComponent<Animation>();
            // The reload animation does not play on start; it is registered under its own name so
            // it can be played by that name.
            reload.playAutomatically = false;
            reload.clip = reloadClip;
            reload.AddClip(reloadClip, "armsWeaponReload");
            crossbow.AddComponent<AnimationSoundPlayer>().soundConfig = Make.Sound(null, weaponGroup);
            // The arrow spawn point sits one unit in front of the crossbow.
            Make.Object("arrowSpawn", crossbow.transform, new Vector3(0, 0, 1));

            // The lens sits 0.3 units ahead of the weapon pivot and is the scope the crosshair
            // component uses.
            var lens = Make.Object("ScopeLens", weaponPivot.transform, new Vector3(0, 0, 0.3f));
            lens.AddComponent<MeshRenderer>().material = new Material(Shader.Find("_X/Crossbow Scope"));
            crosshair.scopeLens = lens.AddComponent<ScopeLens>();
            crosshair.crosshairImage = crosshairImage;
            crosshair.crosshairRect = (RectTransform)crosshairImage.transform;

            hitCam.runHitAnimator = hitAnimator;
            hitCam.runHitTextContainer = runHitTextContainer;
            hitCam.runHitText = runHitText;
            // The label prefab's Text has no Canvas parent, so copies placed in the world are
            // listed by ShowWorld as labels.
            var points = Make.Object("PointsLabel", null);
            Make.Ui<Text>("Text", points.transform);
            hitCam.pointsPrefab = Make.Prefab(points);

            // Until a level hands over its HUD stick, the input points at the stick of the HUD prefab.
            var hudStick = gameplayHud.analogStickGameObject;
            // Both references come from the same HUD stick object: the controller for the stick's
            // value, and the repeat button that GameHost finds as the aiming stick and presses.
            input.analog = hudStick.GetComponent<AnalogController>();
            input.analogStick = hudStick.GetComponent<GameUI.SimpleRepeatButton>();
        }

        private static GameObject ArrowPrefab()
        {
            var arrow = Make.Object("Arrow", null);
            // The arrow prefab has a rigid body of mass 1 and a sphere collider of radius 0.05;
            // its Shaft child is the transform that shakes.
            arrow.AddComponent<Rigidbody>().mass = 1;
            arrow.AddComponent<SphereCollider>().radius = 0.05f;
            arrow.AddComponent<LineRenderer>();
            arrow.AddComponent<ArrowSmudge>();
            arrow.AddComponent<Arrow>().transformToShake = Make.Object("Shaft", arrow.transform).transform;
            return Make.Prefab(arrow);
        }

        /// <summary>
        /// A target: a wooden board on the Enemy layer standing on the ground, its centre the sweet
        /// spot. Animated targets die and hide through their animator.
        /// </summary>
        private static Enemy TargetPrefab(string name, bool animated)
        {
            var go = Make.Object(name, null);
            go.layer = LayerMask.NameToLayer("Enemy");
            // The animated variant is still stored as Enemy; the cast below holds only because
            // animated chose AnimatedEnemy here.
            var enemy = animated ? go.AddComponent<AnimatedEnemy>() : go.AddComponent<Enemy>();
            // The board is centred one unit up and is 1.4 units tall, so it spans heights 0.3 to
            // 1.7 above the target's base; it is 0.1 units deep.
            var board = Make.Box("Board", go.transform, new Vector3(0, 1, 0), new Vector3(1.4f, 1.4f, 0.1f), "Wood", "Enemy");
            enemy.bestTargetTransform = Make.Object("BestTarget", board.transform).transform;
            if (animated)
            {
                var animator = Make.Object<Animator>("Model", go.transform);
                animator.runtimeAnimatorController = Animators.Target();
                var animatedEnemy = (AnimatedEnemy)enemy;
                animatedEnemy.hideAnimDuration = 0.5f;
                animatedEnemy.dieAnimDuration = 1f;
            }
            return Make.Prefab(enemy);
        }

        /// <summary>
        /// Movements are created unparented, and each caller configures one before turning it into
        /// a prefab.
        /// </summary>
        private static T Movement<T>(string name) where T : EnemyMovement
        {
            return Make.Object<T>(name, null);
        }

        /// <summary>
        /// Copies the points into a new list, so the argument array is not shared with the path.
        /// </summary>
        private static Path Path(params Vector3[] points)
        {
            return new Path { points = new List<Vector3>(points) };
        }

        private static EnemyConfiguration Configuration(string name, Enemy[] enemies, params EnemyMovement[] movements)
        {
            var configuration = Make.Object<EnemyConfiguration>(name, null);
            configuration.enemies = enemies;
            configuration.movements = movements;
            return Make.Prefab(configuration);
        }

        private static EnemiesSpawnConfiguration Spawn(EnemyConfiguration configuration, uint onStart, float perSecond = 0)
        {
            // A positive rate turns on a flat spawning curve that holds that rate from 0 to 60 on
            // its time axis; with the default 0, only spawnOnStart applies. For example, Spawn(c,
            // 0, 0.25f) starts with no spawns and keeps a 0.25 rate throughout.
            return new EnemiesSpawnConfiguration
            {
                enemyConfiguration = configuration,
                spawnOnStart = onStart,
                hasSpawningCurve = perSecond > 0,
                spawningCurve = AnimationCurve.Linear(0, perSecond, 60, perSecond)
            };
        }

        /// <summary>
        /// Four levels. Movement points are relative to the player, who faces +z; they are put on
        /// the ground when used.
        /// </summary>
        private static List<LevelConfig> Levels()
        {
            // Two target prefabs are shared by all the levels: a static board, and a pop-up that
            // dies and hides through its animator.
            var board = TargetPrefab("Target", false);
            var popUp = TargetPrefab("PopUpTarget", true);

            var staticPoints = Movement<StaticStartPointsEnemyMovement>("StaticPoints");
            // Three fixed spots 16 to 18 units ahead, spread 3 units to either side.
            staticPoints.startPoints = new List<Vector3> { new Vector3(-3, 0, 16), new Vector3(0, 0, 18), new Vector3(3, 0, 16) };
            Make.Prefab(staticPoints);

            var showHide = Movement<ShowHidePointsEnemyMovement>("ShowHidePoints");
            // Four spots chosen at random, each staying visible for between 2.5 and 4.
            showHide.startPoints = new List<Vector3> { new Vector3(-4, 0, 17), new Vector3(0, 0, 20), new Vector3(4, 0, 17), new Vector3(2, 0, 24) };
            showHide.mode = ShowHidePointsEnemyMovement.Mode.RANDOM_START_POINTS;
            showHide.visibleDurationFrom = 2.5f;
            showHide.visibleDurationTo = 4f;
            Make.Prefab(showHide);

            var eased = Movement<EaseBetweenPointsEnemyMovement>("EasedPath");
            // One path that eases from 5 units to the right to straight ahead at 16 units, at
            // speed 2.
            eased.paths = new List<Path> { Path(new Vector3(5, 0, 16), new Vector3(0, 0, 16)) };
            eased.speed = 2;
            eased.easeType = Common.Utils.EaseType.InOutSine;
            Make.Prefab(eased);

            var showEaseHide = Movement<ShowEaseHideEnemyMovement>("ShowEaseHide");
            showEaseHide.paths = new List<Path>
            {
                Path(new Vector3(-9, 0, 20), new Vector3(-2, 0, 20)),
                Path(new Vector3(9, 0, 22), new Vector3(2, 0, 22))
            };
            showEaseHide.speed = 2;
            showEaseHide.easeType = Common.Utils.EaseType.OutQuad;
            Make.Prefab(showEaseHide);

            var walk = Movement<NavMeshEnemyMovement>("NavMeshWalk");
            // Two walks that cross in front of the player 17 to 18 units ahead; disposeOnArrive is
            // set on them.
            walk.paths = new List<Path>
            {
                Path(new Vector3(-8, 0, 25), new Vector3(-2, 0, 18), new Vector3(6, 0, 20)),
                Path(new Vector3(8, 0, 26), new Vector3(1, 0, 17), new Vector3(-6, 0, 21))
            };
            walk.speed = 1.5f;
            walk.disposeOnArrive = true;
            Make.Prefab(walk);

            var mixed = Movement<AccumulatedEnemyMovement>("Accumulated");
            // Reuses the show-hide and show-ease-hide movement objects made above as its parts.
            mixed.accumulatedMovements = new List<EnemyMovement> { showHide, showEaseHide };
            Make.Prefab(mixed);

            // Level 1 is won with 3 kills before 8 arrows run out; all three boards spawn at the
            // start, one on each static point.
            var level1 = new LevelConfig { sceneName = "Meadow" };
            level1.winRule = new SerializedLevelWinRule { ruleType = SerializedLevelWinRule.WinRuleType.TARGET_KILLS };
            level1.winRule.killsRule.targetKills = 3;
            level1.loseRule = new SerializedLevelLoseRule { ruleType = SerializedLevelLoseRule.LoseRuleType.OUT_OF_AMMO };
            level1.loseRule.outOfAmmoRule.ammo = 8;
            level1.enemies.Add(Spawn(Configuration("MeadowTargets", new[] { board }, staticPoints), 3));

            // Level 2 asks for 200 points within 45 seconds against pop-ups, with one at the start
            // and then a steady 0.4 rate.
            var level2 = new LevelConfig { sceneName = "Forest", wind = 0.3f };
            level2.winRule = new SerializedLevelWinRule { ruleType = SerializedLevelWinRule.WinRuleType.TARGET_POINTS };
            level2.winRule.pointsRule.targetPoints = 200;
            level2.loseRule = new SerializedLevelLoseRule { ruleType = SerializedLevelLoseRule.LoseRuleType.OUT_OF_TIME };
            level2.loseRule.outOfTimeRule.time = 45;
            level2.enemies.Add(Spawn(Configuration("ForestTargets", new[] { popUp }, showHide), 1, 0.4f));

            // Level 3 needs two kills in 45 seconds, with wind in the negative direction: one
            // sliding board at the start, plus pop-ups that come only from the 0.25 rate, since
            // none spawn at start.
            var level3 = new LevelConfig { sceneName = "Canyon", wind = -0.2f };
            level3.winRule = new SerializedLevelWinRule { ruleType = SerializedLevelWinRule.WinRuleType.TARGET_KILLS };
            level3.winRule.killsRule.targetKills = 2;
            level3.loseRule = new SerializedLevelLoseRule { ruleType = SerializedLevelLoseRule.LoseRuleType.OUT_OF_TIME };
            level3.loseRule.outOfTimeRule.time = 45;
            level3.enemies.Add(Spawn(Configuration("CanyonSlider", new[] { board }, eased), 1));
            level3.enemies.Add(Spawn(Configuration("CanyonPopUps", new[] { popUp }, showEaseHide), 0, 0.25f));

            // Level 4 is won by lasting the 30 seconds and lost when 10 arrows are spent; walkers
            // and mixed pop-ups each spawn at a 0.2 rate, with one walker at the start.
            var level4 = new LevelConfig { sceneName = "Fort", wind = 0.1f };
            level4.winRule = new SerializedLevelWinRule { ruleType = SerializedLevelWinRule.WinRuleType.OUT_OF_TIME };
            level4.winRule.outOfTimeRule.time = 30;
            level4.loseRule = new SerializedLevelLoseRule { ruleType = SerializedLevelLoseRule.LoseRuleType.OUT_OF_AMMO };
            level4.loseRule.outOfAmmoRule.ammo = 10;
            level4.enemies.Add(Spawn(Configuration("FortWalkers", new[] { popUp }, walk), 1, 0.2f));
            level4.enemies.Add(Spawn(Configuration("FortMixed", new[] { popUp }, mixed), 0, 0.2f));

            // The list order is the level order the levels manager receives.
            return new List<LevelConfig> { level1, level2, level3, level4 };
        }
    }
}
