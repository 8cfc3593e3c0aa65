/*
 * Shows the prescription list by binding to the view model held by ViewModelLocator, then asks
 * that same view model to prepare the view each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Views.Prescription {

    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrescriptionListPage : ContentPage {
        public PrescriptionListPage() {
            InitializeComponent();
            BindingContext = ViewModelLocator.PrescriptionList;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Runs on every appearance, including returns from other pages, so preparation repeats
            // rather than happening once at construction.
            ViewModelLocator.PrescriptionList.OnPrepareView();
        }
    }
}
