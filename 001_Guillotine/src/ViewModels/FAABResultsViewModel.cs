/*
 * Builds the FAAB results screen state from the database provider. On construction it groups bid
 * group report items by run date and keeps up to two distinct run dates as selectable entries,
 * placing the second group first and preselecting it. It publishes the selected run date through
 * MessagingCenter so listeners can update their report, then sets the shared status color resource
 * from the first stored results status. A refresh message from BidGroupReportViewModel repeats
 * this load on iOS only.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Utilities;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Guillotine.Views;
using System;
using System.Collections.Generic;

namespace Guillotine.ViewModels
{
    public class FAABResultsViewModel : AViewModel
    {
        #region fields

        /// <summary>
        /// Supplies both the bid group report items and the results statuses that InitLoad reads.
        /// </summary>
        private IDbProvider _dbProvider = null;

        #endregion

        #region properties
        /// <summary>
        /// InitLoad fills this list once; it is rebuilt only while it is empty.
        /// </summary>
        private ObservableRangeCollection<FAABResultsDate> _FAABRunDates = new ObservableRangeCollection<FAABResultsDate>();
        public ObservableRangeCollection<FAABResultsDate> FAABRunDates
        {
            get { return _FAABRunDates; }
            set
            {
                _FAABRunDates = value;
                OnPropertyChanged(nameof(FAABRunDates));
            }
        }

        private FAABResultsDate _FAABRunDate = new FAABResultsDate();
        /// <summary>
        /// Each change of selection publishes the new RunDate string under the bid group report
        /// update message.
        /// </summary>
        public FAABResultsDate FAABRunDate
        {
            get { return _FAABRunDate; }
            set
            {
                if (_FAABRunDate != value)
                {
                    _FAABRunDate = value;
                    OnPropertyChanged(nameof(FAABRunDate));
                    MessagingCenter.Send(this, Shared.Constants.BidGroupReportUpdateFromDateMessage, _FAABRunDate.RunDate);
                }
            }
        }

        private ObservableRangeCollection<BidGroupReportItem> _winningBids = new ObservableRangeCollection<BidGroupReportItem>();
        public ObservableRangeCollection<BidGroupReportItem> WinningBids
        {
            get { return _winningBids; }
            set
            {
                if (_winningBids != value)
                {
                    _winningBids = value;
                    OnPropertyChanged(nameof(WinningBids));
                }
            }
        }
        /// <summary>
        /// Each read of these properties builds a new AsyncCommand instance.
        /// </summary>
        public AsyncCommand PageAppearingCommand => new AsyncCommand(() => OnPageAppearing(null));
        public AsyncCommand BackCommand => new AsyncCommand(() => OnBackCommand(null));
        #endregion

        #region ctor

        public FAABResultsViewModel(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
            InitLoad();
            // Because InitLoad rebuilds the run dates only when the list is empty, a repeat call
            // on iOS mostly reapplies the status color.
            MessagingCenter.Subscribe<BidGroupReportViewModel>(this, Shared.Constants.FAABRefreshMessage, (sender) =>
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    InitLoad();
                }
            });
        }

        /// <summary>
        /// On initial launch of the FAABResultsViewModel, populate FAABResultsDates collection.
        /// </summary>
        private void InitLoad()
        {
            using (new Busy(this, true))
            {
                if (FAABRunDates?.Count == 0)
                {
                    // GroupBy keeps groups in order of first appearance, so this yields one item
                    // per distinct RunDate, in the provider's order.
                    List<BidGroupReportItem> runDates = _dbProvider.GetBidGroupReportList().GroupBy(z => z.RunDate).Select(b => b.First()).ToList();

                    if ((runDates?.Count() ?? 0) > 0)
                    {
                        // The display text drops the last three characters of RunDate and appends
                        // the run type, so a 10-character RunDate contributes its first 7; RunDate
                        // needs at least three characters.
                        FAABResultsDate runDate1 = new FAABResultsDate { DisplayDate = runDates[0].RunDate.Substring(0, runDates[0].RunDate.Length - 3) + " " + runDates[0].RunType, RunDate = runDates[0].RunDate };
                        FAABResultsDate selectedRunDate = runDate1;
                        // With two or more groups, the second group is listed first and becomes
                        // the selection; any later groups are ignored.
                        if (runDates?.Count() > 1)
                        {
                            FAABResultsDate runDate2 = new FAABResultsDate { DisplayDate = runDates[1].RunDate.Substring(0, runDates[1].RunDate.Length - 3) + " " + runDates[1].RunType, RunDate = runDates[1].RunDate };
                            selectedRunDate = runDate2;
                            FAABRunDates.Add(runDate2);
                        }
                        FAABRunDates.Add(runDate1);
                        FAABRunDate = selectedRunDate; //Make sure to set last & call first.
                    }
                }

                //When FAABResultsVM loaded for the first time, want to set Status Color after data is loaded.
                FAABResultsStatus faabResultsStatus = _dbProvider.GetFAABResultsStatuses().FirstOrDefault();
                // FirstOrDefault gives null when no status is stored, and the color resource then
                // keeps its current value.
                if (faabResultsStatus != default(FAABResultsStatus))
                {
                    // Points the shared status color key at the green resource inside the viewing
                    // window, and otherwise at the red one.
                    Application.Current.Resources[Shared.Constants.FAABStatusColorKey] = faabResultsStatus.IsWithinTimeRangeToView ? Application.Current.Resources[Shared.Constants.FAABGreenColorKey] : Application.Current.Resources[Shared.Constants.FAABRedColorKey];
                }
            }
        }

        #endregion

        #region commands

        protected override async Task OnPageAppearing(object obj)
        {
            await base.OnPageAppearing(obj);
        }

        protected internal async Task OnBackCommand(object obj)
        {
            await OnBackButtonPressed(obj); //Calling base method to Pop FAABResults Page.
        }
        #endregion
    }
}
