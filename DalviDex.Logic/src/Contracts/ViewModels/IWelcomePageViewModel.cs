namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Contract between the view and the view model for the welcome page. The page binds to the
    /// view model's own commands and properties; no code calls a member through this contract.
    /// </summary>
    public interface IWelcomePageViewModel
    {
    }
}
