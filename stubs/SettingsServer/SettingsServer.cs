// Replacement for the studio's settings server: serves the game's settings file and keeps the feedback sent to it, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.SettingsServer
{
    /// <summary>
    /// GET &lt;Url&gt;settings/&lt;game&gt; answers the settings file (read at each request) as JSON;
    /// POST &lt;Url&gt;feedback/&lt;game&gt; keeps the text in Feedback and prints "[server] feedback for &lt;game&gt;: &lt;text&gt;".
    /// Anything else answers 404.
    /// </summary>
    public partial class SettingsServer : IDisposable
    {
        private readonly string settingsPath;
        private readonly List<string> feedback = new List<string>();
        private readonly object sync = new object();
        private HttpListener listener;
        private Thread thread;

        /// <summary>settingsPath defaults to settings.json beside this assembly.</summary>
        public SettingsServer(string settingsPath = null)
        {
            this.settingsPath = settingsPath ?? Path.Combine(
                Path.GetDirectoryName(typeof(SettingsServer).Assembly.Location) ?? AppContext.BaseDirectory, "settings.json");
        }

        /// <summary>Base address with a trailing slash, e.g. http://127.0.0.1:5123/; null until started.</summary>
        public string Url { get; private set; }

        public int Port { get; private set; }

        public string SettingsPath
        {
            get { return settingsPath; }
        }

        /// <summary>Feedback texts received, oldest first.</summary>
        public List<string> Feedback
        {
            get
            {
                lock (sync)
                {
                    return new List<string>(feedback);
                }
            }
        }

        /// <summary>Starts listening on 127.0.0.1:port; port 0 picks a free port.</summary>
        public void Start(int port = 0)
        {
            if (listener != null)
            {
                throw new InvalidOperationException("The settings server is already started.");
            }
            Exception last = null;
            for (var attempt = 0; attempt < 5; attempt++)
            {
                var chosen = port != 0 ? port : FreePort();
                var candidate = new HttpListener();
                candidate.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
                try
                {
                    candidate.Start();
                }
                catch (HttpListenerException e)
                {
                    candidate.Close();
                    last = e;
                    if (port != 0)
                    {
                        break;
                    }
                    continue;
                }
                listener = candidate;
                Port = chosen;
                Url = "http://127.0.0.1:" + chosen + "/";
                thread = new Thread(Serve) { IsBackground = true, Name = "SettingsServer" };
                thread.Start(candidate);
                return;
            }
            throw new InvalidOperationException("The settings server could not listen on 127.0.0.1.", last);
        }

        /// <summary>Stops listening and waits for the serving thread to end.</summary>
        public void Stop()
        {
            var current = listener;
            if (current == null)
            {
                return;
            }
            listener = null;
            try
            {
                current.Stop();
                current.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(5000);
            }
            thread = null;
            Url = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve(object state)
        {
            var serving = (HttpListener)state;
            while (serving.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = serving.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception)
                {
                    TryAnswer(context, 500, "text/plain", "error");
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            if (segments.Length == 2 && segments[1].Length > 0)
            {
                var game = Uri.UnescapeDataString(segments[1]);
                if (segments[0] == "settings" && request.HttpMethod == "GET")
                {
                    string json;
                    try
                    {
                        json = File.ReadAllText(settingsPath);
                    }
                    catch (IOException)
                    {
                        TryAnswer(context, 404, "text/plain", "no settings");
                        return;
                    }
                    TryAnswer(context, 200, "application/json", json);
                    return;
                }
                if (segments[0] == "feedback" && request.HttpMethod == "POST")
                {
                    string body;
                    using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    var text = FeedbackText(body, request.ContentType);
                    lock (sync)
                    {
                        feedback.Add(text);
                    }
                    Console.WriteLine("[server] feedback for " + game + ": " + text);
                    TryAnswer(context, 200, "text/plain", "ok");
                    return;
                }
            }
            TryAnswer(context, 404, "text/plain", "not found");
        }

        /// <summary>A form post gives its "text", "feedback" or "message" field, or its only field; other bodies are the text.</summary>
        private static string FeedbackText(string body, string contentType)
        {
            if (contentType == null || !contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                return body;
            }
            var fields = new Dictionary<string, string>();
            foreach (var pair in body.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                var eq = pair.IndexOf('=');
                var key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                var value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                fields[key] = value;
            }
            foreach (var key in new[] { "text", "feedback", "message" })
            {
                string value;
                if (fields.TryGetValue(key, out value))
                {
                    return value;
                }
            }
            if (fields.Count == 1)
            {
                foreach (var value in fields.Values)
                {
                    return value;
                }
            }
            return body;
        }

        private static void TryAnswer(HttpListenerContext context, int status, string contentType, string body)
        {
            try
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.ContentEncoding = Encoding.UTF8;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                try
                {
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
