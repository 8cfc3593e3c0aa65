/*
 * Page code-behind that binds to the shared prescription code list view model from
 * ViewModelLocator and asks it to prepare the view whenever the page appears.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Prescription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrescriptionCodeListPage : ContentPage
    {
        public PrescriptionCodeListPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.PrescriptionCodeList;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Called on every appearance, not just once at construction, so preparation repeats
            // each time the page is shown again.
            ViewModelLocator.PrescriptionCodeList.OnPrepareView();
        }
    }
}
