/*
 * Lets the user narrow a list of branches by address and pick one. OnParametersArrived stores the
 * incoming collection for display and a separate List copy that every search filters from, so
 * typing into SearchedText rebuilds Branches from the unfiltered set. Picking a branch sends it
 * through MessagingCenter and navigates back instead of keeping it as a selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentBranchSearchViewModel : BaseViewModel
    {
        #region private properties

        /// <summary>
        /// Unfiltered branches from OnParametersArrived. It is null until that call, so a search
        /// run earlier throws when the query reads it.
        /// </summary>
        IList<BranchAPI> allBranches;
        ObservableCollection<BranchAPI> branches;
        BranchAPI branchSelected;
        string _searchedText;
        private RelayCommand _goBackCommand;
        private RelayCommand _searchCommand;

        #endregion

        #region constructor

        public AppointmentBranchSearchViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs) : base(deviceService, navigationService, userDialogs)
        {
        }

        #endregion



        #region public methods

        /// <summary>
        /// Branches gets the caller's own collection, while allBranches gets a new List. Later
        /// filtering can then replace Branches without losing any branch. The loading dialog closes
        /// when the using block ends.
        /// </summary>
        public void OnParametersArrived(ObservableCollection<BranchAPI> list)
        {
            using (this.UserDialogs.Loading("", null, null, true))
            {
                Branches = list;
                allBranches = list.ToList();
            }
        }
        #endregion

        #region Properties

        [ExcludeFromCoverage]
        public ObservableCollection<BranchAPI> Branches
        {
            get { return branches; }
            set { branches = value; RaisePropertyChanged(nameof(Branches)); }
        }

        [ExcludeFromCoverage]
        public BranchAPI BranchSelected
        {
            get { return branchSelected; }
            set
            {
                if (value != null)
                {
                    // The field stays null, so the list shows no selection afterwards and tapping
                    // the same branch again still runs this setter. The chosen branch reaches
                    // listeners only as the message payload under the key BranchSelected.
                    branchSelected = null;
                    MessagingCenter.Send<BaseViewModel, BranchAPI>(this, "BranchSelected", value);
                    NavigationService.GoBack();
                }
                else
                {
                    branchSelected = value;
                }
                RaisePropertyChanged(nameof(BranchSelected));
            }
        }

        [ExcludeFromCoverage]
        public string SearchedText
        {
            get { return _searchedText; }
            // Every change of text filters again at once, before the change notification is
            // raised.
            set { _searchedText = value; ExecuteSearchCommand(); RaisePropertyChanged(nameof(SearchedText)); }
        }

        #endregion

        #region commands

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        [ExcludeFromCoverage]
        public RelayCommand SearchCommand => _searchCommand ?? (_searchCommand = new RelayCommand(ExecuteSearchCommand));

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        private void ExecuteSearchCommand()
        {
            // Case-insensitive substring match on FullAddress; a null SearchedText matches every
            // branch, and a null FullAddress throws here.
            Branches = new ObservableCollection<BranchAPI>(allBranches.Where(s => s.FullAddress.ToLower().Contains((SearchedText ?? "").ToLower())));
        }

        #endregion
    }
}
