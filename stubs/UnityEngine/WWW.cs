// Stand-in for Unity's engine: WWW and WWWForm, real HTTP (done synchronously, so isDone before the next frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
        byte[] data;

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public Texture2D texture
        {
            get
            {
                var size = Texture2D.ImageSize(data);
                return size == null ? new Texture2D(8, 8) : new Texture2D(size.Value.Item1, size.Value.Item2);
            }
        }

        public WWW(string url) { this.url = url; Fetch(null); }
        public WWW(string url, WWWForm form) { this.url = url; Fetch(form.data); }

        void Fetch(byte[] post)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) { data = File.ReadAllBytes(uri.LocalPath); return; }
                // Only this machine is reached: an address the code names (e.g. the dev path's photos) fails as unreachable.
                if (!uri.IsLoopback) { error = "Couldn't resolve host " + uri.Host; return; }
                var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (post != null)
                {
                    req.Content = new ByteArrayContent(post);
                    req.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                using (var resp = client.Send(req))
                {
                    data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
                if (string.IsNullOrEmpty(error)) error = "Failed to connect";
            }
            finally { isDone = true; }
        }

        /// <summary>
        /// Dispose does nothing here; in Unity it aborts a request still running and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
