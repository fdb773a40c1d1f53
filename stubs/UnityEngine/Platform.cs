// Plain stand-in of the Unity engine: screen, input, time, logs, application and PlayerPrefs.
// Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in this stub; Unity reports the actual screen or window size in pixels.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host presses the mouse for one frame; there are no touches.</summary>
    public static class Input
    {
        internal static bool mMouseDown;
        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mMouseDown; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), LogType.Log); }

        /// <summary>To standard error, and raised on Application.logMessageReceived.</summary>
        internal static void Write(string pMessage, LogType pType)
        {
            Console.Error.WriteLine(pMessage);
            Application.Raise(pMessage, pType);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese,
        Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
        Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional,
        Unknown, Hungarian,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static int targetFrameRate = -1;
        /// <summary>
        /// A fixed value in this stub; Unity reports the device's current network state.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>From the process culture: zh-TW and zh-HK are traditional, other zh simplified.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo tCulture = CultureInfo.CurrentUICulture;
                if (tCulture.Name == "zh-TW" || tCulture.Name == "zh-HK" || tCulture.Name.StartsWith("zh-Hant"))
                    return SystemLanguage.ChineseTraditional;
                if (tCulture.TwoLetterISOLanguageName == "zh")
                    return SystemLanguage.ChineseSimplified;
                SystemLanguage tLanguage;
                string tName = tCulture.IsNeutralCulture || tCulture.Parent == CultureInfo.InvariantCulture ? tCulture.EnglishName : tCulture.Parent.EnglishName;
                return Enum.TryParse(tName, out tLanguage) ? tLanguage : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Only logs the address in this stub; Unity hands it to the system to open, for example in
        /// a browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Write("OpenURL " + url, LogType.Log); }

        internal static void Raise(string pMessage, LogType pType)
        {
            LogCallback tCallback = logMessageReceived;
            if (tCallback != null)
                tCallback(pMessage, string.Empty, pType);
        }
    }

    /// <summary>Kept in a file in the user's data folder, loaded on first use, saved at quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;

        static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-standin", "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string tLine in File.ReadAllLines(FilePath))
                        {
                            string[] tPair = tLine.Split('\t');
                            sValues[Uri.UnescapeDataString(tPair[0])] = Uri.UnescapeDataString(tPair[1]);
                        }
                    }
                }
                return sValues;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            int tValue;
            return Values.ContainsKey(key) && int.TryParse(Values[key], out tValue) ? tValue : defaultValue;
        }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.ContainsKey(key) ? Values[key] : defaultValue;
        }

        public static void Save()
        {
            if (sValues == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            List<string> tLines = new List<string>();
            foreach (KeyValuePair<string, string> tPair in sValues)
                tLines.Add(Uri.EscapeDataString(tPair.Key) + "\t" + Uri.EscapeDataString(tPair.Value));
            File.WriteAllLines(FilePath, tLines);
        }
    }
}
