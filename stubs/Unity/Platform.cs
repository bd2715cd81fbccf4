// Stand-in for Unity's platform services: Time, Application, PlayerPrefs (a file in PLAYERPREFS_DIR),
// WWW/WWWForm (real HTTP; GAME_SERVER_URL replaces every request's scheme://host:port), Resources, TextAsset, Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, real;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)now;
        public static float realtimeSinceStartup => (float)real;
    }

    public static class Application
    {
        internal static string level = "";
        public static string loadedLevelName => level;
        public static void LoadLevel(string name) => Host.LoadLevel(name);
        public static int targetFrameRate = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loaded;

        static string FilePath => Path.Combine(Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? "prefs"), "playerprefs.txt");

        static Dictionary<string, object> D
        {
            get
            {
                string p = FilePath;
                if (data != null && p == loaded) return data;
                data = new Dictionary<string, object>();
                loaded = p;
                if (File.Exists(p))
                    foreach (string line in File.ReadAllLines(p))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length < 3) continue;
                        string k = Unesc(f[1]), v = Unesc(f[2]);
                        data[k] = f[0] == "i" ? int.Parse(v) : (object)v;
                    }
                return data;
            }
        }

        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        static string Unesc(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)",
            m => m.Value[1] == 'n' ? "\n" : m.Value[1] == 'r' ? "\r" : m.Value[1] == 't' ? "\t" : m.Value.Substring(1));

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, D.Select(p => (p.Value is int ? "i" : "s") + "\t" + Esc(p.Key) + "\t" + Esc(p.Value.ToString())));
        }

        static T Get<T>(string key, T def) { object v; return D.TryGetValue(key, out v) && v is T ? (T)v : def; }
        /// <summary>
        /// Every Set rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, object v) { D[key] = v; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void DeleteAll() { D.Clear(); Save(); }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }

    public class WWW : CustomYieldInstruction
    {
        volatile bool done;
        string err;
        byte[] body = new byte[0];

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            Uri u;
            if (!string.IsNullOrEmpty(server) && Uri.TryCreate(url, UriKind.Absolute, out u))
                url = server.TrimEnd('/') + u.PathAndQuery;
            byte[] post = form == null ? null : form.data;
            Task.Run(() => Fetch(url, post));
        }

        void Fetch(string target, byte[] post)
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(target);
                if (post != null)
                {
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.ContentLength = post.Length;
                    using (Stream s = req.GetRequestStream()) s.Write(post, 0, post.Length);
                }
                using (var resp = (HttpWebResponse)req.GetResponse()) body = Read(resp);
            }
            catch (WebException e)
            {
                var resp = e.Response as HttpWebResponse;
                if (resp != null) { body = Read(resp); err = (int)resp.StatusCode + " " + resp.StatusDescription; }
                else err = e.Message;
            }
            catch (Exception e) { err = e.Message; }
            done = true;
        }

        static byte[] Read(WebResponse r)
        {
            using (var m = new MemoryStream())
            {
                r.GetResponseStream().CopyTo(m);
                return m.ToArray();
            }
        }

        public bool isDone => done;
        public override bool keepWaiting => !done;
        public string error => done ? err : null;
        public string text => done ? Encoding.UTF8.GetString(body) : "";
        /// <summary>
        /// Always a new blank 8 by 8 texture; the downloaded bytes are not decoded, as Unity's WWW
        /// would do.
        /// </summary>
        public Texture2D texture => new Texture2D(8, 8);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            // Every file loads as a TextAsset; a T that a TextAsset cannot be assigned to, such as
            // Sprite, gives null even when the file exists, where Unity would load that asset.
            if (file == null || !typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset { name = name, text = Encoding.UTF8.GetString(File.ReadAllBytes(file)).TrimStart('\uFEFF') } as T;
        }
    }
}
