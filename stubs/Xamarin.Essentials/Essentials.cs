// Stand-in for Xamarin.Essentials: the package's netstandard2.0 build throws for these members
// (the working part is the phone's). Only the members the app calls; settings live in a file in
// the user's local data folder, and the device is the stand-in phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>Key/value store kept in one file, so a second start finds what the first stored.</summary>
    internal static class StandInStore
    {
        private static readonly object Lock = new object();

        public static string FilePath(string name)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CloudShowManagerStandIn");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".txt");
        }

        private static Dictionary<string, string> Load(string name)
        {
            var path = FilePath(name);
            var values = new Dictionary<string, string>();
            if (!File.Exists(path)) return values;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split(' ');
                if (parts.Length == 2) values[Decode(parts[0])] = Decode(parts[1]);
            }
            return values;
        }

        private static void Save(string name, Dictionary<string, string> values)
        {
            File.WriteAllLines(FilePath(name), values.Select(kv => Encode(kv.Key) + " " + Encode(kv.Value)));
        }

        private static string Encode(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? ""));
        private static string Decode(string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));

        public static string Get(string name, string key)
        {
            lock (Lock) return Load(name).TryGetValue(key, out var value) ? value : null;
        }

        public static void Set(string name, string key, string value)
        {
            lock (Lock) { var values = Load(name); values[key] = value; Save(name, values); }
        }

        public static bool Remove(string name, string key)
        {
            lock (Lock) { var values = Load(name); var removed = values.Remove(key); Save(name, values); return removed; }
        }

        public static void Clear(string name)
        {
            lock (Lock) Save(name, new Dictionary<string, string>());
        }
    }

    public static class Preferences
    {
        public static string Get(string key, string defaultValue) => StandInStore.Get("preferences", key) ?? defaultValue;
        public static void Set(string key, string value) => StandInStore.Set("preferences", key, value);
        public static void Remove(string key) => StandInStore.Remove("preferences", key);
        public static void Clear() => StandInStore.Clear("preferences");
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are only Base64-encoded in a plain file, in the same format as preferences,
        /// whereas Xamarin.Essentials encrypts them with the platform's key store.
        /// </summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(StandInStore.Get("securestorage", key));
        public static Task SetAsync(string key, string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            StandInStore.Set("securestorage", key, value);
            return Task.CompletedTask;
        }
        public static bool Remove(string key) => StandInStore.Remove("securestorage", key);
        public static void RemoveAll() => StandInStore.Clear("securestorage");
    }

    public enum AppTheme { Unspecified, Light, Dark }

    public static class AppInfo
    {
        /// <summary>
        /// A fixed value, unlike Xamarin.Essentials, which reads the installed package's version;
        /// RequestedTheme is likewise fixed instead of following the system theme.
        /// </summary>
        public static string VersionString => "1.0.0";
        public static AppTheme RequestedTheme => AppTheme.Light;
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;
        /// <summary>
        /// Stores only the current version under one preferences key, whereas Xamarin.Essentials'
        /// Track also keeps version and build histories and first-launch flags.
        /// </summary>
        public static void Track() => StandInStore.Set("preferences", "VersionTracking.LastVersion", CurrentVersion);
    }

    public readonly struct DevicePlatform
    {
        private readonly string name;
        private DevicePlatform(string name) { this.name = name; }
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public override string ToString() => name ?? "";
    }

    /// <summary>The stand-in phone.</summary>
    public static class DeviceInfo
    {
        public static string Manufacturer => "StandIn";
        public static string Model => "Headless Phone";
        public static string Name => Environment.MachineName;
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static Version Version => new Version(13, 0);
        public static string VersionString => Version.ToString();
    }

    public static class Launcher
    {
        /// <summary>The phone would open the address in its browser; the stand-in shows it.</summary>
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("open " + uri);
            return Task.CompletedTask;
        }
    }
}
