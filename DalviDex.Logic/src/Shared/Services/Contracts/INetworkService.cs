namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de estado de la red
    /// </summary>
    public interface INetworkService
    {
        bool IsNetworkAvailable { get; }
    }
}
