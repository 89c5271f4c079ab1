/*
 * Parses the command line, optionally starts the local settings server and points the game's home
 * URL at it, then builds a GameHost on the console streams and runs commands until quit or end of
 * input. Exit code 2 means bad arguments; 0 means the command loop ended normally.
 */
using System;
using System.IO;

namespace Example
{
    /// <summary>
    /// Starts the game: the settings server, the world the first scene would hold, then the
    /// command loop on standard input.
    /// Arguments: --no-server, --developer, --prefs &lt;path&gt;.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Both files default to the program's base directory rather than the working
            // directory.
            var options = new GameHost.Options
            {
                PrefsPath = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"),
                LogPath = Path.Combine(AppContext.BaseDirectory, "game.log")
            };
            bool startServer = true;

            for (int i = 0; i < args.Length; i++)
            {
                // Arguments are matched exactly and in order; the first unknown one prints the
                // usage line and exits with 2 before anything starts.
                switch (args[i])
                {
                    case "--no-server":
                        startServer = false;
                        break;
                    case "--developer":
                        options.Developer = true;
                        break;
                    case "--prefs":
                        if (i + 1 >= args.Length)
                        {
                            Console.Error.WriteLine("--prefs needs a path");
                            return 2;
                        }
                        // Consumes the next argument as the path, so "--prefs --developer" takes
                        // "--developer" as a file name.
                        options.PrefsPath = args[++i];
                        break;
                    default:
                        Console.Error.WriteLine("usage: Example [--no-server] [--developer] [--prefs <path>]");
                        return 2;
                }
            }

            Stubs.SettingsServer.SettingsServer server = null;
            if (startServer)
            {
                // Started before Build so that its Url replaces the default HomeUrl the connection
                // manager receives.
                server = new Stubs.SettingsServer.SettingsServer();
                server.Start();
                options.HomeUrl = server.Url;
            }

            // Removes the previous run's log before the engine can write a new one; File.Delete
            // does nothing when the file is absent.
            File.Delete(options.LogPath);
            try
            {
                // The host is disposed, which detaches its log handler, before the server is
                // stopped.
                using (var host = new GameHost(Console.Out))
                {
                    host.Build(options);
                    host.Run(Console.In);
                }
            }
            finally
            {
                // The finally block stops the server even when building or running throws.
                if (server != null)
                {
                    server.Stop();
                }
            }
            return 0;
        }
    }
}
