// The device's IFileService (the app's platform service, missing from the project): JSON files in
// the phone's storage folder (files/NAME.json).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DalviDex.Shared.Services.Contracts;
using Newtonsoft.Json;
using Xamarin.Forms;

[assembly: Dependency(typeof(DalviDex.Phone.Services.FileService))]
namespace DalviDex.Phone.Services
{
    public class FileService : IFileService
    {
        private static readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);

        private static string Folder
        {
            get { return Path.Combine(StandInPhone.Current.Storage, "files"); }
        }

        private static string PathOf(string fileName)
        {
            return Path.Combine(Folder, fileName + ".json");
        }

        public Task<bool> FileExists(string fileName)
        {
            return Task.FromResult(File.Exists(PathOf(fileName)));
        }

        public async Task<T> LoadAsync<T>(string fileName)
        {
            await gate.WaitAsync();
            try
            {
                var path = PathOf(fileName);
                if (!File.Exists(path))
                    return default(T);
                return JsonConvert.DeserializeObject<T>(await File.ReadAllTextAsync(path));
            }
            catch (Exception)
            {
                return default(T);
            }
            finally
            {
                gate.Release();
            }
        }

        public async Task SaveAsync<T>(string fileName, T value)
        {
            var json = JsonConvert.SerializeObject(value);
            await gate.WaitAsync();
            try
            {
                Directory.CreateDirectory(Folder);
                await File.WriteAllTextAsync(PathOf(fileName), json);
            }
            finally
            {
                gate.Release();
            }
        }

        public async Task DeleteFiles()
        {
            await gate.WaitAsync();
            try
            {
                if (Directory.Exists(Folder))
                    foreach (var file in Directory.GetFiles(Folder))
                        File.Delete(file);
            }
            finally
            {
                gate.Release();
            }
        }

        /// <summary>True when the file was written less than cacheTime minutes ago.</summary>
        public bool ExistRecentCache(string fileName, int cacheTime)
        {
            var path = PathOf(fileName);
            return File.Exists(path) && File.GetLastWriteTimeUtc(path) > DateTime.UtcNow.AddMinutes(-cacheTime);
        }
    }
}
