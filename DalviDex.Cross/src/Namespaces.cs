// Namespaces that files import but whose types are not used: they only need to exist. (An empty
// namespace of DalviDex.Logic is not seen from this assembly, so those are declared here too.)
namespace DalviDex.Cross.Resources.Styles { }
namespace DalviDex.Logic.Contracts.ViewModels.Filters { }
namespace DalviDex.Logic.Entities.Resources { }
namespace DalviDex.Logic.Entities.Services { }
