// A stand-in for Unity's platform services: time, randomness, the screen, saved settings, the log,
// the application, and Android's Java bridge. The phone is not rebuilt: what would reach it is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub; Unity measures each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => Source.Next(min, max);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 here, whereas Unity reports the actual display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> Ints = new Dictionary<string, int>();
        /// <summary>
        /// Nothing ever writes to Ints, so this stub always returns defaultValue; Unity returns the
        /// value that was last saved under the key.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => Ints.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum SystemLanguage { English, Russian, Unknown }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>The language of the current UI culture.</summary>
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "ru" => SystemLanguage.Russian,
            "en" => SystemLanguage.English,
            _ => SystemLanguage.Unknown
        };

        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cube-data")).FullName;

        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);

        /// <summary>
        /// Prints and raises quitting but leaves the process running, unlike a Unity player, which
        /// exits.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            quitting?.Invoke();
        }
    }

    public class HideInInspector : Attribute
    {
    }

    /// <summary>A Java object on the phone: each call is printed, and a call that returns an object returns a stand-in named for it.</summary>
    public class AndroidJavaObject
    {
        private readonly string _name;

        public AndroidJavaObject(string className, params object[] args)
        {
            _name = className;
            Print("new " + className, args);
        }

        protected AndroidJavaObject(string name, bool quiet) => _name = name;

        public void Call(string method, params object[] args) => Print(_name + "." + method, args);

        public T Call<T>(string method, params object[] args) => Returned<T>(_name + "." + method, args);

        public T CallStatic<T>(string method, params object[] args) => Returned<T>(_name + "." + method, args);

        public T GetStatic<T>(string field) => Returned<T>(_name + "." + field, null);

        public override string ToString() => _name;

        private static T Returned<T>(string member, object[] args)
        {
            Print(member, args);
            return (T)(object)new AndroidJavaObject(member, true);
        }

        private static void Print(string member, object[] args) =>
            Console.WriteLine("android: " + member + (args == null ? "" : "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")"));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
