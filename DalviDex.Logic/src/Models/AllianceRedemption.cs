namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Request to redeem an alliance; PasswordRedemption is already encrypted with the shared key.
	/// </summary>
	public class AllianceRedemption
    {
		public string IdAlliance { get; set; }
		public int Quantity { get; set; }
		public string PasswordRedemption { get; set; }
		/// <summary>
		/// The codes the user typed, one per unit.
		/// </summary>
		public string[] AdditionalInformation { get; set; }
    }
}
