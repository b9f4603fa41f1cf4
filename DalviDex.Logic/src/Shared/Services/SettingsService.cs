/*
 * Answers text and setting lookups straight from the resource managers and keeps stored values in
 * a lazily loaded dictionary of key to JSON string. Each value is serialized on its own, so a read
 * can deserialize it to the T the caller asks for. Writes and deletes run under one lock and
 * rewrite the whole file.
 */
using DalviDex.Logic.Resources;
using DalviDex.Shared.Services.Contracts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalviDex.Shared.Services
{
    /// <summary>
    /// Configuraciones (AppConfigurations), textos (AppResources) y valores guardados en el
    /// dispositivo. Los valores guardados se escriben como JSON en la carpeta de datos de la
    /// aplicación (Preferences/Settings.json), aparte de los archivos de IFileService, así que se
    /// conservan entre reinicios y al cerrar sesión.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        #region Private Members

        /// <summary>
        /// Each public storage member takes this lock before touching Storage, so the lazy load and
        /// the file writes also run under it.
        /// </summary>
        private readonly object storageLock = new object();
        private Dictionary<string, string> storage;

        #endregion

        #region Public Methods

        public string GetResource(string key)
        {
            // Uses the current UI culture, unlike LocalizedStrings, which passes
            // AppResources.Culture.
            return AppResources.ResourceManager.GetString(key);
        }

        public string GetSetting(string key)
        {
            return AppConfigurations.ResourceManager.GetString(key);
        }

        public T GetStorageValue<T>(string key, T defaultValue = default(T))
        {
            lock (storageLock)
            {
                string json;
                // A missing key returns defaultValue. Example: after AddOrUpdateStorageValue("n",
                // 5) the entry holds "5", and GetStorageValue<int>("n") parses it back to 5.
                if (!Storage.TryGetValue(key, out json))
                {
                    return defaultValue;
                }
                return JsonConvert.DeserializeObject<T>(json);
            }
        }

        public void AddOrUpdateStorageValue<T>(string key, T value)
        {
            lock (storageLock)
            {
                // Replaces any earlier value for the key, then saves before the lock is released.
                Storage[key] = JsonConvert.SerializeObject(value);
                Save();
            }
        }

        public void Delete(string key)
        {
            lock (storageLock)
            {
                if (Storage.Remove(key))
                {
                    Save();
                }
            }
        }

        #endregion

        #region Private Methods

        private static string StoragePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Preferences", "Settings.json");
            }
        }

        private Dictionary<string, string> Storage
        {
            get
            {
                if (storage == null)
                {
                    var path = StoragePath;
                    // A missing file, or one holding the JSON null, ends in an empty dictionary.
                    // The file is read once; later calls use the cached copy.
                    storage = File.Exists(path) ?
                        JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) :
                        null;
                    storage = storage ?? new Dictionary<string, string>();
                }
                return storage;
            }
        }

        private void Save()
        {
            var path = StoragePath;
            // Creates the Preferences folder on the first save, since WriteAllText needs it to
            // exist.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(storage));
        }

        #endregion
    }
}
