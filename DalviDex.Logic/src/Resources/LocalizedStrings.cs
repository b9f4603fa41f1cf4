namespace DalviDex.Logic.Resources
{
    /// <summary>
    /// Textos de la aplicación (AppResources) para enlazarlos desde XAML por su llave, p. ej.
    /// {Binding Resources[ApplicationName], Source={StaticResource Locator}}.
    /// </summary>
    public class LocalizedStrings
    {
        public string this[string key]
        {
            get
            {
                return AppResources.ResourceManager.GetString(key, AppResources.Culture);
            }
        }
    }
}
