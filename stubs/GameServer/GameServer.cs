// Stands in for the game's web server (the *.php calls of src/LorbeTo/LorbeTo.cs): an HTTP server on a free
// loopback port, keeping users, saved player data and leaderboard scores in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
    public class GameServer : IDisposable
    {
        public class UserRecord
        {
            public string userName, password, name, email, phoneNumber;
        }

        public class Message
        {
            public string message = "", mLink = "";
            public int messageNum, messageType;
        }

        public class League
        {
            public string league_start = "", league_end = "", nextleague_start = "";
            public int league_count, league_state, league_type, reward_coin, reward_help, league_time;
        }

        public class Gift
        {
            public string message = "";
            public int coin, rhelp, fhelp, giftIndex, count;
        }

        // Filled by whoever starts the server; the newest message (the last one) is answered.
        public List<Message> Messages = new List<Message>();
        public League LeagueInfo;
        public Dictionary<string, Gift> Gifts = new Dictionary<string, Gift>();

        // Kept from the client's calls: users by userName, saved fields by userId, scores by table then userId.
        public Dictionary<string, UserRecord> Users = new Dictionary<string, UserRecord>();
        public Dictionary<string, Dictionary<string, string>> PlayerData = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, int>> Scores = new Dictionary<string, Dictionary<string, int>>();

        static readonly string[] DataFields = { "mainData", "levelData", "coinData", "otherData", "giftIndexList", "achivFullList" };

        readonly object gate = new object();
        HttpListener listener;

        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            HttpListener l = listener;
            new Thread(() => Serve(l)) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Dispose()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        void Serve(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            int status = 200;
            string body;
            try
            {
                string text;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    text = reader.ReadToEnd();
                Dictionary<string, string> form = ParseForm(text);
                string call = context.Request.Url.AbsolutePath.Substring(context.Request.Url.AbsolutePath.LastIndexOf('/') + 1);
                lock (gate)
                    body = Handle(call, form);
                if (body == null)
                {
                    status = 404;
                    body = Json(new { success = false, error = "unknown call " + call });
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = Json(new { success = false, error = e.Message });
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static Dictionary<string, string> ParseForm(string text)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static string Json(object value)
        {
            return JsonSerializer.Serialize(value, jsonOptions);
        }

        string Handle(string call, Dictionary<string, string> form)
        {
            string F(string key) { return form.TryGetValue(key, out string v) ? v : ""; }

            switch (call)
            {
                case "userRegister.php":
                {
                    string userName = F("userName");
                    if (userName == "" || F("password") == "")
                        return Json(new { success = false, error = "userName and password are required" });
                    if (Users.ContainsKey(userName))
                        return Json(new { success = false, error = "userName " + userName + " is taken" });
                    Users[userName] = new UserRecord
                    {
                        userName = userName, password = F("password"), name = F("name"), email = F("email"), phoneNumber = F("phoneNumber")
                    };
                    return Json(new { success = true, error = "" });
                }
                case "userLogin.php":
                {
                    string id = F("email");
                    UserRecord u = Users.Values.FirstOrDefault(x => x.userName == id || (x.email != "" && x.email == id));
                    if (u == null || u.password != F("password"))
                        return Json(new { success = false, message = "wrong user name or password" });
                    return Json(new { u.name, u.userName, u.email, u.phoneNumber, isGuest = false, message = "", success = true });
                }
                case "savePlayerData.php":
                {
                    string userId = F("userId");
                    if (!Users.ContainsKey(userId))
                        return Json(new { success = false, error = "unknown user " + userId });
                    var data = new Dictionary<string, string>();
                    foreach (string key in DataFields) data[key] = F(key);
                    PlayerData[userId] = data;
                    return Json(new { success = true, error = "" });
                }
                case "loadPlayerData.php":
                {
                    string userId = F("userId");
                    if (!Users.ContainsKey(userId) || !PlayerData.TryGetValue(userId, out Dictionary<string, string> data))
                        return Json(new { success = false, message = "no data for user " + userId });
                    var answer = new Dictionary<string, object>();
                    foreach (var kv in data) answer[kv.Key] = kv.Value;
                    answer["message"] = "";
                    answer["success"] = true;
                    return Json(answer);
                }
                case "sendLeaderboard.php":
                {
                    string table = F("leadTable"), userId = F("userId");
                    if (userId == "" || !int.TryParse(F("score"), out int score))
                        return Json(new { success = false, error = "userId and a numeric score are required" });
                    if (!Scores.ContainsKey(table)) Scores[table] = new Dictionary<string, int>();
                    Scores[table][userId] = score;
                    return Json(new { success = true, error = "" });
                }
                case "getTopPlayers.php":
                {
                    int limit = int.TryParse(F("leaderLimit"), out int n) ? n : 100;
                    return Json(Ranked(F("leaderTable")).Take(limit)
                        .Select(kv => new { userId = kv.Key, leaderValue = kv.Value.ToString() }));
                }
                case "getRankPlayer.php":
                {
                    string userId = F("userId");
                    List<KeyValuePair<string, int>> ranked = Ranked(F("leaderTable"));
                    int place = ranked.FindIndex(kv => kv.Key == userId);
                    if (place < 0) return "[]";
                    return Json(new[] { new { userId, rank = (place + 1).ToString(), leaderValue = ranked[place].Value.ToString() } });
                }
                case "getMessage.php":
                {
                    if (Messages.Count == 0) return Json(new { success = false, error = "no message" });
                    Message m = Messages[Messages.Count - 1];
                    return Json(new { m.message, m.mLink, m.messageNum, m.messageType, success = true, error = "" });
                }
                case "getLeagueInfo.php":
                {
                    League g = LeagueInfo;
                    if (g == null) return Json(new { success = false, error = "no league" });
                    return Json(new
                    {
                        g.league_start, g.league_end, g.nextleague_start, g.league_count, g.league_state, g.league_type,
                        g.reward_coin, g.reward_help, g.league_time, success = true, error = ""
                    });
                }
                case "getGift.php":
                {
                    if (!Gifts.TryGetValue(F("giftCode"), out Gift g))
                        return Json(new { message = "", coin = 0, rhelp = 0, fhelp = 0, giftIndex = 0, giftCount = 0, success = true, error = "" });
                    int before = g.count;
                    if (g.count > 0) g.count--;
                    return Json(new { g.message, g.coin, g.rhelp, g.fhelp, g.giftIndex, giftCount = before, success = true, error = "" });
                }
                default:
                    return null;
            }
        }

        // A table's scores, highest first (ties by userId).
        List<KeyValuePair<string, int>> Ranked(string table)
        {
            if (!Scores.TryGetValue(table, out Dictionary<string, int> scores)) return new List<KeyValuePair<string, int>>();
            return scores.OrderByDescending(kv => kv.Value).ThenBy(kv => kv.Key, StringComparer.Ordinal).ToList();
        }
    }
}
