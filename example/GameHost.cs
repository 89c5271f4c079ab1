/*
 * Drives the game headlessly from a text script. Build resets the engine and has SceneBuilder
 * construct the persistent world, then Run feeds each input line to Execute. Execute splits the
 * line into a command word and an argument and dispatches to the frame, pointer, click and query
 * methods. Every action advances time in fixed 0.02-second frames through Engine.Frame, so game
 * state only moves when a command runs frames. The pointer position, the held stick and the audio
 * cursor are kept between commands. The log handler registered in the constructor prints state
 * changes as they happen, interleaved with command output, until Dispose detaches it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Common.Managers;
using Common.Managers.States.UI;
using Gameplay.Enemies;
using Gameplay.Player;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The engine's host: builds the world the first scene would hold, then drives frames and
    /// input from typed commands, writing what the player would see to a TextWriter.
    /// </summary>
    public class GameHost : IDisposable
    {
        /// <summary>
        /// Fixed step handed to Engine.Frame on every frame; 50 frames make one second of game
        /// time, which is how Wait turns seconds into a frame count.
        /// </summary>
        public const float FrameTime = 0.02f;

        /// <summary>
        /// Settings read by Build and SceneBuilder; Program overwrites both paths, and also HomeUrl
        /// when it starts the settings server.
        /// </summary>
        public class Options
        {
            public string PrefsPath = "playerprefs.txt";
            /// <summary>
            /// Null unless set; Build passes it straight to Engine.LogPath.
            /// </summary>
            public string LogPath;
            /// <summary>Where the settings are downloaded from; nothing listens here by default.</summary>
            public string HomeUrl = "http://127.0.0.1:9/";
            /// <summary>
            /// Handed to the connection manager as its game name.
            /// </summary>
            public string GameName = "crossbow";
            /// <summary>
            /// Copied to the DeveloperMode object's isDeveloper flag when the managers are built.
            /// </summary>
            public bool Developer;
        }

        /// <summary>
        /// Printed by Execute for any command word it does not recognise; command words are matched
        /// case-sensitively.
        /// </summary>
        private const string Help =
            "commands: wait <seconds> | click <name or label> | press | drag <dx> <dy> | release | type <text> | show | sounds | log [filter] | quit";

        private readonly TextWriter output;
        /// <summary>
        /// Pointer position in screen pixels, kept between commands so that several drags add up;
        /// Press moves it back to the stick's centre.
        /// </summary>
        private Vector2 mouse;
        /// <summary>
        /// The object that received PointerDown; it is non-null only between Press and Release, and
        /// Drag reports the pointer as held only while it is set.
        /// </summary>
        private GameObject pressedStick;
        /// <summary>
        /// Index into Engine.Audio of the first entry that NewSounds has not yet printed.
        /// </summary>
        private int audioSeen;

        public GameHost(TextWriter output)
        {
            this.output = output;
            // Subscribing here means state lines are written even while Build runs; the matching
            // unsubscribe is in Dispose, so a host that is never disposed keeps writing to output.
            Application.logMessageReceived += OnLogMessage;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLogMessage;
        }

        /// <summary>A fresh engine holding the persistent root (managers, states, canvas, player).</summary>
        public void Build(Options options)
        {
            // The engine must be reset and configured before SceneBuilder creates any objects; the
            // 1280 by 720 screen is the same size SceneBuilder gives the canvas.
            Engine.Reset();
            Engine.SetScreen(1280, 720);
            Engine.PrefsPath = options.PrefsPath;
            Engine.LogPath = options.LogPath;
            // Cleared together with the engine so that NewSounds and Release start from the fresh
            // world, not from entries or a stick left by an earlier build.
            audioSeen = 0;
            pressedStick = null;

            SceneBuilder.Build(options);
        }

        /// <summary>Reads commands until "quit" or the end of input.</summary>
        public void Run(TextReader input)
        {
            string line;
            // The output is flushed after every command, so a caller reading it sees each reply
            // before sending the next line; a false return from Execute (quit) ends the loop
            // before that flush.
            while ((line = input.ReadLine()) != null)
            {
                if (!Execute(line))
                {
                    break;
                }
                output.Flush();
            }
        }

        /// <summary>Runs one command line; false for "quit".</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are treated as script comments and run no
            // frames.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            // Only the first space separates the command from its argument, so click and type
            // receive the rest of the line with its inner spaces kept: "click Play Again" looks
            // for the label "Play Again".
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            // Split form of the argument, used only by drag, which needs exactly two numbers.
            string[] numbers = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            switch (command)
            {
                case "wait":
                    float seconds;
                    // The whole argument must parse as a single number, so "wait 1 2" prints the
                    // usage line and runs no frames.
                    if (!TryNumber(argument, out seconds))
                    {
                        output.WriteLine("wait <seconds>");
                        break;
                    }
                    Wait(seconds);
                    break;
                case "click":
                    if (!Click(argument))
                    {
                        output.WriteLine("no such button");
                    }
                    break;
                case "press":
                    if (!Press())
                    {
                        output.WriteLine("no aiming stick");
                    }
                    break;
                case "drag":
                    float dx, dy;
                    // Both values are parsed with the invariant culture; anything other than
                    // exactly two numbers prints the usage line without moving the pointer.
                    if (numbers.Length != 2 || !TryNumber(numbers[0], out dx) || !TryNumber(numbers[1], out dy))
                    {
                        output.WriteLine("drag <dx> <dy>");
                        break;
                    }
                    Drag(dx, dy);
                    break;
                case "release":
                    Release();
                    break;
                case "type":
                    if (!Type(argument))
                    {
                        output.WriteLine("no input field");
                    }
                    break;
                case "show":
                    // The query commands (show, sounds, log) write their lines but run no frame,
                    // so they report the state left by the previous command.
                    foreach (var shown in Show())
                    {
                        output.WriteLine(shown);
                    }
                    break;
                case "sounds":
                    foreach (var sound in NewSounds())
                    {
                        output.WriteLine(sound);
                    }
                    break;
                case "log":
                    foreach (var logLine in NewLog(argument))
                    {
                        output.WriteLine(logLine);
                    }
                    break;
                // The only path that returns false, which makes Run stop reading.
                case "quit":
                    return false;
                default:
                    output.WriteLine(Help);
                    break;
            }
            return true;
        }

        /// <summary>Runs frames for that much game time.</summary>
        public void Wait(float seconds)
        {
            // Rounds to the nearest whole frame count and never runs fewer than one frame: 1.5
            // seconds gives 75 frames, while 0 or a negative value still runs one.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public void Frame()
        {
            Engine.Frame(FrameTime);
        }

        /// <summary>Clicks the first active button, on the current screen and then on the whole canvas,
        /// whose object name or label is the given text; then runs a frame.</summary>
        public bool Click(string nameOrLabel)
        {
            // The current screen is searched first, so a matching button on the top screen wins
            // over one with the same name or label elsewhere; the canvas-wide search covers
            // everything else, including the player HUD.
            var button = FindButton(CurrentScreen(), nameOrLabel) ?? FindButton(Canvas(), nameOrLabel);
            if (button == null)
            {
                return false;
            }
            // The frame after the click lets the handlers and state changes it triggers run before
            // the command returns.
            Engine.Click(button.gameObject);
            Frame();
            return true;
        }

        /// <summary>Puts a finger down on the aiming stick's centre; then runs a frame.</summary>
        public bool Press()
        {
            var stick = AimingStick();
            if (stick == null)
            {
                return false;
            }
            // The pointer is placed on the stick before PointerDown, so later drags start from the
            // stick's centre.
            mouse = (Vector2)stick.transform.position;
            Engine.SetMouse(mouse, true);
            Engine.PointerDown(stick);
            pressedStick = stick;
            Frame();
            return true;
        }

        /// <summary>Moves the held finger by the given pixels over ten frames.</summary>
        public void Drag(float dx, float dy)
        {
            const int steps = 10;
            // The movement is split evenly: "drag 100 -50" moves (10, -5) on each of ten frames,
            // ending (100, -50) away from where it started.
            var step = new Vector2(dx, dy) / steps;
            for (int i = 0; i < steps; i++)
            {
                mouse += step;
                // Without a preceding Press the pointer moves with the button up, so it only
                // hovers.
                Engine.SetMouse(mouse, pressedStick != null);
                Frame();
            }
        }

        /// <summary>Lifts the finger; then runs a frame.</summary>
        public void Release()
        {
            // The pointer goes up even when nothing was pressed, and a frame always runs, so
            // release also steps the game by one frame.
            Engine.SetMouse(mouse, false);
            if (pressedStick != null)
            {
                Engine.PointerUp(pressedStick);
                pressedStick = null;
            }
            Frame();
        }

        /// <summary>Sets the text of the first active input field on the current screen.</summary>
        public bool Type(string text)
        {
            var screen = CurrentScreen();
            // Only the first input field found under the current screen is set; its text is
            // assigned directly and no frame runs.
            var field = screen != null ? screen.GetComponentInChildren<InputField>() : null;
            if (field == null)
            {
                return false;
            }
            field.text = text;
            return true;
        }

        /// <summary>Name of the state on top of the state machine.</summary>
        public string CurrentStateName
        {
            get
            {
                // Falls back to "(none)" when the state machine has no current state; the state's
                // class name is printed, not its object name.
                var state = Manager.Get<StateMachineManager>().currentState;
                return state != null ? state.GetType().Name : "(none)";
            }
        }

        /// <summary>The current state, its screen's visible texts and buttons, and what is in view.</summary>
        public List<string> Show()
        {
            // The state name is always the first line; screen lines follow only when a screen is
            // active, and the world lines come last.
            var lines = new List<string> { CurrentStateName };
            var screen = CurrentScreen();
            if (screen != null)
            {
                ShowScreen(screen.transform, lines);
            }
            lines.AddRange(ShowWorld());
            return lines;
        }

        /// <summary>Visible buttons, texts and input fields in hierarchy order; a button's label is part of its line.</summary>
        private static void ShowScreen(Transform t, List<string> lines)
        {
            // An inactive object hides its whole subtree, so the recursion stops here.
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            var button = t.GetComponent<Button>();
            // A button or an input field ends the recursion at its own line, so the Text that
            // labels it is not listed a second time.
            if (button != null)
            {
                lines.Add("  button " + button.name + " [" + Label(button) + "]");
                return;
            }
            var field = t.GetComponent<InputField>();
            if (field != null)
            {
                lines.Add("  input " + field.name + ": " + field.text);
                return;
            }
            var text = t.GetComponent<Text>();
            // A disabled Text is skipped, but its children are still visited.
            if (text != null && text.enabled)
            {
                lines.Add("  text " + text.name + ": " + text.text);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                ShowScreen(t.GetChild(i), lines);
            }
        }

        /// <summary>
        /// Lazily yields lines describing the 3D view in screen pixels: the aim point, each enemy's
        /// target point with its distance from the camera, the hit-camera banner, and world-space
        /// texts. It yields nothing when there is no player or main camera, or while the player's
        /// input is disabled.
        /// </summary>
        private IEnumerable<string> ShowWorld()
        {
            var player = UnityEngine.Object.FindObjectOfType<Player>();
            var camera = Camera.main;
            if (player == null || camera == null || !player.GetComponent<PlayerInput>().enabled)
            {
                yield break;
            }
            var spawn = player.GetComponent<PlayerWeapon>().arrowSpawnTransform;
            yield return "  aim at " + Pixels(camera.WorldToScreenPoint(spawn.position));
            foreach (var enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
            {
                var at = enemy.bestTargetTransform.position;
                // The distance runs from the camera to the target point, in metres with one
                // decimal (for example "18.0 m"), and uses invariant formatting so the output does
                // not depend on locale.
                yield return "  target " + enemy.name + (enemy.isDead ? " (dead)" : string.Empty) + " at " + Pixels(camera.WorldToScreenPoint(at))
                    + ", " + Vector3.Distance(camera.transform.position, at).ToString("0.0", CultureInfo.InvariantCulture) + " m";
            }
            var hitCamera = player.GetComponent<PlayerHitCamera>();
            // The banner is reported while the hit animator's Visible flag is set; its text is
            // added only when the text container is active, and SceneBuilder leaves that container
            // off at the start.
            if (hitCamera.runHitAnimator.GetBool("Visible"))
            {
                yield return "  hit camera" + (hitCamera.runHitTextContainer.activeInHierarchy ? ": " + hitCamera.runHitText.text : string.Empty);
            }
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                // Texts under any Canvas belong to screens and are listed by ShowScreen; only
                // world-space texts, such as copies of the PointsLabel prefab, are reported here.
                if (text.GetComponentInParent<Canvas>() == null)
                {
                    yield return "  label " + text.text + " at " + Pixels(camera.WorldToScreenPoint(text.transform.position));
                }
            }
        }

        /// <summary>Sounds played since the last call, then the looping sounds still playing.</summary>
        public List<string> NewSounds()
        {
            var lines = new List<string>();
            // The cursor moves past every entry it prints, so each played sound appears exactly
            // once across calls; an entry with no position is shown as 2D, and a null mixer group
            // as "-".
            for (; audioSeen < Engine.Audio.Count; audioSeen++)
            {
                var entry = Engine.Audio[audioSeen];
                var where = entry.position.HasValue ? "at " + Format(entry.position.Value) : "2D";
                lines.Add("  " + entry.clip + " " + where + " group " + (entry.group ?? "-") + (entry.muted ? " muted" : string.Empty));
            }
            // Unlike the played-sound entries, the looping line is recomputed from the scene on
            // every call and is always present, reading "nothing" when no looping source is
            // playing.
            var looping = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.loop && a.isPlaying).Select(a => a.clip.name);
            lines.Add("  looping now: " + (looping.Any() ? string.Join(", ", looping) : "nothing"));
            return lines;
        }

        /// <summary>Debug lines since the last call that contain the filter, at most the last 30.</summary>
        public List<string> NewLog(string filter)
        {
            // Matching is ordinal and case-sensitive; an empty filter keeps every line.
            var lines = Engine.Log.Where(l => string.IsNullOrEmpty(filter) || l.Contains(filter)).Select(l => "  " + l).ToList();
            // The log is cleared whether or not its lines matched, so lines filtered out now are
            // also gone for later calls.
            Engine.Log.Clear();
            // Keeps only the newest 30 lines: with 45 matching lines the first 15 are skipped, and
            // with fewer than 30, Max keeps the skip at 0.
            return lines.Skip(Math.Max(0, lines.Count - 30)).ToList();
        }

        /// <summary>The top screen: the last active connector under the canvas.</summary>
        public GameObject CurrentScreen()
        {
            var canvas = Canvas();
            if (canvas == null)
            {
                return null;
            }
            // Walks the canvas children from last to first, because later siblings draw over
            // earlier ones; children without a UIConnector, such as the player HUD, are never
            // taken as the screen.
            for (int i = canvas.transform.childCount - 1; i >= 0; i--)
            {
                var child = canvas.transform.GetChild(i);
                if (child.gameObject.activeInHierarchy && child.GetComponent<UIConnector>() != null)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        private static GameObject Canvas()
        {
            var canvasManager = Manager.Get<CanvasManager>();
            // Returns null when the canvas manager or its canvas is missing, which makes
            // CurrentScreen and the canvas-wide button search find nothing.
            return canvasManager != null && canvasManager.canvas != null ? canvasManager.canvas.gameObject : null;
        }

        private static GameObject AimingStick()
        {
            var player = UnityEngine.Object.FindObjectOfType<Player>();
            if (player == null)
            {
                return null;
            }
            var stick = player.GetComponent<PlayerInput>().analogStick;
            // An inactive stick counts as absent, so press outside gameplay reports that there is
            // no aiming stick.
            return stick != null && stick.gameObject.activeInHierarchy ? stick.gameObject : null;
        }

        private static Button FindButton(GameObject root, string nameOrLabel)
        {
            if (root == null)
            {
                return null;
            }
            // Matches the object name or the label exactly; since Label returns an empty string
            // for a button without text, an empty argument matches the first unlabelled button.
            return root.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == nameOrLabel || Label(b) == nameOrLabel);
        }

        private static string Label(Button button)
        {
            // The first Text among the button's children is taken as its label.
            var text = button.GetComponentInChildren<Text>();
            return text != null ? text.text : string.Empty;
        }

        /// <summary>Prints the state changes the state machine logs.</summary>
        private void OnLogMessage(string condition, string stackTrace, LogType type)
        {
            const string started = "State started: ";
            const string resumed = "State resumed: ";
            // The prefixes are compared ordinally; every other message is ignored by this handler.
            if (condition.StartsWith(started, StringComparison.Ordinal))
            {
                output.WriteLine("[state] " + condition.Substring(started.Length));
            }
            else if (condition.StartsWith(resumed, StringComparison.Ordinal))
            {
                output.WriteLine("[state] " + condition.Substring(resumed.Length) + " (resumed)");
            }
        }

        private static bool TryNumber(string s, out float value)
        {
            // The invariant culture makes a decimal point parse on any locale; NumberStyles.Float
            // also accepts a sign, an exponent and surrounding spaces.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static string Pixels(Vector3 screenPoint)
        {
            // A point with z at or below zero lies behind the camera, where its x and y are not a
            // visible position, so no pixels are printed.
            if (screenPoint.z <= 0)
            {
                return "(behind the camera)";
            }
            // Pixels are rounded to whole numbers, so (640.4, 359.6) prints as (640, 360).
            return "(" + Mathf.RoundToInt(screenPoint.x) + ", " + Mathf.RoundToInt(screenPoint.y) + ")";
        }

        private static string Format(Vector3 v)
        {
            // Each axis gets one decimal with invariant formatting, for example (1.0, 0.5, 16.0).
            return "(" + v.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.0", CultureInfo.InvariantCulture)
                + ", " + v.z.ToString("0.0", CultureInfo.InvariantCulture) + ")";
        }
    }
}
