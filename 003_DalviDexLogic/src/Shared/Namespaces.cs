// Namespaces that files import but whose types are not used: they only need to exist.
namespace DalviDex.Logic.Messages { }
namespace DalviDex.Logic.Contracts.ViewModels.Filters { }
namespace DalviDex.Logic.Entities.Resources { }
namespace DalviDex.Logic.Entities.Services { }
