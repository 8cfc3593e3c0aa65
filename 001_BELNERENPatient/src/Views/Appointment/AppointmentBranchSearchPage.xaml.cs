/*
 * Xamarin.Forms page that binds to the branch-search view model from ViewModelLocator; the
 * constructor that takes branches also passes them to that view model.
 */
using System.Collections.ObjectModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.ViewModel;

// ReSharper disable once CheckNamespace
namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    public partial class AppointmentBranchSearchPage : ContentPage
    {
        public AppointmentBranchSearchPage(ObservableCollection<BranchAPI> observableCollection)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppointmentBranchSearch;
            // The branches are handed over only after InitializeComponent and BindingContext are
            // set, so the view model receives them once the page is bound.
            ViewModelLocator.AppointmentBranchSearch.OnParametersArrived(observableCollection);
        }

        /// <summary>
        /// Binds the same view model but never calls OnParametersArrived, so no branch collection
        /// is passed in.
        /// </summary>
        public AppointmentBranchSearchPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppointmentBranchSearch;
        }
    }
}
