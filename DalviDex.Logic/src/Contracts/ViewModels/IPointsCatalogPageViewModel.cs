namespace DalviDex.Logic.Contracts.ViewModels
{
    using DalviDex.Logic.ViewModels.Domain;

    /// <summary>
    /// Interface que define las propiedades y métodos disponibles para mostrar el
    /// detalle de un producto del catalogo.
    /// </summary>
    public interface IPointsCatalogPageViewModel
    {
        /// <summary>
        /// Recupera el elemento seleccionado
        /// </summary>
        ContentViewModel SelectedPointCatalog { get; set; }

        /// <summary>
        /// Recupera el detalle del producto del catalogo.
        /// </summary>
        void GetProductCatalog();

        /// <summary>
        /// Obtiene la lista de productos en el catalogo.
        /// </summary>
        void LoadPointCatalog();

        /// <summary>
        /// Envia las métricas de visualización del
        /// detalle de un producto del catalogo.
        /// </summary>
        void DetailMetricsOfTheProduct();
    }
}
