// Stand-in for the Unity engine (not available here): WWW, a real HTTP GET. It reaches the web
// through the standard http_proxy setting (HttpClient honours it), which the start points at the
// local web-host stand-in. A request is done at the start of the frame after it was made, so runs
// are repeatable.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly List<WWW> pending = new List<WWW>();

        readonly Task request;
        byte[] body = new byte[0];
        string failure;
        bool finished;

        public readonly string url;

        public WWW(string url)
        {
            this.url = url;
            request = Fetch();
            lock (pending) pending.Add(this);
        }

        async Task Fetch()
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        internal static void WaitForRequests()
        {
            List<WWW> started;
            lock (pending) { started = new List<WWW>(pending); pending.Clear(); }
            foreach (WWW w in started)
            {
                if (!w.request.Wait(TimeSpan.FromSeconds(15))) w.failure = "Request timeout";
                w.finished = true;
            }
        }

        public bool isDone { get { return finished; } }
        public string error { get { return finished ? failure : null; } }
        public string text { get { return finished ? Encoding.UTF8.GetString(body) : ""; } }

        /// <summary>A PNG's size is read from its header; the stand-in renderer keeps no pixels.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = body;
                if (!finished || b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return null;
                int width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                int height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
                return new Texture2D(width, height, TextureFormat.RGBA32, false) { name = url };
            }
        }
    }
}
