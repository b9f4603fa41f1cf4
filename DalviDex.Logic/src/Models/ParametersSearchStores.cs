namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Store search by city or by service; only the one searched for is set.
	/// </summary>
	public class ParametersSearchStores
    {
		public int IdCity { get; set; }
		public string Services { get; set; }
    }
}
