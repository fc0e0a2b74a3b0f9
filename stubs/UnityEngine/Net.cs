// Stands in for the Unity engine's WWW/WWWForm (real HTTP requests) and the phone's on-screen keyboard.
// The setting UNITY_HOST_MAP ("host=127.0.0.1:port,...") sends requests for a host to this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        internal HttpContent Content()
        {
            return new FormUrlEncodedContent(fields);
        }
    }

    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<HttpResponseMessage> request;
        private byte[] body;
        private string failure;
        private bool finished;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Uri target = Map(new Uri(url));
            request = form == null ? client.GetAsync(target) : client.PostAsync(target, form.Content());
        }

        public string url { get; private set; }

        /// <summary>The address a request goes to, after the host map setting.</summary>
        internal static Uri Map(Uri uri)
        {
            // Unity's WWW always sends to the URL's own host. Here the first UNITY_HOST_MAP entry
            // whose name matches the host, ignoring case, sends the request to the mapped address
            // instead, keeping the scheme, path and query and dropping the URL's own port. Entries
            // without exactly one '=' are skipped.
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "";
            foreach (string entry in map.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
                string[] pair = entry.Split('=');
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) {
                    return new Uri(uri.Scheme + "://" + pair[1].Trim() + uri.PathAndQuery);
                }
            }
            return uri;
        }

        public bool isDone
        {
            get
            {
                if (!finished && request.IsCompleted) {
                    Finish();
                }
                return finished;
            }
        }

        internal void WaitUntilDone()
        {
            try {
                request.Wait();
            } catch (AggregateException) {
            }
            Finish();
        }

        private void Finish()
        {
            if (finished) {
                return;
            }
            finished = true;
            if (request.IsFaulted || request.IsCanceled) {
                Exception e = request.Exception != null ? request.Exception.GetBaseException() : null;
                failure = e != null ? e.Message : "Request timed out";
                body = new byte[0];
                return;
            }
            HttpResponseMessage response = request.Result;
            body = response.Content.ReadAsByteArrayAsync().Result;
            if (!response.IsSuccessStatusCode) {
                failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }

        public string text
        {
            get { return isDone ? Encoding.UTF8.GetString(body) : ""; }
        }

        public void Dispose()
        {
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default,
        ASCIICapable,
        NumbersAndPunctuation,
        URL,
        NumberPad,
        PhonePad,
        NamePhonePad,
        EmailAddress
    }

    /// <summary>The phone's on-screen keyboard; the host types into it (EngineHost.TypeText).</summary>
    public sealed class TouchScreenKeyboard
    {
        private bool activeValue;

        public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            this.text = text;
            activeValue = true;
            EngineHost.keyboards.Add(this);
            Console.WriteLine("[keyboard] open (" + keyboardType + "): " + textPlaceholder);
        }

        public string text { get; set; }
        public bool done { get; private set; }

        public bool active
        {
            get { return activeValue; }
            set
            {
                if (!value && activeValue) {
                    Close();
                }
                activeValue = value;
            }
        }

        internal void Close()
        {
            activeValue = false;
            done = true;
        }
    }
}
