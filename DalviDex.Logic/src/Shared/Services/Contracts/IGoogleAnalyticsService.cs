namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de Google Analytics
    /// </summary>
    public interface IGoogleAnalyticsService
    {
    }
}
