// Part of the stand-in for the game's servers: settings, the HttpListener on 127.0.0.1, routing, the
// version-check XML and the icon PNG. Onyx handlers are in Onyx.cs, the voucher endpoint in Voucher.cs,
// the leaderboard-prize endpoints in Prize.cs, the state file in State.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OnyxStandIn
{
    /// <summary>
    /// Every field is also a command-line option: its name in kebab case, e.g. PeriodSeconds is --period-seconds.
    /// </summary>
    public sealed class OnyxServerSettings
    {
        public int Port = 18080;
        public string VoucherFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vouchers.json");
        // Where the state (users, sessions, scores, redeemed vouchers, prizes given) is kept between starts;
        // empty keeps it in memory only.
        public string StateFile = string.Empty;

        // Secrets shared with VoucherConn.cs; the defaults are its placeholders.
        public string VoucherKey = "PLACEHOLDER_32_BYTE_SECRET_KEY__";
        public string ValidationPrefix = "VALIDATION_PREFIX_PLACEHOLDER";
        public string ValidationSuffix = "VALIDATION_SUFFIX_PLACEHOLDER";
        public string ReplyPrefix = "REPLY_PREFIX_PLACEHOLDER";
        public string ReplySuffix = "REPLY_SUFFIX_PLACEHOLDER";
        public string HashSalt = "HASH_SALT_PLACEHOLDER";

        // Leaderboard periods are counted from Monday 2018-01-01 00:00 UTC; a week by default.
        public int PeriodSeconds = 7 * 24 * 3600;
        public int PageSize = 10;
        public int TokenMinutes = 6 * 60;
        // Board ids the prize endpoint's types "tower" and "coin" stand for.
        public string TowerBoard = "1";
        public string CoinBoard = "2";

        // version_check.xml; MinBundle is the minimum Android bundle (the game is bundle 29).
        public string AndroidVersion = "1.26";
        public int AndroidBundle = 29;
        public int MinBundle = 29;
        public string IosVersion = "1.10";
        public int IosBundle = 24;
        public int MinIosBundle = 24;
    }

    /// <summary>
    /// ErrorCode values of the Onyx endpoints (0 is success).
    /// </summary>
    public static class OnyxErrors
    {
        public const int EmailTaken = 101;
        public const int WrongPassword = 102;
        public const int UnknownUser = 103;
        public const int BadSession = 104;
        public const int InvalidToken = 105;
        public const int BadRequest = 106;
        public const int UnknownLeaderboard = 107;
        public const int UnknownAchievement = 108;
    }

    sealed class OnyxError : Exception
    {
        public readonly int Code;
        public OnyxError(int code) { Code = code; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public sealed partial class OnyxServer : IDisposable
    {
        public readonly OnyxServerSettings Settings;

        private HttpListener _listener;
        private Thread _thread;
        private readonly Dictionary<string, Func<JObject, JObject>> _onyxRoutes;

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local };
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(JsonSettings);
        private static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAYAAADED76LAAAADUlEQVR42mNgGAUgAAABCAABXbcZDQAAAABJRU5ErkJggg==");

        public OnyxServer(OnyxServerSettings settings)
        {
            Settings = settings;
            _onyxRoutes = OnyxRoutes();
            LoadVouchers();
            LoadState();
        }

        /// <summary>http://127.0.0.1:port, without a trailing slash.</summary>
        public string BaseUrl {
            get { return "http://127.0.0.1:" + Settings.Port; }
        }

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "OnyxServer" };
            _thread.Start();
        }

        public void Dispose()
        {
            if (_listener != null) {
                _listener.Close();
                _listener = null;
            }
        }

        // One request at a time, so the in-memory state needs no locks.
        private void Serve()
        {
            HttpListener listener = _listener;
            while (true) {
                HttpListenerContext ctx;
                try {
                    ctx = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) {
                    return;
                }
                Handle(ctx);
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            Reply reply;
            try {
                string body;
                using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) {
                    body = reader.ReadToEnd();
                }
                reply = Route(req.HttpMethod, req.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant(), body);
                SaveState();
            }
            catch (Exception e) {
                reply = new Reply(500, "text/plain", e.ToString(), "500 " + e.GetType().Name);
            }
            Console.WriteLine("{0:HH:mm:ss} {1} {2} -> {3}", DateTime.Now, req.HttpMethod, req.Url.AbsolutePath, reply.Note);

            try {
                ctx.Response.StatusCode = reply.Status;
                ctx.Response.ContentType = reply.Type;
                ctx.Response.ContentLength64 = reply.Body.Length;
                ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                ctx.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException) {
                // the client went away
            }
        }

        private Reply Route(string method, string path, string body)
        {
            if (path.EndsWith("voucher.php")) return Voucher(ParseForm(body));
            if (path.EndsWith("dc_prize_list.php")) return PrizeList();
            if (path.EndsWith("dc_post_score.php")) return PostScore(ParseForm(body));
            if (path.EndsWith("dc_get_prize.php")) return GetPrize(ParseForm(body));
            if (path.EndsWith("version_check.xml")) return VersionXml();
            if (method == "GET" && path.Contains("/icons/") && path.EndsWith(".png")) return new Reply(200, "image/png", BlankPng, "png");

            int api = path.IndexOf("/v1/api/");
            Func<JObject, JObject> handler;
            if (method == "POST" && api >= 0 && _onyxRoutes.TryGetValue(path.Substring(api + 8), out handler)) {
                return Onyx(handler, body);
            }
            return new Reply(404, "text/plain", "not found", "404");
        }

        // Runs an Onyx handler: the request is the message as JSON, the answer carries ErrorCode and IsSuccess.
        private Reply Onyx(Func<JObject, JObject> handler, string body)
        {
            JObject answer;
            try {
                JObject msg;
                try {
                    msg = JObject.Parse(body);
                }
                catch (JsonException) {
                    throw new OnyxError(OnyxErrors.BadRequest);
                }
                answer = handler(msg) ?? new JObject();
                answer.AddFirst(new JProperty("IsSuccess", true));
                answer.AddFirst(new JProperty("ErrorCode", 0));
            }
            catch (OnyxError e) {
                answer = new JObject { { "ErrorCode", e.Code }, { "IsSuccess", false } };
            }
            return JsonReply(answer, "ErrorCode " + answer["ErrorCode"]);
        }

        private Reply VersionXml()
        {
            OnyxServerSettings s = Settings;
            // The latest bundle is never below the minimum, so a raised minimum always reads as "needs update".
            string xml = string.Format(
                "<version-check><android-version>{0}</android-version><android-bundle>{1}</android-bundle><min-android-bundle>{2}</min-android-bundle>" +
                "<ios-version>{3}</ios-version><ios-bundle>{4}</ios-bundle><min-ios-bundle>{5}</min-ios-bundle></version-check>",
                s.AndroidVersion, Math.Max(s.AndroidBundle, s.MinBundle), s.MinBundle, s.IosVersion, Math.Max(s.IosBundle, s.MinIosBundle), s.MinIosBundle);
            return new Reply(200, "text/xml", xml, "version");
        }

        private string Icon(string name)
        {
            return BaseUrl + "/icons/" + name + ".png";
        }

        private static JObject J(object o)
        {
            return JObject.FromObject(o, Serializer);
        }

        private static Reply JsonReply(object o, string note)
        {
            return new Reply(200, "application/json; charset=utf-8", JsonConvert.SerializeObject(o, JsonSettings), note);
        }

        // Case-insensitive field of a message; null when absent.
        private static string Str(JObject m, string name)
        {
            JToken t = m.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return t == null || t.Type == JTokenType.Null ? null : t.ToString();
        }

        private static long Long(JObject m, string name)
        {
            JToken t = m.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (t == null || t.Type == JTokenType.Null) return 0;
            try {
                return t.Value<long>();
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) {
                throw new OnyxError(OnyxErrors.BadRequest);
            }
        }

        // application/x-www-form-urlencoded, as Unity's WWWForm sends text fields.
        private static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&')) {
                int eq = pair.IndexOf('=');
                if (eq > 0) {
                    form[FormDecode(pair.Substring(0, eq))] = FormDecode(pair.Substring(eq + 1));
                }
            }
            return form;
        }

        private static string FormDecode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : string.Empty;
        }

        private sealed class Reply
        {
            public readonly int Status;
            public readonly string Type;
            public readonly byte[] Body;
            public readonly string Note;

            public Reply(int status, string type, byte[] body, string note)
            {
                Status = status;
                Type = type;
                Body = body;
                Note = note;
            }

            public Reply(int status, string type, string body, string note) : this(status, type, Encoding.UTF8.GetBytes(body), note) { }
        }
    }
}
