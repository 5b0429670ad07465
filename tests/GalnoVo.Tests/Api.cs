using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace GalnoVo.Tests
{
    /// <summary>
    /// Drives the started host over HTTP as the mobile clients do: JSON bodies and the token
    /// header that the session endpoints hand out.
    /// </summary>
    public static class Api
    {
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("GALNOVO_URL") ?? "http://127.0.0.1:8080/";
        public static readonly string RunFolder = Environment.GetEnvironmentVariable("GALNOVO_RUN") ?? "/tmp/galnovo";
        private static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromMinutes(3) };

        public static JObject Post(string route, object body, string token = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, route)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            return Send(request, token);
        }

        public static JObject Get(string route, string token = null)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, route), token);
        }

        public static string GetPage(string route)
        {
            return Client.GetStringAsync(route).Result;
        }

        private static JObject Send(HttpRequestMessage request, string token)
        {
            if (token != null)
                request.Headers.Add("token", token);
            string text = Client.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
            // Some actions answer with the JSON of their response serialized once more as a string.
            var parsed = JToken.Parse(text);
            return parsed.Type == JTokenType.String ? JObject.Parse((string)parsed) : (JObject)parsed;
        }

        /// <summary>
        /// What the mail and push stand-ins have received since the host started.
        /// </summary>
        public static string MailLog() { return File.ReadAllText(Path.Combine(RunFolder, "mail.log")); }

        public static string PushLog() { return File.ReadAllText(Path.Combine(RunFolder, "push.log")); }

        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    }
}
