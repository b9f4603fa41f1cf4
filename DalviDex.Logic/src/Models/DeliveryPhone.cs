namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Home delivery phone of a city, read from the DeliveryPhonesSource setting.
	/// </summary>
	public class DeliveryPhone
    {
		public string City { get; set; }
		public string PhoneNumber { get; set; }
    }
}
