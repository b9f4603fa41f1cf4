namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Login request; Password is already encrypted with the shared key.
	/// </summary>
	public class UserCredentials
    {
		public string Email { get; set; }
		public string Password { get; set; }
    }
}
