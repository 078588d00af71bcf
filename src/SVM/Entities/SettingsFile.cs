using System;
using System.IO;
using Newtonsoft.Json;

namespace SVM.Entities
{
    /// <summary>
    /// A settings class kept as a JSON file beside the program; a new instance holds the defaults.
    /// </summary>
    public abstract class SettingsFile<T> where T : SettingsFile<T>, new()
    {
        public static T Instance { get; } = new T();

        public static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(T).Name + ".json");

        /// <summary>Writes the defaults when there is no settings file yet.</summary>
        public static void CreateNewSettingsFile()
        {
            if (!File.Exists(FilePath))
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(new T(), Formatting.Indented));
        }

        public void Load()
        {
            JsonConvert.PopulateObject(File.ReadAllText(FilePath), this);
        }
    }
}
