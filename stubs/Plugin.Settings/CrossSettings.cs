// Stand-in for Xam.Plugins.Settings (not served by any registry here): values kept in a JSON file in the local application data folder, so they survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);

        void AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly Lazy<ISettings> settings = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current => settings.Value;
    }

    class FileSettings : ISettings
    {
        readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Plugin.Settings.json");
        readonly Dictionary<string, string> values;

        public FileSettings()
        {
            values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (values)
            {
                return values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
            }
        }

        /// <summary>A null value removes the key, so reading it gives the default again.</summary>
        public void AddOrUpdateValue<T>(string key, T value)
        {
            lock (values)
            {
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
                File.WriteAllText(path, JsonConvert.SerializeObject(values));
            }
        }
    }
}
