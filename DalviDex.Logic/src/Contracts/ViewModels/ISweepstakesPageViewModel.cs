/*
 * Lets the view set a session start time, bind a sweepstakes collection, await loading, and
 * request one sweepstake's detail.
 */
namespace DalviDex.Logic.Contracts.ViewModels
{
	using DalviDex.Logic.ViewModels.Domain;
	using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

	public interface ISweepstakesPageViewModel
	{
        DateTime SessionStartTime { get; set; }
		
		ObservableCollection<ContentViewModel> Sweepstakes { get; set; }

        Task LoadSweepstakes();

        void GetSweepstakeDetail();
	}
}
