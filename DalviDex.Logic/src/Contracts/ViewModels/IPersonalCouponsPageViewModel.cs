namespace DalviDex.Logic.Contracts.ViewModels
{
    using System.Threading.Tasks;
    using DalviDex.Logic.ViewModels.Domain;
    using System.IO;

    /// <summary>
    /// Interface que define el contrato entre el View y el ViewModel de Cupones personales.
    /// </summary>
    public interface IPersonalCouponsPageViewModel
    {
        /// <summary>
        /// Carga la lista de cupones personales del participante.
        /// </summary>
        Task LoadCoupons();

        /// <summary>
        /// Propiedad que almacena el cupón seleccionado por el participante.
        /// </summary>
        ContentViewModel SelectedCoupon { get; set; }

        /// <summary>
        /// Método que obtiene el detalle del cupón seleccionado.
        /// </summary>
        void GetCouponDetail();

        /// <summary>
        /// Stream de la imágen del Codigo de barras.
        /// </summary>
        Stream StreamBarcode { get; set; }
    }
}
