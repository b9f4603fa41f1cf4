using GalaSoft.MvvmLight;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep a notifications category and whether the user is registered to it. The
    /// list is saved in storage as JSON.
    /// </summary>
    public class NotificationCategoryViewModel : ViewModelBase
    {
        private bool isRegistered;

        public int Id { get; set; }

        public string Name { get; set; }

        public bool IsRegistered
        {
            get
            {
                return isRegistered;
            }

            set
            {
                this.Set(ref isRegistered, value);
            }
        }
    }
}
