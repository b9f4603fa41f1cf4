/*
 * A ContentPage subclass whose constructor only calls the base one, so pages deriving from it
 * behave as plain content pages.
 */
using System.Runtime.CompilerServices;
using DalviDex.Cross.Resources.Styles;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Contracts.ViewModels.Filters;
using DalviDex.Logic.Entities.Resources;
using DalviDex.Logic.Entities.Services;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Controls
{
	public class ExtendedContentPage : ContentPage
	{
		public ExtendedContentPage() : base()
		{
		}
    }
}
