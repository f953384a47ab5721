// Stands in for the legacy UnityEngine.WWW: a GET through HttpClient for http(s) URLs, a file read otherwise, awaited by a coroutine.
// Facebook's picture host is served from this machine: FACEBOOK_GRAPH_URL, else the Gaia server stand-in's GAIA_SERVER_URL.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient();
        // requests in flight: a frame waits for them up to a frame's real time, as a device would
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<Task, bool> s_inFlight = new System.Collections.Concurrent.ConcurrentDictionary<Task, bool>();
        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        readonly Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;

        public const string GRAPH_URL_VAR = "FACEBOOK_GRAPH_URL";
        const string GRAPH_HOST = "graph.facebook.com";

        public WWW(string url)
        {
            this.url = url;
            m_task = Task.Run(() => fetch(onThisMachine(url)));
            s_inFlight[m_task] = true;
            m_task.ContinueWith(t => s_inFlight.TryRemove(t, out _));
        }

        static string onThisMachine(string u)
        {
            if (!Uri.TryCreate(u, UriKind.Absolute, out Uri uri) || !uri.Host.Equals(GRAPH_HOST, StringComparison.OrdinalIgnoreCase)) return u;
            string local = Environment.GetEnvironmentVariable(GRAPH_URL_VAR);
            if (string.IsNullOrEmpty(local)) local = Environment.GetEnvironmentVariable("GAIA_SERVER_URL");
            if (string.IsNullOrEmpty(local)) local = "http://127.0.0.1:8787/";
            return local.TrimEnd('/') + uri.PathAndQuery;
        }

        async Task fetch(string u)
        {
            try
            {
                if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using (HttpResponseMessage r = await s_client.GetAsync(u, m_cancel.Token))
                    {
                        m_bytes = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                else
                {
                    string path = u.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(u).LocalPath : u;
                    m_bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                m_error = e.InnerException?.Message ?? e.Message;
            }
        }

        internal static void awaitInFlight()
        {
            Task[] tasks = s_inFlight.Keys.ToArray();
            if (tasks.Length > 0) Task.WaitAll(tasks, (int)(1000 * Engine.FRAME_TIME));
        }

        public string url { get; private set; }
        public bool isDone { get { return m_task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { m_task.Wait(); return m_error; } }
        public byte[] bytes { get { m_task.Wait(); return m_bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }
        public void Dispose() { m_cancel.Cancel(); }
    }
}
