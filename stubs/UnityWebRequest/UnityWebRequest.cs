// Stand-in for Unity's web requests (UnityEngine.Networking): real HTTP GETs through HttpClient. When the environment
// variable GAME_SERVER_URL is set (e.g. http://127.0.0.1:8080), it replaces the scheme, host and port of every request URL.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal string body;

        public string text { get { return body; } }
    }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();

        readonly string url;
        Task task;

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        // True once the request has finished, whether it succeeded or not. Frames take no time here, so each look waits up
        // to one frame's time (1/30 s) for the answer, as a frame lasts on the device.
        public bool isDone { get { return task != null && task.Wait(TimeSpan.FromSeconds(1.0 / EnginePlayer.FramesPerSecond)); } }

        public void SendWebRequest()
        {
            if (task == null) task = Send();
        }

        async Task Send()
        {
            try
            {
                using (var response = await client.GetAsync(Target(url)).ConfigureAwait(false))
                {
                    downloadHandler.body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    isHttpError = !response.IsSuccessStatusCode;
                    if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
        }

        static string Target(string url)
        {
            var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server)) return url;
            var serverUri = new Uri(server);
            return new UriBuilder(new Uri(url)) { Scheme = serverUri.Scheme, Host = serverUri.Host, Port = serverUri.Port }.Uri.ToString();
        }
    }
}
