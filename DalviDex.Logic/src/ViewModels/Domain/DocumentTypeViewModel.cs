using DalviDex.Logic.Enumerations;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep a document type
    /// </summary>
    public class DocumentTypeViewModel
    {
        public string Name { get; set; }

        public DocumentType Type { get; set; }
    }
}
