// Stand-in for UnityEngine's static services (Unity 4 API as the game calls it): Time, Input, Screen,
// Application, PlayerPrefs, Physics, WWW and Social. The host (or a test) sets what a device would: the
// platform, the screen, the network, the pointer and keys. Device events are printed through Player.Print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool buttonDown, button, buttonUp;
        internal static Touch[] touchList = new Touch[0];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// Only button 0 exists in this stub: asking for the right or middle button always gives
        /// false, while Unity reports those buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && buttonDown;
        public static bool GetMouseButton(int b) => b == 0 && button;
        public static bool GetMouseButtonUp(int b) => b == 0 && buttonUp;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int i) => touchList[i];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 960;
        public static float dpi = 0;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Setting this has no effect in this stub, where every frame lasts Player.FrameTime,
        /// unlike Unity, which paces frames to it.
        /// </summary>
        public static int targetFrameRate = -1;
        public static bool isEditor => platform == RuntimePlatform.LinuxEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor;
        public static bool isWebPlayer => false;
        public static void LoadLevel(int index) => Player.RequestLevel(index);
        public static void Quit() => Player.Quit();
        /// <summary>
        /// No browser is opened in this stub; the address is only printed as a device event.
        /// </summary>
        public static void OpenURL(string url) => Player.Print($"open url {url}");
    }

    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                        foreach (var line in File.ReadAllLines(path))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllLines(path, Values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + "=" + kv.Value)); }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // The nearest collider the ray meets; trigger volumes are not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var c in Player.Colliders())
                if (!c.isTrigger && c.Raycast(ray, out var h, distance) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            return found;
        }
    }

    // There is no network here: a download finishes at once, with nothing.
    public sealed class WWW
    {
        public WWW(string url) { }
        public string text => "";
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    // Stand-in for the sign-in service behind Unity's Social API: a local player is signed in at once, what is
    // reported is kept, and the achievements screen is printed.
    public static class Social
    {
        sealed class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Player.Print("social sign-in local player");
                callback?.Invoke(true);
            }
        }

        static readonly LocalUser user = new LocalUser();
        static readonly SortedDictionary<string, double> progress = new SortedDictionary<string, double>(StringComparer.Ordinal);

        public static SocialPlatforms.ILocalUser localUser => user;

        public static void ReportProgress(string achievementID, double percent, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                progress[achievementID] = percent;
                Player.Print($"social report {achievementID} {percent:0.#}%");
            }
            callback?.Invoke(ok);
        }

        public static void ShowAchievementsUI()
        {
            Player.Print("social achievements: " + (progress.Count == 0 ? "none" : string.Join(", ", progress.Select(kv => $"{kv.Key} {kv.Value:0.#}%"))));
        }
    }
}
