// Stand-in for Unity's engine (UnityEngine): time, input, screen, the player's settings store, resources,
// immediate-mode GUI, the web request and the platform's games service (Social). What leaves the
// device (a URL, a post, the games service) is printed; the stats server is not rebuilt, a post completes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.key == key;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Engine.tap && button == 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 480 unless set; Unity reports the real screen or window size.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed text that does not follow Application.platform, which defaults to the editor;
        /// Unity reports the actual system.
        /// </summary>
        public static string operatingSystem = "Android OS";
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static int targetFrameRate;

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }

        public static void Quit()
        {
            Engine.quit = true;
            Console.WriteLine("application: quit");
        }
    }

    // Kept in the file that SWOOPY_PREFS names (else swoopybird-prefs.txt in the temp folder), one key=value a line.
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("SWOOPY_PREFS") ?? Path.Combine(Path.GetTempPath(), "swoopybird-prefs.txt");
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                        }
                }
                return values;
            }
        }

        static string Get(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            // Any stored text that parses is accepted, so a key written with SetString can be read
            // as a number; Unity returns the default when a key holds another type.
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            float value;
            return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(path, lines);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.resources[path];
        }
    }

    public sealed class GUIStyleState
    {
        public Color textColor;
    }

    public sealed class GUIStyle
    {
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
    }

    // Draws nothing: each call of the frame is recorded in Engine.Gui, and a button answers the frame's touched point.
    public static class GUI
    {
        public static int depth;

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true)
        {
            Engine.Gui.Add("texture " + image + " " + position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.Gui.Add("button " + position);
            // The text and style are ignored, and true comes back for any frame whose touched
            // point lies in the rectangle; Unity's button returns true only when a click is
            // released over it.
            return Engine.point.HasValue && position.Contains(Engine.point.Value);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.Gui.Add("label " + position + " " + text);
        }
    }

    public sealed class WWWForm
    {
        internal List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(fieldName + "=" + value);
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }
    }

    public sealed class WWW : IDisposable
    {
        public WWW(string url, WWWForm form)
        {
            // Nothing is sent and no response ever arrives; Unity's WWW sends the request in the
            // background and exposes its result.
            Console.WriteLine("post: " + url + " " + string.Join("&", form.fields));
        }

        public void Dispose()
        {
        }
    }

    public sealed class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once here; Unity's result depends on the platform's games
            // service.
            authenticated = true;
            Console.WriteLine("games service: signed in");
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        static Dictionary<string, long> scores = new Dictionary<string, long>();

        internal static void Reset()
        {
            localUser = new LocalUser();
            scores.Clear();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
            Console.WriteLine("games service: score " + score + " reported to " + board);
            // Every report succeeds at once, and only the highest score per board is kept for
            // ShowLeaderboardUI.
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            List<string> boards = new List<string>();
            foreach (KeyValuePair<string, long> pair in scores) boards.Add(pair.Key + " " + pair.Value);
            Console.WriteLine("games service: leaderboards shown: " + string.Join(", ", boards));
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("games service: achievements shown");
        }
    }
}
