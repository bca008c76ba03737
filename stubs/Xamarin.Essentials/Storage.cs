// Stand-in for Xamarin.Essentials (not served here): the app's data folder, Preferences and SecureStorage kept in json files there.
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        static readonly object gate = new object();
        static string appDataDirectory;

        // GUILLOTINE_DATA_DIR, else a folder for this user under the temp folder; made on first use.
        public static string AppDataDirectory
        {
            get
            {
                lock (gate)
                {
                    if (appDataDirectory == null)
                    {
                        var folder = Environment.GetEnvironmentVariable("GUILLOTINE_DATA_DIR");
                        if (string.IsNullOrWhiteSpace(folder))
                        {
                            folder = Path.Combine(Path.GetTempPath(), "guillotine-" + Environment.UserName);
                        }
                        Directory.CreateDirectory(folder);
                        appDataDirectory = folder;
                    }
                    return appDataDirectory;
                }
            }
        }
    }

    public static class Preferences
    {
        static readonly JsonStore store = new JsonStore("preferences.json");

        public static bool Get(string key, bool defaultValue)
        {
            var value = store.Read(key);
            return value != null && value.Type == JTokenType.Boolean ? value.Value<bool>() : defaultValue;
        }

        public static void Set(string key, bool value) => store.Write(key, new JValue(value));
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are only read here, from a plain json file in the data folder. Xamarin.Essentials
        /// keeps them encrypted by the platform's key store.
        /// </summary>
        static readonly JsonStore store = new JsonStore("securestorage.json");

        public static Task<string> GetAsync(string key)
        {
            var value = store.Read(key);
            return Task.FromResult(value != null && value.Type == JTokenType.String ? value.Value<string>() : null);
        }
    }

    // One json object per file in the app's data folder, read and written whole under a lock.
    class JsonStore
    {
        readonly string fileName;
        readonly object gate = new object();

        public JsonStore(string fileName)
        {
            this.fileName = fileName;
        }

        string FilePath => Path.Combine(FileSystem.AppDataDirectory, fileName);

        public JToken Read(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            lock (gate)
            {
                return Load()[key];
            }
        }

        public void Write(string key, JToken value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            lock (gate)
            {
                var values = Load();
                values[key] = value;
                File.WriteAllText(FilePath, values.ToString());
            }
        }

        JObject Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
            {
                return new JObject();
            }
            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return new JObject();
            }
        }
    }
}
