using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep an resume transaction for the transactions history
    /// </summary>
    public class TransactionViewModel
    {
        public string Id { get; set; }

        public DateTime Date { get; set; }

        public string Detail { get; set; }

        public string Concept { get; set; }

        public int Points { get; set; }

        public int ExtraPoints { get; set; }

        public string Image { get; internal set; }

        /// <summary>
        /// Returns the object itself, which lets a binding inside an item template pass the whole
        /// transaction.
        /// </summary>
        public TransactionViewModel Instance
        {
            get
            {
                return this;
            }
        }
        #region Commands

        /// <summary>
		/// Gets the ViewDetailsCommand command.
		/// </summary>
		public ICommand ViewDetailsCommand
        {
            get { return new RelayCommand(this.ViewDetails); }
        }

        #endregion

        #region Commands

        /// <summary>
		/// Gets the CloseDetailCommand command.
		/// </summary>
		public ICommand CloseDetailCommand
        {
            get { return new RelayCommand(this.CloseDetail); }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// This command allows see information about certain transaction
        /// </summary>
        private void ViewDetails()
        {
            // Opening a detail sets the selection first and then the flag, so the detail view sees
            // the new transaction when it opens.
            IPointsPageViewModel pointsPage = ServiceLocator.Current.GetInstance<IPointsPageViewModel>();
            pointsPage.SelectedMovement = this;
            pointsPage.IsDetailOpened = true;
        }

        /// <summary>
        /// This command allows close information about certain transaction
        /// </summary>
        private void CloseDetail()
        {
            // Only closes the detail. SelectedMovement keeps the last transaction.
            ServiceLocator.Current.GetInstance<IPointsPageViewModel>().IsDetailOpened = false;
        }

        #endregion
    }
}
