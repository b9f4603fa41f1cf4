// Namespaces that files import but whose types are not used: they only need to exist.
namespace DalviDex.Logic.Messages { }
