namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep a delivery phone line of a city
    /// </summary>
    public class DeliveryPhoneViewModel
    {
        public string City { get; set; }

        public string PhoneNumber { get; set; }
    }
}
