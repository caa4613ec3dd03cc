// Stand-in for the game engine's web requests (UnityEngine.Networking): a real HTTP GET in the
// background, polled through isDone.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// Every request here gives up after ten seconds and then ends as ConnectionError, while
        /// the engine's UnityWebRequest has no timeout unless its timeout property is set.
        /// </summary>
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string m_Url;

        private UnityWebRequest(string url) { m_Url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        public Result result { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        /// <summary>The engine frees the request's native buffers here; this one has none.</summary>
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(m_Url))
                    {
                        downloadHandler.text = await response.Content.ReadAsStringAsync();
                        result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    }
                }
                catch (Exception)
                {
                    result = Result.ConnectionError;
                }
                operation.isDone = true;
            });
            return operation;
        }
    }

    public class UnityWebRequestAsyncOperation
    {
        private volatile bool m_Done;
        public bool isDone { get { return m_Done; } internal set { m_Done = value; } }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
