/*
 * Code-behind for a page that loads its XAML layout and binds it to the contact-success view model
 * from the locator.
 */
using BELNEREN.Patient.ViewModel;
using FFImageLoading.Svg.Forms;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Contact
{
    [ExcludeFromCoverage]
	public partial class ContactSuccessPage : ContentPage
    {
        public ContactSuccessPage()
        {
            InitializeComponent();

            // Set after InitializeComponent, so bindings declared in the XAML resolve against this
            // view model.
            BindingContext = ViewModelLocator.ContactSuccess;
        }
    }
}
