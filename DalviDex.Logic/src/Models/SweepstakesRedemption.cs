namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Request to join a raffle; PasswordRedemption is already encrypted with the shared key.
	/// </summary>
	public class SweepstakesRedemption
    {
		public string IdRaffle { get; set; }
		public int Quantity { get; set; }
		public string PasswordRedemption { get; set; }
		/// <summary>
		/// The numbers the user picked, one per unit.
		/// </summary>
		public string[] Numbers { get; set; }
    }
}
