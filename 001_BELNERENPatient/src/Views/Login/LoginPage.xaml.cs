/*
 * Login screen bound to the view model returned by ViewModelLocator.Login, set when the page is
 * built and again each time it appears.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Login
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            try
            {
                InitializeComponent();
                BindingContext = ViewModelLocator.Login;
            }
            catch (System.Exception ex)
            {
                // Construction errors are logged, not rethrown, so the page is still created.
                Helpers.LogHelper.AddError(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Rebinding here follows whatever instance ViewModelLocator.Login returns at each
                // appearance.
                BindingContext = ViewModelLocator.Login;
                ViewModelLocator.Login.PrepareView();
                // Cleared after PrepareView, so it runs before this reset.
                ViewModelLocator.Login.RegisterPageIsAppeared = false;
            }
            catch (System.Exception)
            {
            }
        }
    }
}
