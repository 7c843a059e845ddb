// Stand-in for UnityEngine.WWW (Unity is not on this machine): a real HTTP GET. Only hosts named in GAME_HOSTS
// (name=127.0.0.1:port;...) are reached, on this machine, and only when GAME_ONLINE=1; any other host fails.
// A request counts as done from the frame after it was made (the frame waits for it), so runs are repeatable.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> task;
        readonly int frame;

        public WWW(string url)
        {
            frame = Engine.frameCount;
            task = Get(url);
        }

        static async Task<string> Get(string url)
        {
            var uri = new Uri(url);
            string target = null;
            foreach (string pair in (Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                if (kv.Length == 2 && kv[0].Trim() == uri.Host) target = kv[1].Trim();
            }
            if (!Application.Online || target == null) throw new HttpRequestException("Cannot resolve destination host");
            var local = new UriBuilder(uri) { Host = target.Split(':')[0], Port = target.Contains(':') ? int.Parse(target.Split(':')[1]) : 80 };
            using var response = await client.GetAsync(local.Uri).ConfigureAwait(false);
            string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return body;
        }

        public bool isDone
        {
            get
            {
                if (Engine.frameCount == frame) return false;
                try { task.Wait(); } catch { }
                return true;
            }
        }
        public string error => isDone && task.IsFaulted ? task.Exception.GetBaseException().Message : null;
        public string text => isDone && task.IsCompletedSuccessfully ? task.Result : "";
    }
}
