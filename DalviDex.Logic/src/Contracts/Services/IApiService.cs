namespace DalviDex.Logic.Contracts.Services
{
    using DalviDex.Logic.Enumerations;
    using DalviDex.Logic.Models;
    using DalviDex.Logic.Models.Responses;
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
    /// Servicio hacia la API
    /// </summary>
    public interface IApiService
    {
        /// <summary>
        /// Valor publico del token.
        /// </summary>
        /// <returns>Task.</returns>
        Task SaveKey();

        /// <summary>
        /// Inicializa los parámetros de la aplicación.
        /// </summary>
        /// <returns>Retorna los parámetros de la aplicación</returns>
        Task<InitialParametersResponse> InitializeParameters();

        /// <summary>
        /// Resetear el password del participante.
        /// </summary>
        /// <param name="email">Correo del participante.</param>
        /// <returns>Respuesta correo en texto plano.</returns>
        Task<ResponseBase> ResetPassword(string email);

        /// <summary>
        /// Loguear en la aplicación
        /// </summary>
        /// <param name="user">Credenciales del usuarios</param>
        /// <returns>Datos del usuario</returns>
        Task<LoginResponse> Login(UserCredentials user);

        /// <summary>
        /// Registrar a un participante.
        /// </summary>
        /// <param name="request">El request con los datos.</param>
        /// <returns>Las respuesta del servicio.</returns>
        Task<ClientResponse> RegisterUser(User request);

        /// <summary>
        /// Aceptar terminos y condiciones.
        /// </summary>
        /// <returns>Respuesta.</returns>
        Task<ResponseBase> AcceptTerms();

        /// <summary>
        /// Obtener las promociones generales.
        /// </summary>
        /// <returns>Lista de promociones.</returns>
        Task<GeneralPromotionsResponse> GetGeneralPromotions();

        /// <summary>
        /// Obtener el detalle de una promoción.
        /// </summary>
        /// <param name="id">Id de la promoción.</param>
        /// <returns>Promoción.</returns>
        Task<PromotionDetailResponse> GetPromotionDetail(string id);

        /// <summary>
        /// Metodo para obtener promociones personalizadas
        /// </summary>
        /// <returns>Response de promociones</returns>
        Task<SegmentedEventsResponse> GetPersonalPromotions();

        /// <summary>
        /// Obtener los puntos del participante.
        /// </summary>
        /// <returns>Los puntos del participante.</returns>
        Task<ClientPointResponse> GetClientPoints();

        /// <summary>
        /// Obtiene las transacciones de puntos.
        /// </summary>
        /// <param name="year">Año a filtrar.</param>
        /// <param name="month">Mes a filtrar.</param>
        /// <returns>TransactionResponse del participante.</returns>
        Task<PointTransactionResponse> GetPointTransactions(string year, string month);

        /// <summary>
        /// Obtener las alianzas de descuento.
        /// </summary>
        /// <returns>Las alianzas de descuento.</returns>
        Task<AlliancesResponse> GetAlliances();

        /// <summary>
        /// Obtiene el detalle de una alianza de descuento.
        /// </summary>
        /// <param name="id">Identificador de la alianza de descuento.</param>
        /// <returns>Retorna el detalle de la alianza de descuento.</returns>
        Task<AllianceDetailResponse> GetAllianceDetail(string id);

        /// <summary>
        /// Obtiene los cupones personales del participante
        /// </summary>
        /// <returns>Lista de cupones del participantes</returns>
        Task<CouponResponse> GetCoupons();

        /// <summary>
        /// Obtiene los sorteos
        /// </summary>
        /// <returns>Lista con los sorteos</returns>
        Task<SweepstakesResponse> GetSweepstakes();

        /// <summary>
        /// Obtiene el detalle de un sorteo
        /// </summary>
        /// <param name="id">Id del sorteo</param>
        /// <returns>Detalle del sorteo</returns>
        Task<SweepstakeDetailResponse> GetSweepstakeDetail(string id);

        /// <summary>
        /// Guardar el token.
        /// </summary>
        /// <param name="HttpResponseToken">Token</param>
        void SaveToken(HttpResponseMessage HttpResponseToken);

        /// <summary>
        /// Obtiene el detalle de la promoción personalizada
        /// </summary>
        /// <param name="id">Id de la promoción</param>
        /// <returns>Detalle de la promoción</returns>
        Task<SegmentedEventResponse> GetPersonalPromotionDetail(string id);

        /// <summary>
        /// Obtiene los canjes pendientes del usuario
        /// </summary>
        /// <returns>Lista de canjes pendientes</returns>
        Task<RedemptionsResponse> GetRedemptions();

        /// <summary>
        /// Consulta la lista de todas las tiendas
        /// para identificar la mas cercana al usuario
        /// </summary>
        /// <param name="searchParameters">Parametros de busqueda (Obligatorios Latitude y Longitude)</param>
        /// <returns>Lista de tiendas</returns>
        Task<StoresResponse> GetStores(SearchParameters searchParameters);

        /// <summary>
        ///  Obtiene la lista de coleccionables disponibles
        /// </summary>
        /// <returns>Lista de Coleccionables.</returns>
        Task<CollectibleResponse> GetCollectibles();

        /// <summary>
        /// Obtiene el detalle de un campaña de coleccionables
        /// </summary>
        /// <param name="id">Id de la campaña</param>
        /// <returns>Detalle de la campaña de acuerdo al idioma del dispositivo</returns>
        Task<CollectibleDetailResponse> GetCollectibleDetail(string id);

        /// <summary>
        /// Recupera la lista de cartas de un coleccionable en particular
        /// </summary>
        /// <param name="id">Identificador del coleccionable</param>
        /// <returns>Lista de las cartas</returns>
        Task<CollectibleCardsResponse> GetCollectibleCards(string id);

        /// <summary>
        /// Obtener el catalogo de puntos.
        /// </summary>
        /// <returns>Puntos de catalogo.</returns>
        Task<PointCatalogResponse> GetPointCatalog();

        /// <summary>
        /// Obtiene la lista de productos del catalogo
        /// </summary>
        /// <param name="id">Id del catalogo a consultar</param>
        /// <returns>Lista de productos del catalogo de acuerdo al idioma del dispositivo</returns>
        Task<ProductResponse> GetProductCatalog(string id);

        /// <summary>
        /// Obtiene el historico de notificaciones.
        /// </summary>
        /// <returns>Notificaciones de usuario.</returns>
        Task<NotificationsResponse> GetNotifications();

        /// <summary>
        /// Obtiene los productos recomendados a añadir a una lista de 
        /// compras en la app.
        /// </summary>
        /// <returns>Productos recomendados.</returns>
        Task<RecommendedProductsResponse> GetRecommendedProducts();

        /// <summary>
        /// Retorna la lista de ciudades
        /// </summary>
        /// <returns>Lista de ciudades</returns>
        Task<CitiesResponse> GetCities();

        /// <summary>
        /// Obtiene el detalle de un producto de coleccionable
        /// </summary>
        /// <param name="id">Id del producto</param>
        /// <returns>Detalle del producto del coleccionable</returns>
        Task<CollectibleProductDetailResponse> GetCollectibleProductDetail(string id);

        /// <summary>
        /// Solicitar el canje de una alianza
        /// </summary>
        /// <param name="request">Canje de la alianza</param>
        /// <returns>Canje del a alianza</returns>
        Task<RedemptionResponse> RedeemAlliance(AllianceRedemption request);

        /// <summary>
        /// Solicitar el canje de un sorteo
        /// </summary>
        /// <param name="request">Canje del sorteo</param>
        /// <returns>Canje del sorteos</returns>
        Task<RedemptionResponse> RedeemSweepstakes(SweepstakesRedemption request);

        /// <summary>
        /// Obtener un canje segun el id de la promocion
        /// </summary>
        /// <param name="id">Id del canje</param>
        /// <param name="type">Tipo del canje</param>
        /// <returns>Canje</returns>
        Task<RedemptionResponse> GetRedemption(string id, ContentType type);

        /// <summary>
        /// Obtener segmentos del usuario
        /// </summary>
        /// <returns>Segmentos</returns>
        Task<SegmentsResponse> GetSegments();

        /// <summary>
        /// Guardar la ciudad del participante
        /// </summary>
        /// <param name="cityId">Id de la ciudad del participante</param>
        /// <returns>Respuesta del servicio</returns>
        Task<ResponseBase> SaveCity(int cityId);

        /// <summary>
        /// Obtener las tienedas recomendadas
        /// </summary>
        /// <param name="searchParameters">Parámetros para buscar las tiendas</param>
        /// <returns>Tiendas</returns>
        Task<StoresResponse> SearchStores(ParametersSearchStores searchParameters);

        /// <summary>
        /// Obtener las categorias de las notificaciones conlos tags
        /// </summary>
        /// <returns>Las categorias de las notificaciones</returns>
        Task<NotificationCategoryResponse> GetNotificationsCategories();

        /// <summary>
        /// Guardar el flag de las notificaciones
        /// </summary>
        /// <param name="flag">Valor del flag de las notificaciones</param>
        /// <returns>Respuesta del servicio</returns>
        Task<ResponseBase> SaveFlagNotification(bool flag);
        
		/// <summary>
        /// Envía el correo del canje al participante
        /// </summary>
        /// <param name="redemption">Canje a enviar</param>
        /// <returns>Respuesta del servicio</returns>
        Task<ResponseBase> SendEmailRedemption(Redemption redemption);

        /// <summary>
        /// Actualizar la información del usuario
        /// </summary>
        /// <param name="user">Información del usuario sin correo</param>
        /// <returns>Respuesta del servicio</returns>
        Task<UpdateProfileResponse> UpdateProfile(User user);
    }
}
