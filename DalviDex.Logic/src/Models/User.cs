namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Client as the service sends it ("client" in the login response) and as it is sent on
	/// sign-up and profile update.
	/// </summary>
	public class User
    {
		/// <summary>
		/// Empty for an anonymous user.
		/// </summary>
		public string Id { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		/// <summary>
		/// Numeric DocumentType value; callers cast it.
		/// </summary>
		public int DocumentType { get; set; }
		public string DocumentNumber { get; set; }
		public string MobileNumber { get; set; }
		public string Email { get; set; }
		/// <summary>
		/// Already encrypted with the shared key.
		/// </summary>
		public string Password { get; set; }
		public bool AcceptTerms { get; set; }
		public bool ShowTerms { get; set; }
		public bool FlagNotifications { get; set; }
		/// <summary>
		/// Null when the user has no city yet.
		/// </summary>
		public int? IdCity { get; set; }
		public bool UserTemp { get; set; }
		public Segment Segment { get; set; }
    }
}
