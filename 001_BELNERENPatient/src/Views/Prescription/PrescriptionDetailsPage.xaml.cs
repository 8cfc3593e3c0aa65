/*
 * Code-behind for a Xamarin.Forms page that binds to the prescription-details view model from
 * ViewModelLocator and, in one constructor, passes it a prescription item.
 */
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Prescription
{
    [ExcludeFromCoverage]
    public partial class PrescriptionDetailsPage : ContentPage
    {
        public PrescriptionDetailsPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.PrescriptionDetails;
        }

        public PrescriptionDetailsPage(PrescriptionDto item)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.PrescriptionDetails;
            // The item is handed over only after the page is initialized and bound.
            ViewModelLocator.PrescriptionDetails.OnParameterArrived(item);
        }
    }
}
