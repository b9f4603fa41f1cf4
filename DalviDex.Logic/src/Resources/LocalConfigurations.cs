namespace DalviDex.Logic.Resources
{
    /// <summary>
    /// Configuraciones de la aplicación expuestas por el localizador (InstanceLocator.Configurations).
    /// </summary>
    public class LocalConfigurations
    {
    }
}
