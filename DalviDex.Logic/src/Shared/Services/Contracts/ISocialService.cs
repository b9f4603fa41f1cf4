namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de redes sociales del dispositivo
    /// </summary>
    public interface ISocialService
    {
    }
}
