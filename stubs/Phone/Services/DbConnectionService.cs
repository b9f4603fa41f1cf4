// The device's IDbConnectionService (the app's platform service, missing from the project): the
// SQLite database in the phone's storage folder, as sqlite-net-pcl's connections take it.
using System.IO;
using DalviDex.Shared.Services.Contracts;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(DalviDex.Phone.Services.DbConnectionService))]
namespace DalviDex.Phone.Services
{
    public class DbConnectionService : IDbConnectionService
    {
        public SQLiteConnectionString GetConnection()
        {
            return new SQLiteConnectionString(Path.Combine(StandInPhone.Current.Storage, "DalviDex.db3"), true);
        }
    }
}
