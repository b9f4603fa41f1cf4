using System;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Terms to accept after a login that asks for them or at the end of a sign-up.
	/// </summary>
	public partial class TermsPage : ContentPage
	{
		public TermsPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Declining records the abandonment for the context and goes back.
		/// </summary>
		void OnDeclineClicked(object sender, EventArgs e)
		{
			var termsPage = ServiceLocator.Current.GetInstance<ITermsPageViewModel>();
			if (termsPage.Context == TermsContext.Register)
				termsPage.MetricsTermsAbandonedInRegistration();
			else
				termsPage.MetricsTermsAbandonedInLogin();
			ServiceLocator.Current.GetInstance<ILocalNavigationService>().GoBack();
		}
	}
}
