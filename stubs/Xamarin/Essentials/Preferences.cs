// Stand-in for Xamarin.Essentials.Preferences (the platform's SharedPreferences/NSUserDefaults).
// The values live in one JSON file: the path comes from the environment variable BRADEREN_PREFERENCES
// (read again on every access, so a test can point it at its own temp file), default
// <temp folder>/BradeRen.preferences.json. Every Get reads the file fresh and every Set/Remove writes
// it through at once, so a second App start (in this or another process) sees what the first one stored.
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        /// <summary>Environment variable naming the JSON file that holds the preferences.</summary>
        public const string PathVariable = "BRADEREN_PREFERENCES";

        static readonly object gate = new object();

        /// <summary>The JSON file in use now (stand-in addition, for hosts and tests).</summary>
        public static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(PathVariable);
                return string.IsNullOrWhiteSpace(path)
                    ? Path.Combine(Path.GetTempPath(), "BradeRen.preferences.json")
                    : path;
            }
        }

        public static void Remove(string key)
        {
            lock (gate)
            {
                var store = Load();
                if (store.Remove(key))
                    Save(store);
            }
        }

        public static string Get(string key, string defaultValue) => Read(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);

        public static void Set(string key, string value)
        {
            // As on the devices, setting null removes the key.
            if (value == null)
                Remove(key);
            else
                Write(key, new JValue(value));
        }

        public static void Set(string key, bool value) => Write(key, new JValue(value));

        static T Read<T>(string key, T defaultValue)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            JToken token;
            lock (gate)
                token = Load()[key];
            if (token == null || token.Type == JTokenType.Null)
                return defaultValue;
            try
            {
                return token.ToObject<T>();
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is JsonException || ex is OverflowException || ex is ArgumentException)
            {
                return defaultValue;
            }
        }

        static void Write(string key, JToken value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                var store = Load();
                store[key] = value;
                Save(store);
            }
        }

        static JObject Load()
        {
            var path = FilePath;
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    if (!File.Exists(path))
                        return new JObject();
                    var text = File.ReadAllText(path);
                    if (string.IsNullOrWhiteSpace(text))
                        return new JObject();
                    return JObject.Parse(text);
                }
                catch (IOException) when (attempt < 10)
                {
                    Thread.Sleep(20); // another process is writing it
                }
                catch (JsonException)
                {
                    return new JObject(); // a damaged file reads as empty preferences, like a fresh install
                }
            }
        }

        static void Save(JObject store)
        {
            var path = FilePath;
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            var temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllText(temp, store.ToString(Formatting.Indented));
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    if (File.Exists(path))
                        File.Replace(temp, path, null);
                    else
                        File.Move(temp, path);
                    return;
                }
                catch (IOException) when (attempt < 10)
                {
                    Thread.Sleep(20);
                }
                catch (PlatformNotSupportedException)
                {
                    File.Copy(temp, path, true);
                    File.Delete(temp);
                    return;
                }
            }
        }
    }
}
