// Engine stand-in: WWW and WWWForm, making the HTTP request through System.Net.Http. A coroutine
// that yields a WWW resumes once it is done.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }
    }

    public class WWW
    {
        private static HttpClient _client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };
        private Task<string> _task;

        /// <summary>Requests not yet answered, for the host to wait on.</summary>
        public static int pending;

        /// <summary>Posts the form to url.</summary>
        public WWW(string url, WWWForm form)
        {
            System.Threading.Interlocked.Increment(ref pending);
            _task = Post(url, form.fields);
            _task.ContinueWith(t => System.Threading.Interlocked.Decrement(ref pending));
        }

        private static async Task<string> Post(string url, Dictionary<string, string> fields)
        {
            HttpResponseMessage response = await _client.PostAsync(url, new FormUrlEncodedContent(fields));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public bool isDone { get { return _task.IsCompleted; } }

        public string text { get { return _task.IsCompletedSuccessfully ? _task.Result : string.Empty; } }

        public string error
        {
            get
            {
                if (!_task.IsCompleted || _task.IsCompletedSuccessfully)
                    return null;
                return _task.Exception != null ? _task.Exception.GetBaseException().Message : "canceled";
            }
        }
    }
}
