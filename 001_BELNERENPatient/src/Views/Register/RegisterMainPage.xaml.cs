/*
 * Code-behind for a registration page. It takes its binding context from a shared view model
 * locator and forwards entry focus loss and three switch toggles to commands on that view model.
 */
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.Register;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Register
{
    [ExcludeFromCoverage]
    public partial class RegisterMainPage : ContentPage
    {
        public RegisterMainPage()
        {
            InitializeComponent();
            // The handlers below cast this context to RegisterMainViewModel to reach its commands.
            BindingContext = ViewModelLocator.RegisterMain;
        }

        private void EntryEx_Unfocused(object sender, FocusEventArgs e)
        {
            // The StyleId is sent to the view model to say which entry lost focus, so entries
            // without one are skipped.
            if (e.VisualElement.StyleId != null)
            {
                (BindingContext as RegisterMainViewModel).EntryUnfocused.Execute(e.VisualElement.StyleId);
            }
        }

        /// <summary>
        /// The switch's new on/off value is passed as the command parameter.
        /// </summary>
        private void Switch_ToggledContract(object sender, ToggledEventArgs e)
        {
            (BindingContext as RegisterMainViewModel).ContractSwitchedCommand.Execute(e.Value);
        }

        private void Switch_ToggledCorectness(object sender, ToggledEventArgs e)
        {
            (BindingContext as RegisterMainViewModel).CorectnessSwitchedCommand.Execute(e.Value);
        }

        private void Switch_ToggledProcessing(object sender, ToggledEventArgs e)
        {
            (BindingContext as RegisterMainViewModel).ProcessingSwitchedCommand.Execute(e.Value);
        }
    }
}
