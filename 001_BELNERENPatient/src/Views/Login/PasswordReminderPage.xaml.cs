/*
 * Builds the password reminder page from its XAML and binds it to the view model that
 * ViewModelLocator supplies.
 */
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.Login;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Login
{
    [ExcludeFromCoverage]
    public partial class PasswordReminderPage : ContentPage
    {
        public PasswordReminderPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.PasswordReminder;
        }
    }
}
