/*
 * Loads the contract registration page's XAML, then binds it to the view model that
 * ViewModelLocator.RegisterContract returns.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Register
{
    [ExcludeFromCoverage]
    public partial class RegisterContractPage : ContentPage
    {
        public RegisterContractPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.RegisterContract;
        }
    }
}
