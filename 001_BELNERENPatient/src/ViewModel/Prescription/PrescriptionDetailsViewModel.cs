/*
 * Holds one prescription for a details page and lets the page go back. The prescription arrives
 * through OnParameterArrived, which goes through the Prescription setter so the view is notified.
 * GoBackCommand is built once in the constructor and returns to the previous page.
 */
using Acr.UserDialogs;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Prescription
{
    public class PrescriptionDetailsViewModel : BaseViewModel
    {
        #region Variables

        private IUserDialogs UserDialogs;
        private PrescriptionDto prescription;
        private string selectedDrug;

        #endregion

        #region Public

        public PrescriptionDetailsViewModel(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs)
            : base(deviceService, navigationService, userDialogs)
        {
            // Created eagerly in the constructor; the public setter lets a caller replace the
            // command later.
            GoBackCommand = new RelayCommand(GoBackClick);
        }

        [ExcludeFromCoverage]
        public PrescriptionDto Prescription
        {
            get
            {
                return prescription;
            }
            set
            {
                prescription = value;
                RaisePropertyChanged(() => Prescription);
            }
        }

        [ExcludeFromCoverage]
        public string SelectedDrug
        {
            get
            {
                return selectedDrug;
            }
            set
            {
                selectedDrug = null;
                RaisePropertyChanged(() => SelectedDrug);
            }
        }

        public RelayCommand GoBackCommand { get; set; }

        /// <summary>
        /// Receives the navigation parameter; a null item is stored as it is and still raises the
        /// change notification.
        /// </summary>
        public void OnParameterArrived(PrescriptionDto item)
        {
            this.Prescription = item;
        }

        #endregion

        #region Private

        private void GoBackClick()
        {
            NavigationService.GoBack();
        }

        #endregion
    }
}
