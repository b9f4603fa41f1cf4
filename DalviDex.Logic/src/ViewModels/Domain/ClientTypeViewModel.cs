namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// Plain data holder for a client type; Range is kept as display text, not as numeric bounds.
    /// </summary>
    public class ClientTypeViewModel
    {
        /// <summary>
        /// Obtiene o establece el identificador del tipo de cliente
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Obtiene o establece el nombre del tipo de cliente
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Obtiene o establece el rango de puntos para el cliente
        /// </summary>
        public string Range { get; set; }

        /// <summary>
        /// Obtiene o establece el beneficio descriptivo del tipo de cliente
        /// </summary>
        public string Description { get; set; }
    }
}
