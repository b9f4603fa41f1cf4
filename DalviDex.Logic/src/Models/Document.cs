using DalviDex.Logic.Enumerations;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Document type offered in the pickers, read from the DocumentTypesSource setting.
	/// </summary>
	public class Document
    {
		public string Name { get; set; }
		public DocumentType Type { get; set; }
    }
}
