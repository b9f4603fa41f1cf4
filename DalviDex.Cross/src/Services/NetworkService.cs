/*
 * Reports connectivity by reading the Connectivity plugin's IsConnected on each access, so nothing
 * is cached.
 */
using DalviDex.Shared.Services.Contracts;
using Plugin.Connectivity;
using System;

namespace DalviDex.Cross.Services
{
    public class NetworkService : INetworkService
    {
        #region Eventos Públicos

        public event EventHandler NetworkAvailabilityChanged;

        #endregion Eventos Públicos

        #region Propiedades Públicas

        public bool IsNetworkAvailable
        {
            // This is a live value, so two reads can differ if the connection changes between
            // them.
            get { return CrossConnectivity.Current.IsConnected; }
        }

        #endregion Propiedades Públicas

        #region Métodos Públicos

        public void Initialize()
        {
        }

        #endregion Métodos Públicos
    }
}
