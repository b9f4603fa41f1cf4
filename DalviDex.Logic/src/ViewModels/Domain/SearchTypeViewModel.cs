using DalviDex.Logic.Enumerations;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep an search type
    /// </summary>
    public class SearchTypeViewModel
    {
        public string Name { get; set; }

        public SearchType Type { get; set; }

        public override string ToString()
        {
            // A picker that displays the item by its string shows Name.
            return Name;
        }
    }
}
