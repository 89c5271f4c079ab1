/*
 * Builds every UI screen of the game in code and turns each one into a prefab. Each public method
 * calls Screen<T> to create a stretched root that carries a connector component. It then creates
 * named children under that root, stores them in the connector's fields, and returns what
 * Make.Prefab gives back for the connector. The level item and rule templates are built the same
 * way but with no parent. They are turned into prefabs of their own and reach their screen only
 * through the connector fields levelPrefab and rulePrefab.
 */
using Common.Managers.States.UI;
using GameUI;
using Gameplay.Player;
using Gameplay.States;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The screens (connector prefabs): one child per connector field, named after the field; a
    /// button carries its label in a Text child.
    /// </summary>
    internal static class Screens
    {
        /// <summary>
        /// Only a backdrop and a "loadingText" label are built here; no connector field is
        /// assigned, so the label can be reached only by its child name.
        /// </summary>
        public static LoadingStateConnector Loading()
        {
            // Screen<T> returns the connector itself, so c.transform is the root that every child
            // of this screen is parented to.
            var c = Screen<LoadingStateConnector>("LoadingScreen");
            Background(c.transform);
            Make.Text(c.transform, "loadingText", "Loading...");
            return Make.Prefab(c);
        }

        /// <summary>
        /// Each button's child name matches the field it is stored in, and its third argument is
        /// the visible label, so "startButton" shows "Start".
        /// </summary>
        public static TitleStateConnector Title()
        {
            var c = Screen<TitleStateConnector>("TitleScreen");
            var t = c.transform;
            Background(t);
            c.startButton = Make.Button(t, "startButton", "Start");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.seeOtherGamesButton = Make.Button(t, "seeOtherGamesButton", "Other games");
            c.wwwButton = Make.Button(t, "wwwButton", "WWW");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");
            c.adTestsButton = Make.Button(t, "adTestsButton", "Ad tests");
            return Make.Prefab(c);
        }

        /// <summary>
        /// The grid is parented to the scroll rect's transform rather than to the screen root, so
        /// the levels created into levelsGrid sit under scrollRect.
        /// </summary>
        public static ChooseLevelStateConnector ChooseLevel()
        {
            var c = Screen<ChooseLevelStateConnector>("ChooseLevelScreen");
            var t = c.transform;
            Background(t);
            c.scrollRect = Make.Ui<ScrollRect>("scrollRect", t);
            c.levelsGrid = Make.Ui<GridLayoutGroup>("levelsGrid", c.scrollRect.transform);
            c.returnButton = Make.Button(t, "returnButton", "Return");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");
            // LevelItem builds a separate object with no parent, so the template is referenced by
            // levelPrefab but is not a child of this screen.
            c.levelPrefab = LevelItem();
            return Make.Prefab(c);
        }

        /// <summary>
        /// A level in the list: children "1" (finished), "2" (available) and "3" (blocked), each
        /// with a "Background" image and the level number; only finished and available ones are
        /// buttons.
        /// </summary>
        private static GameObject LevelItem()
        {
            // A null parent makes the item a root object of its own; its three state children are
            // added below and the whole item becomes one prefab.
            var item = Make.Ui("LevelItem", null);
            LevelItemState(item.transform, "1", "finished", true);
            LevelItemState(item.transform, "2", "available", true);
            LevelItemState(item.transform, "3", "blocked", false);
            return Make.Prefab(item);
        }

        /// <summary>
        /// Builds one state child of a level item: a "Background" image first, then either a button
        /// with an empty label or a plain Text, both named after marker. For example, ("3",
        /// "blocked", false) gives a child "3" holding "Background" and a Text "blocked". Only the
        /// playable flag decides between the two branches.
        /// </summary>
        private static void LevelItemState(Transform item, string childName, string marker, bool playable)
        {
            var child = Make.Ui(childName, item).transform;
            Make.Image(child, "Background");
            if (playable)
            {
                Make.Button(child, marker, string.Empty);
            }
            else
            {
                Make.Text(child, marker);
            }
        }

        /// <summary>
        /// Unlike the menu screens, this screen gets no Background call, so no BackgroundController
        /// is created on it.
        /// </summary>
        public static StartLevelStateConnector StartLevel()
        {
            var c = Screen<StartLevelStateConnector>("StartLevelScreen");
            var t = c.transform;
            // All three score groups are built by the same helper; they differ only in the group's
            // child name and the name of its score text.
            c.playerScoreGroup = ScoreGroup(t, "playerScoreGroup", "playerScoreText");
            c.bestScoreGroup = ScoreGroup(t, "bestScoreGroup", "bestScoreText");
            c.friendScoreGroup = ScoreGroup(t, "friendScoreGroup", "friendScoreText");
            c.rankingsButton = Make.Button(t, "rankingsButton", "Rankings");
            c.playButton = Make.Button(t, "playButton", "Play");
            c.backToMapButton = Make.Button(t, "backToMapButton", "Map");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");
            return Make.Prefab(c);
        }

        /// <summary>
        /// Creates a child that carries a ScoreGroupController and fills its scoreText with a Text
        /// child. The group is returned as it is, without Make.Prefab, because it lives inside the
        /// screen that is being built.
        /// </summary>
        private static ScoreGroupController ScoreGroup(Transform parent, string name, string textName)
        {
            var group = Make.Ui<ScoreGroupController>(name, parent);
            group.scoreText = Make.Text(group.transform, textName);
            return group;
        }

        /// <summary>
        /// Like Loading, but with no backdrop; the "loadingText" child is again left unassigned.
        /// </summary>
        public static LoadSceneryStateConnector LoadScenery()
        {
            var c = Screen<LoadSceneryStateConnector>("LoadSceneryScreen");
            Make.Text(c.transform, "loadingText", "Loading...");
            return Make.Prefab(c);
        }

        /// <summary>The HUD of a level: timers, arrows, points, kills, wind, the aiming stick and pause.</summary>
        public static GameplayStateConnector Gameplay()
        {
            // Every HUD value is a Text inside its own holder object, and the connector keeps the
            // holder and the text as separate fields.
            var c = Screen<GameplayStateConnector>("GameplayHUD");
            var t = c.transform;
            c.whiteTimerGameObject = Make.Ui("whiteTimerGameObject", t);
            c.whiteTimerText = Make.Text(c.whiteTimerGameObject.transform, "whiteTimerText");
            c.redTimerGameObject = Make.Ui("redTimerGameObject", t);
            c.redTimerText = Make.Text(c.redTimerGameObject.transform, "redTimerText");
            c.ammoGameObject = Make.Ui("ammoGameObject", t);
            c.arrowsText = Make.Text(c.ammoGameObject.transform, "arrowsText");
            c.pointsGameObject = Make.Ui("pointsGameObject", t);
            c.pointsText = Make.Text(c.pointsGameObject.transform, "pointsText");
            // The points animator sits on a child of the points holder and takes its controller
            // from Animators.Bump(); the kills animator below is set up the same way.
            c.pointsAnimator = Make.Ui<Animator>("pointsAnimator", c.pointsGameObject.transform);
            c.pointsAnimator.runtimeAnimatorController = Animators.Bump();
            c.killsGameObject = Make.Ui("killsGameObject", t);
            c.killsText = Make.Text(c.killsGameObject.transform, "killsText");
            c.killsAnimator = Make.Ui<Animator>("killsAnimator", c.killsGameObject.transform);
            c.killsAnimator.runtimeAnimatorController = Animators.Bump();

            c.windGameObject = Make.Ui("windGameObject", t);
            // Both wind bars share one holder, so windGameObject covers both of them.
            c.windLeft = WindBar(c.windGameObject.transform, "windLeft");
            c.windRight = WindBar(c.windGameObject.transform, "windRight");

            // The stick sits low on the right, inside an area that holds its resting place.
            var area = Make.Ui("analogStickArea", t, 1040, 200);
            // The stick is a child of the area and gets a fixed 200 by 200 size on its
            // RectTransform.
            c.analogStickGameObject = Make.Ui("analogStickGameObject", area.transform);
            ((RectTransform)c.analogStickGameObject.transform).sizeDelta = new Vector2(200, 200);
            // The Image, the SimpleRepeatButton and the AnalogController all go on the same
            // object.
            c.analogStickGameObject.AddComponent<Image>();
            c.analogStickGameObject.AddComponent<SimpleRepeatButton>();
            var analog = c.analogStickGameObject.AddComponent<AnalogController>();
            // The gauge is an Image child of the stick, and its RectTransform is handed to the
            // AnalogController.
            analog.gaugeTransform = (RectTransform)Make.Image(c.analogStickGameObject.transform, "gauge").transform;

            c.pauseButton = Make.Button(t, "pauseButton", "Pause");
            return Make.Prefab(c);
        }

        /// <summary>
        /// A wind bar is an image holding an "arrow" image child; the bar's transform is cast to
        /// RectTransform before it is returned.
        /// </summary>
        private static RectTransform WindBar(Transform parent, string name)
        {
            var bar = (RectTransform)Make.Image(parent, name).transform;
            Make.Image(bar, "arrow");
            return bar;
        }

        public static TutorialStateConnector Tutorial()
        {
            var c = Screen<TutorialStateConnector>("TutorialScreen");
            var t = c.transform;
            // The tutorial text is not stored in any connector field.
            Make.Text(t, "tutorialText", "Hold the stick, drag to aim, let go to shoot.");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.startButton = Make.Button(t, "startButton", "Start");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");
            return Make.Prefab(c);
        }

        public static DisplayRulesStateConnector DisplayRules()
        {
            var c = Screen<DisplayRulesStateConnector>("RulesScreen");
            var t = c.transform;
            c.levelText = Make.Text(t, "levelText");
            // The container is taken by GetComponent<RectTransform>, whereas the other holders are
            // kept as GameObjects.
            c.rulesContainer = Make.Ui("rulesContainer", t).GetComponent<RectTransform>();
            c.windRuleGameObject = Make.Ui("windRuleGameObject", t);
            Make.Image(c.windRuleGameObject.transform, "Icon");
            Make.Text(c.windRuleGameObject.transform, "windRuleText", "Mind the wind");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.startButton = Make.Button(t, "startButton", "Start");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");

            // The rule template is built with no parent and becomes a prefab of its own, stored in
            // rulePrefab, the same way as the level item.
            var rule = Make.Ui("Rule", null);
            Make.Image(rule.transform, "Icon");
            Make.Text(rule.transform, "ruleText");
            c.rulePrefab = Make.Prefab(rule);
            return Make.Prefab(c);
        }

        /// <summary>
        /// Pause has buttons only, with no backdrop and no text.
        /// </summary>
        public static PauseStateConnector Pause()
        {
            var c = Screen<PauseStateConnector>("PauseScreen");
            var t = c.transform;
            c.returnButton = Make.Button(t, "returnButton", "Return");
            c.restartButton = Make.Button(t, "restartButton", "Restart");
            c.quitButton = Make.Button(t, "quitButton", "Quit");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");
            return Make.Prefab(c);
        }

        public static SuccessStateConnector Success()
        {
            var c = Screen<SuccessStateConnector>("SuccessScreen");
            var t = c.transform;
            c.pointsGameObject = Make.Ui("pointsGameObject", t);
            // "timeText" is created only as a named child of the points holder; no field refers to
            // it.
            Make.Text(c.pointsGameObject.transform, "timeText");
            c.nextLevelButton = Make.Button(t, "nextLevelButton", "Next level");
            c.restartButton = Make.Button(t, "restartButton", "Restart");
            c.backToMapButton = Make.Button(t, "backToMapButton", "Map");
            // The field is leadershipsButton, but the label shown is "Rankings".
            c.leadershipsButton = Make.Button(t, "leadershipsButton", "Rankings");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");
            return Make.Prefab(c);
        }

        public static FailureStateConnector Failure()
        {
            var c = Screen<FailureStateConnector>("FailureScreen");
            var t = c.transform;
            c.pointsGameObject = Make.Ui("pointsGameObject", t);
            Make.Text(c.pointsGameObject.transform, "timeText");
            c.additionalInfoGameObject = Make.Ui("additionalInfoGameObject", t);
            Make.Text(c.additionalInfoGameObject.transform, "reasonText");
            c.restartButton = Make.Button(t, "restartButton", "Restart");
            c.backToMapButton = Make.Button(t, "backToMapButton", "Map");
            c.skipGameObject = Make.Ui("skipGameObject", t);
            // The skip button is a child of skipGameObject, and both the holder and the button are
            // stored in the connector.
            c.skipButton = Make.Button(c.skipGameObject.transform, "skipButton", "Skip");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");
            return Make.Prefab(c);
        }

        public static RateUsStateConnector RateUs()
        {
            var c = Screen<RateUsStateConnector>("RateUsScreen");
            var t = c.transform;
            Make.Text(t, "questionText", "Do you like the game?");
            // The five stars are plain buttons whose labels are "1" to "5".
            c.star1 = Make.Button(t, "star1", "1");
            c.star2 = Make.Button(t, "star2", "2");
            c.star3 = Make.Button(t, "star3", "3");
            c.star4 = Make.Button(t, "star4", "4");
            c.star5 = Make.Button(t, "star5", "5");
            c.returnButton = Make.Button(t, "returnButton", "Return");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            return Make.Prefab(c);
        }

        public static FeedbackStateConnector Feedback()
        {
            var c = Screen<FeedbackStateConnector>("FeedbackScreen");
            var t = c.transform;
            // The input field is created through Make.Ui<InputField> with no other setup.
            c.feedbackInputField = Make.Ui<InputField>("feedbackInputField", t);
            c.sendButton = Make.Button(t, "sendButton", "Send");
            c.returnButton = Make.Button(t, "returnButton", "Return");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            return Make.Prefab(c);
        }

        public static PreRewardedAdStateConnector PreRewardedAd()
        {
            var c = Screen<PreRewardedAdStateConnector>("SkipLevelScreen");
            var t = c.transform;
            Make.Text(t, "offerText", "Watch a video to skip this level?");
            c.okButton = Make.Button(t, "okButton", "OK");
            c.returnButton = Make.Button(t, "returnButton", "Return");
            c.soundOnOffButton = Make.Button(t, "soundOnOffButton", "Sound");
            c.achievementsButton = Make.Button(t, "achievementsButton", "Achievements");
            c.waitingOverlayGameObject = Make.Ui("waitingOverlayGameObject", t);
            Make.Text(c.waitingOverlayGameObject.transform, "waitingText", "Waiting for the video...");
            // The overlay is deactivated before Make.Prefab, so the screen starts with it hidden.
            c.waitingOverlayGameObject.SetActive(false);
            return Make.Prefab(c);
        }

        /// <summary>
        /// Creates the root of a screen with no parent, stretches it, and adds the connector T,
        /// which must be a UIConnector; the returned component is what callers build on.
        /// </summary>
        private static T Screen<T>(string name) where T : UIConnector
        {
            var go = Make.Ui(name, null);
            Make.Stretch(go);
            return go.AddComponent<T>();
        }

        /// <summary>The backdrop behind the menus, hidden once a level has been played.</summary>
        private static void Background(Transform screen)
        {
            // Makes a stretched "background" image that carries a BackgroundController; only
            // Loading, Title and ChooseLevel call this.
            var background = Make.Image(screen, "background");
            Make.Stretch(background.gameObject);
            background.gameObject.AddComponent<BackgroundController>();
        }
    }
}
