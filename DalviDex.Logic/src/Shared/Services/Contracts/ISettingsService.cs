namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de configuraciones, textos de la aplicación y valores guardados en el dispositivo
    /// </summary>
    public interface ISettingsService
    {
        /// <summary>
        /// Retorna el texto localizado de la llave (AppResources), null si no existe
        /// </summary>
        string GetResource(string key);

        /// <summary>
        /// Retorna la configuración de la llave (AppConfigurations), null si no existe
        /// </summary>
        string GetSetting(string key);

        /// <summary>
        /// Retorna el valor guardado en el dispositivo, o el valor por defecto si no hay ninguno
        /// </summary>
        T GetStorageValue<T>(string key, T defaultValue = default(T));

        /// <summary>
        /// Guarda o actualiza un valor en el dispositivo; se conserva entre reinicios de la aplicación
        /// </summary>
        void AddOrUpdateStorageValue<T>(string key, T value);

        /// <summary>
        /// Elimina un valor guardado en el dispositivo
        /// </summary>
        void Delete(string key);
    }
}
