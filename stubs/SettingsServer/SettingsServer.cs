// Replacement for the studio's settings server on 127.0.0.1: GET settings/<game> answers the settings file (read at
// each request), POST feedback/<game> keeps and prints the text, anything else answers 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.SettingsServer
{
    public class SettingsServer
    {
        private readonly string settingsPath;
        private readonly List<string> feedback = new List<string>();
        private HttpListener listener;
        private Thread thread;

        // settingsPath defaults to settings.json beside this assembly.
        public SettingsServer(string settingsPath = null)
        {
            this.settingsPath = settingsPath ?? Path.Combine(Path.GetDirectoryName(typeof(SettingsServer).Assembly.Location), "settings.json");
        }

        // Base address with a trailing slash, e.g. http://127.0.0.1:5123/.
        public string Url { get; private set; }

        public List<string> Feedback
        {
            get
            {
                lock (feedback)
                {
                    return new List<string>(feedback);
                }
            }
        }

        public void Start()
        {
            // The free port may be taken before the listener binds it; then another is tried.
            for (var attempt = 1; ; attempt++)
            {
                var url = "http://127.0.0.1:" + FreePort() + "/";
                var candidate = new HttpListener();
                candidate.Prefixes.Add(url);
                try
                {
                    candidate.Start();
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    candidate.Close();
                    continue;
                }
                listener = candidate;
                Url = url;
                thread = new Thread(() => Serve(candidate)) { IsBackground = true };
                thread.Start();
                return;
            }
        }

        public void Stop()
        {
            if (listener == null)
            {
                return;
            }
            listener.Close();
            listener = null;
            thread.Join(5000);
            Url = null;
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve(HttpListener serving)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = serving.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception)
                {
                    Answer(context, 500, "error");
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            var game = segments.Length == 2 ? Uri.UnescapeDataString(segments[1]) : "";
            if (game.Length > 0 && segments[0] == "settings" && request.HttpMethod == "GET" && File.Exists(settingsPath))
            {
                context.Response.ContentType = "application/json; charset=utf-8";
                Answer(context, 200, File.ReadAllText(settingsPath));
            }
            else if (game.Length > 0 && segments[0] == "feedback" && request.HttpMethod == "POST")
            {
                string text;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                lock (feedback)
                {
                    feedback.Add(text);
                }
                Console.WriteLine("[server] feedback for " + game + ": " + text);
                Answer(context, 200, "ok");
            }
            else
            {
                Answer(context, 404, "not found");
            }
        }

        private static void Answer(HttpListenerContext context, int status, string body)
        {
            try
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client has gone.
            }
        }
    }
}
