// Stand-in for the game's server (index.php on the code's hosts): a plain HttpListener program
// answering what DeviceStatistics, NetWorkControl and BtFacebook send: get_time, info,
// push_astage_data, lb_single and check_backup. Listens on env GAME_SERVER_URL (default
// http://127.0.0.1:8765/). settings.json beside it holds info's update, ads and more_game.
// State is kept in memory; it exits when its parent process ends. A path ending .png is answered with a blank 1x1 image (banners).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class Program
{
    // (android_id, world, stage) -> high score, clear time, combo
    static Dictionary<Tuple<string, string, string>, int[]> stages = new Dictionary<Tuple<string, string, string>, int[]>();
    // android_id -> user id (facebook id, else android id) and name
    static Dictionary<string, string[]> players = new Dictionary<string, string[]>();
    // facebook_id -> Unix time of its last info post
    static Dictionary<string, long> backups = new Dictionary<string, long>();
    static JObject settings;

    static void Main()
    {
        string url = (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8765/").TrimEnd('/') + "/";
        settings = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json")));
        // Ends with the process that started it (a test host may exit without stopping it).
        string stat = File.ReadAllText("/proc/self/stat");
        string parent = "/proc/" + stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1];
        new Thread(() =>
        {
            while (Directory.Exists(parent)) Thread.Sleep(500);
            Environment.Exit(0);
        }) { IsBackground = true }.Start();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        Console.WriteLine("GameServer listening on " + url);
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            string path = ctx.Request.Url.AbsolutePath;
            byte[] body = new byte[0];
            try
            {
                if (path.EndsWith(".png"))
                    body = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
                else if (path.EndsWith("index.php"))
                    body = Encoding.UTF8.GetBytes(Answer(Fields(ctx.Request)));
                else
                    ctx.Response.StatusCode = 404;
            }
            catch (Exception e)
            {
                ctx.Response.StatusCode = 400;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            ctx.Response.Close(body, false);
        }
    }

    // Query string and url-encoded form fields together.
    static Dictionary<string, string> Fields(HttpListenerRequest req)
    {
        string text = req.Url.Query.TrimStart('?') + "&" + new StreamReader(req.InputStream).ReadToEnd();
        Dictionary<string, string> f = new Dictionary<string, string>();
        foreach (string pair in text.Split('&'))
        {
            int i = pair.IndexOf('=');
            if (i > 0) f[WebUtility.UrlDecode(pair.Substring(0, i))] = WebUtility.UrlDecode(pair.Substring(i + 1));
        }
        return f;
    }

    static string Get(Dictionary<string, string> f, string key)
    {
        string v;
        return f.TryGetValue(key, out v) ? v : "";
    }

    static void Store(string dev, string world, string stage, string score, string time, string combo)
    {
        if (!players.ContainsKey(dev)) players[dev] = new[] { dev, "" };
        stages[Tuple.Create(dev, world, stage)] = new[] { int.Parse(score), int.Parse(time), int.Parse(combo) };
    }

    static string Answer(Dictionary<string, string> f)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        string dev = Get(f, "android_id"), fb = Get(f, "facebook_id");
        switch (Get(f, "index"))
        {
            case "get_time":
                return now.ToString();
            case "info":
                // data_stage: "world.level.score.clearTime.combo," for each stage
                players[dev] = new[] { fb != "" ? fb : dev, Get(f, "user_name") };
                if (fb != "") backups[fb] = now;
                foreach (string e in Get(f, "data_stage").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] p = e.Split('.');
                    Store(dev, p[0], p[1], p[2], p[3], p[4]);
                }
                JObject rs = (JObject)settings.DeepClone();
                rs["curr_time"] = now;
                return rs.ToString();
            case "push_astage_data":
                Store(dev, f["world"], f["stage"], f["high_score"], f["clear_time"], f["high_combo"]);
                return "{\"success\":true}";
            case "lb_single":
                // Stored scores above 0 of that world and stage, best first; `num` rows after the first `from`.
                var rows = stages.Where(s => s.Key.Item2 == f["world"] && s.Key.Item3 == f["stage"] && s.Value[0] > 0)
                    .OrderByDescending(s => s.Value[0])
                    .Select((s, i) => new { user_id = players[s.Key.Item1][0], name = players[s.Key.Item1][1], score = s.Value[0], rank = i + 1, country = "none" })
                    .Skip(int.Parse(f["from"])).Take(int.Parse(f["num"]));
                return JsonConvert.SerializeObject(rows);
            case "check_backup":
                long t;
                return backups.TryGetValue(fb, out t) ? JsonConvert.SerializeObject(new { success = true, last_backup = t }) : "{\"success\":false}";
        }
        throw new ArgumentException("unknown index");
    }
}
