using SQLite;

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio que da la base de datos local del dispositivo
    /// </summary>
    public interface IDbConnectionService
    {
        /// <summary>
        /// Retorna la conexión a la base de datos en el almacenamiento del dispositivo
        /// </summary>
        SQLiteConnectionString GetConnection();
    }
}
