// Stand-in for Unity's web requests (WWW, WWWForm, UnityEngine.Networking.UnityWebRequest) and
// JsonUtility: real HTTP through HttpClient, which honours the standard proxy setting.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>A coroutine that yields one of these waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : CustomYieldInstruction
    {
        private readonly Task task;

        internal AsyncOperation(Task task)
        {
            this.task = task;
        }

        public override bool keepWaiting { get { return !task.IsCompleted; } }
    }

    internal class HttpResult
    {
        public string error;
        public string text = "";

        internal static Task<HttpResult> Send(string url, HttpContent content, int timeout)
        {
            return Task.Run(async () =>
            {
                HttpResult result = new HttpResult();
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        if (timeout > 0)
                        {
                            client.Timeout = TimeSpan.FromSeconds(timeout);
                        }
                        HttpResponseMessage response = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content);
                        result.text = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            result.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    result.error = e.Message;
                }
                return result;
            });
        }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private readonly Task<HttpResult> task;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            task = HttpResult.Send(url, form == null ? null : new FormUrlEncodedContent(form.fields), 0);
        }

        public override bool keepWaiting { get { return !task.IsCompleted; } }

        public string error { get { return task.Result.error; } }

        public string text { get { return task.Result.text; } }

        /// <summary>
        /// The downloaded bytes are ignored and an empty texture is returned, where Unity's WWW
        /// decodes the downloaded image into the texture.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(); } }
    }

    public class Texture2D : Object
    {
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // Public properties are filled too. Unity's JsonUtility fills only serializable fields
            // and ignores properties.
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url;
        /// <summary>Seconds; 0 for no limit.</summary>
        public int timeout;
        private Task<HttpResult> task;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        public AsyncOperation Send()
        {
            task = HttpResult.Send(url, null, timeout);
            return new AsyncOperation(task);
        }

        /// <summary>
        /// Any non-success HTTP status counts as an error here. Unity's isError is true only for
        /// system errors such as DNS or socket failures, not for HTTP error codes.
        /// </summary>
        public bool isError { get { return task.Result.error != null; } }

        public DownloadHandler downloadHandler { get { return new DownloadHandler { text = task.Result.text }; } }

        /// <summary>Nothing to release here: Send's HTTP client is released when the request ends.</summary>
        public void Dispose()
        {
        }
    }
}
