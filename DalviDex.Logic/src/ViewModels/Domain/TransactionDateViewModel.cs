namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep an date for search transactions
    /// </summary>
    public class TransactionDateViewModel
    {
        public string Month { get; set; }

        public string Year { get; set; }

        public string Description { get; set; }

        public override string ToString()
        {
            // A date picker displays the entry through Description.
            return this.Description;
        }
    }
}
