using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Each push the gateway stand-in received: the posted model, with its message parsed.
        /// </summary>
        public static List<JObject> Pushes()
        {
            var pushes = new List<JObject>();
            foreach (string line in File.ReadAllLines(Path.Combine(RunFolder, "push.log")))
            {
                var push = JObject.Parse((string)JObject.Parse(line)["body"]);
                push["message"] = JToken.Parse((string)push["message"]);
                pushes.Add(push);
            }
            return pushes;
        }

        /// <summary>
        /// A temp token for a device, as the app gets before it signs anybody in.
        /// </summary>
        public static string TempToken()
        {
            return (string)Post("api/generatetemptoken", new { DeviceToken = "device-" + Guid.NewGuid(), DeviceType = 1 })["result"]["TokenValue"];
        }

        /// <summary>
        /// A new user signed up with email and password and logged in: the login's result row,
        /// with UserId, EmailId and the session TokenValue.
        /// </summary>
        public static JObject NewUser(string password = "Secret123")
        {
            string email = Unique("user") + "@example.com";
            string temp = TempToken();
            Post("api/signup", new { EmailId = email, Password = password, DeviceType = 1, DeviceToken = "device-" + email, RegistrationStep = 1, loginType = 1 }, temp);
            return (JObject)Post("api/emaillogin", new { EmailId = email, Password = password, deviceType = 1, deviceToken = "device-" + email }, temp)["result"][0];
        }

        /// <summary>
        /// A new user whose sign-up went on to the account step with this name.
        /// </summary>
        public static JObject NamedUser(string first, string last)
        {
            var user = NewUser();
            Post("api/accountsetup", new { UserId = (long)user["UserId"], FirstName = first, LastName = last, RegistrationStep = 2 }, (string)user["TokenValue"]);
            return user;
        }

        /// <summary>
        /// follower follows user (or stops, with isFollow false).
        /// </summary>
        public static JObject Follow(JObject user, JObject follower, bool isFollow = true)
        {
            return Post("api/followFriend", new { UserId = (long)user["UserId"], FollowByUserId = (long)follower["UserId"], IsFollow = isFollow }, (string)follower["TokenValue"]);
        }

        public static JObject Profile(JObject user, JObject viewer)
        {
            return Post("api/userProfileDetail", new { UserId = (long)user["UserId"], SenderUserId = (long)viewer["UserId"] }, (string)viewer["TokenValue"]);
        }

        public static bool ChangeSetting(JObject user, int settingType, int value)
        {
            return (bool)Post("api/changeAccountSetting", new { UserId = (long)user["UserId"], SettingType = settingType, Value = value }, (string)user["TokenValue"])["isSuccess"];
        }

        /// <summary>
        /// The last mail the SMTP stand-in received for this address, headers and body.
        /// </summary>
        public static string MailTo(string email)
        {
            string log = MailLog();
            int start = log.LastIndexOf(" TO " + email + "\n", StringComparison.Ordinal);
            Xunit.Assert.True(start >= 0, "no mail to " + email);
            return log.Substring(start, log.IndexOf("\n.\n", start, StringComparison.Ordinal) - start);
        }

        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    }
}
