/*
 * Handles one raffle participation row. When its details command runs, it marks itself as the
 * chosen participation of the redemption currently selected on the redemptions page, renders its
 * Code as a barcode image stream onto that redemption and moves to the code detail page. It
 * depends on the redemptions page already holding a selected redemption, which
 * RedemptionViewModel.ViewDetails sets before navigating to the redemption detail.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep all participations inside RedemptionViewModel
    /// </summary>
    public class ParticipationViewModel
    {
        /// <summary>
        /// These services are resolved from the service locator only when ViewDetails runs, not at
        /// construction, so each call picks up the current registrations.
        /// </summary>
        private IRedemptionsPageViewModel redemptionsPage;
        private IBarcodeService barCodeService;
        private ILocalNavigationService navigationService;

        /// <summary>
        /// Participation´s code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Participation´s value
        /// </summary>
        public string Value { get; set; }

        #region Commands

        /// <summary>
        /// Gets the ViewDetailsCommand command.
        /// </summary>
        public ICommand ViewDetailsCommand
        {
            // A new RelayCommand is built on each read of the property, and each one calls
            // ViewDetails with no can-execute check.
            get { return new RelayCommand(this.ViewDetails); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A participation give us information about of redemption made by user through barcode
        /// </summary>
        private void ViewDetails()
        {
            this.redemptionsPage = ServiceLocator.Current.GetInstance<IRedemptionsPageViewModel>();
            this.barCodeService = ServiceLocator.Current.GetInstance<IBarcodeService>();
            this.navigationService = ServiceLocator.Current.GetInstance<ILocalNavigationService>();

            this.redemptionsPage.IsSendEmailPopUpOpen = true;
            this.redemptionsPage.SelectedRedemption.SelectedParticipation = this;
            // The barcode is drawn from this participation's Code at 500 by 200 with the parent
            // redemption's barcode type, and the resulting stream is stored on the redemption, not
            // on this object.
            this.redemptionsPage.SelectedRedemption.StreamBarcode = this.barCodeService.ConvertImageStream(
                                                               this.Code,
                                                               500,
                                                               200,
                                                               this.redemptionsPage.SelectedRedemption.BarcodeType);

            this.navigationService.NavigateTo("DetailRedemptionCode");


        }

        #endregion
    }
}
