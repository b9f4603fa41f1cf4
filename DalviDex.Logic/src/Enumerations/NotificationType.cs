namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// Tipo de notificaciones que llegan al dispositivo
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Promociones del Carousel
        /// </summary>
        Carousel = 1,

        /// <summary>
        /// Lista de promociones generales (Mensajeria)
        /// </summary>
        GeneralPromotionsList = 2,

        /// <summary>
        /// Lista de alianzas (Mensajeria)
        /// </summary>
        AlliancesList = 3,

        /// <summary>
        /// Lista de sorteos (Mensajesia)
        /// </summary>
        SweeptakesList = 4,

        /// <summary>
        /// Catalogo de puntos (Mensajesia)
        /// </summary>
        CatalogList = 5,

        /// <summary>
        /// Lista de campañas de coleccionables (Mensajeria)
        /// </summary>
        CampaingsList = 6,

        /// <summary>
        /// Lista de promociones segmentadas (Mensajeria)
        /// </summary>
        SegmentedPromotionsList = 7
    }
}
