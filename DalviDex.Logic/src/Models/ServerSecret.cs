namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Public key of the key exchange, as hyphenated hex pairs ("0A-FF-...").
	/// </summary>
	public class ServerSecret
    {
		public string PublicKey { get; set; }
    }
}
