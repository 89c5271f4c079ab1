/*
 * Test harness that starts one game run. It writes a settings file merged from the shipped
 * settings.json and the test's overrides, points the engine's prefs at a temp file seeded with the
 * given ints, optionally serves the settings through a SettingsServer, captures console output and
 * builds the GameHost. Tests then drive the run through Do and read it through State, Printed,
 * Screen and Sounds, and Dispose undoes the setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Example;
using Stubs.SettingsServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One run of the game as the example starts it: the settings server with the given settings, the
    /// example's world on fresh saved progress, and its command loop.
    /// </summary>
    public sealed class Play : IDisposable
    {
        public readonly GameHost host;
        public readonly StringWriter output = new StringWriter();
        public readonly SettingsServer server;
        private readonly string prefsPath = Path.GetTempFileName();
        private readonly string settingsPath = Path.GetTempFileName();
        /// <summary>
        /// Kept so that Dispose can put the real console back.
        /// </summary>
        private readonly TextWriter console = Console.Out;

        public Play(Dictionary<string, int> prefs = null, string settings = null, bool withServer = true, bool developer = false, string missing = null)
        {
            var json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"))).AsObject();
            foreach (var pair in settings == null ? new JsonObject() : JsonNode.Parse(settings).AsObject())
            {
                // Each override is re-parsed into a fresh node, because a node that already
                // belongs to one JSON object can't be added to another. A null override stays as
                // JSON null, which differs from a removed key.
                json[pair.Key] = pair.Value == null ? null : JsonNode.Parse(pair.Value.ToJsonString());
            }
            if (missing != null)
            {
                // Removes the key entirely, so the game sees it as missing rather than unreadable.
                json.Remove(missing);
            }
            File.WriteAllText(settingsPath, json.ToJsonString());

            // The prefs path is set before DeleteAll, so the wipe and the seed both go to this
            // run's temp file.
            Engine.PrefsPath = prefsPath;
            PlayerPrefs.DeleteAll();
            foreach (var pair in prefs ?? new Dictionary<string, int>())
            {
                PlayerPrefs.SetInt(pair.Key, pair.Value);
            }

            var options = new GameHost.Options { PrefsPath = prefsPath, Developer = developer };
            // Without a server, HomeUrl stays unset.
            if (withServer)
            {
                server = new SettingsServer(settingsPath);
                server.Start();
                options.HomeUrl = server.Url;
            }
            // Output goes through a synchronized writer, so writes from several threads don't
            // interleave inside the StringWriter.
            var writer = TextWriter.Synchronized(output);
            Console.SetOut(writer);
            host = new GameHost(writer);
            host.Build(options);
        }

        public string State
        {
            get { return host.CurrentStateName; }
        }

        public string Printed
        {
            get { return output.ToString(); }
        }

        public List<string> Screen
        {
            get { return host.Show(); }
        }

        public void Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                // Each command must report success, with the command as the failure message. Since
                // Printed is cumulative, one "no such button" line fails this command and every
                // later one.
                Assert.True(host.Execute(command), command);
                Assert.DoesNotContain("no such button", Printed);
            }
        }

        /// <summary>From the start to the level's first frame of play, past its tutorial or rules screen.</summary>
        public void PlayLevel(int levelNo)
        {
            // Waits past the title, opens the list, picks the level, waits for its rules or
            // tutorial screen and starts.
            Do("wait 9", "click startButton", "click " + levelNo, "wait 1", "click startButton");
            Assert.Equal("GameplayState", State);
        }

        /// <summary>Aims from the stick's centre, moved by the drag, and shoots; waits for the arrow.</summary>
        public void Shoot(string drag = null, float flight = 2f)
        {
            // Presses, optionally drags, holds for 0.3 s, releases and waits the flight time; with
            // no drag, the shot goes straight from the centre.
            Do("press");
            if (drag != null)
            {
                Do("drag " + drag);
            }
            Do("wait 0.3", "release", "wait " + flight);
        }

        public List<string> Sounds()
        {
            // Lists each recorded sound as its clip name, marked positioned when it had a position
            // and muted when muted.
            return Engine.Audio.Select(a => a.clip + (a.position.HasValue ? " positioned" : "") + (a.muted ? " muted" : "")).ToList();
        }

        public void Dispose()
        {
            // The host is disposed before the console is restored, so its last output is still
            // captured; Engine.Reset and the deleted temp files leave nothing for the next test.
            host.Dispose();
            Console.SetOut(console);
            if (server != null)
            {
                server.Stop();
            }
            Engine.Reset();
            File.Delete(prefsPath);
            File.Delete(settingsPath);
        }
    }
}
