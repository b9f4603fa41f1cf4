namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep a location: a city or a point on the map. It is saved inside the user file,
    /// so it holds plain values only.
    /// </summary>
    public class LocationViewModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// Distance in kilometres to the point it was last measured from
        /// </summary>
        public double Distance { get; set; }
    }
}
