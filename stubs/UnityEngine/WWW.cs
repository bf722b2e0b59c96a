// Stand-in for Unity's engine: WWW makes a real HTTP request through .NET; isDone turns true when it ends.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<HttpResponseMessage> request;
        byte[] body;
        string failure;

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage m = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                m.Content = new ByteArrayContent(postData);
                m.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                    if (!m.Headers.TryAddWithoutValidation(h.Key, h.Value) && m.Content != null)
                    {
                        m.Content.Headers.Remove(h.Key);
                        m.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
            request = client.SendAsync(m);
        }

        public bool isDone { get { return request.IsCompleted; } }
        public byte[] bytes { get { Finish(); return body ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public string error { get { Finish(); return failure; } }

        // The host lets a request finish within the frame that waits for it, so simulated frames stay in step.
        internal bool Wait() { try { request.Wait(10000); } catch (System.Exception) { } return isDone; }

        void Finish()
        {
            if (body != null || failure != null) return;
            try
            {
                HttpResponseMessage r = request.Result;
                body = r.Content.ReadAsByteArrayAsync().Result;
                if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (System.Exception e) { failure = (e.InnerException ?? e).Message; }
        }
    }
}
