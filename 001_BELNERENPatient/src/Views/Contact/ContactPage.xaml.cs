/*
 * Builds the contact screen from its XAML markup and binds it to the view model that
 * ViewModelLocator.Contact returns.
 */
using BELNEREN.Patient.Services;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Contact
{
    [ExcludeFromCoverage]
    public partial class ContactPage : ContentPage
    {
        public ContactPage()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so the XAML controls exist when their bindings take
            // this context.
            BindingContext = ViewModelLocator.Contact;
        }
    }
}
