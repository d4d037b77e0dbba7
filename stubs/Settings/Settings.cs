// Stand-in for Xam.Plugins.Settings (Plugin.Settings), the platform's key-value store, which is not
// served here: only the members that the app calls, keeping the values in a file. The file is
// PLUGIN_SETTINGS_FILE when that is set, else settings.txt in the user's local application data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        bool AddOrUpdateValue(string key, DateTime value, string fileName = null);
        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>
    /// One line a key: the key, a tab, the value in the invariant culture. The file is read on every
    /// get and written on every change, so a new start sees what the last one saved.
    /// </summary>
    public class FileSettings : ISettings
    {
        static readonly object gate = new object();

        public static string FilePath =>
            Environment.GetEnvironmentVariable("PLUGIN_SETTINGS_FILE") is string path && path.Length > 0 ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Plugin.Settings", "settings.txt");

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath).Select(line => line.Split(new[] { '\t' }, 2)).Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0], pair => pair[1]);
        }

        static void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "\t" + pair.Value));
        }

        static T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (gate)
                return Read().TryGetValue(key, out string text) ? parse(text) : defaultValue;
        }

        static bool Set(string key, string text)
        {
            lock (gate)
            {
                var values = Read();
                values[key] = text;
                Write(values);
                return true;
            }
        }

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => Get(key, defaultValue, bool.Parse);
        public int GetValueOrDefault(string key, int defaultValue, string fileName = null) =>
            Get(key, defaultValue, text => int.Parse(text, CultureInfo.InvariantCulture));
        public DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null) =>
            Get(key, defaultValue, text => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));

        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => Set(key, value.ToString());
        public bool AddOrUpdateValue(string key, int value, string fileName = null) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, DateTime value, string fileName = null) => Set(key, value.ToString("o", CultureInfo.InvariantCulture));

        public void Remove(string key, string fileName = null)
        {
            lock (gate)
            {
                var values = Read();
                if (values.Remove(key))
                    Write(values);
            }
        }

        public void Clear(string fileName = null)
        {
            lock (gate)
                Write(new Dictionary<string, string>());
        }
    }
}
