/*
 * Binds the page to the locator's ManageKidsAccountAdd view model and forwards entry focus loss
 * and three switch toggles to its commands.
 */
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.Kids;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Kids
{
    [ExcludeFromCoverage]
    public partial class ManageKidsAccountAddPage : ContentPage
    {
        public ManageKidsAccountAddPage()
        {
            InitializeComponent();

            // The handlers below cast this with as, so a context of another type gives null and
            // their calls throw.
            BindingContext = ViewModelLocator.ManageKidsAccountAdd;
        }

        private void EntryEx_Unfocused(object sender, FocusEventArgs e)
        {
            // Entries without a StyleId are skipped; otherwise the StyleId becomes the command
            // parameter that names the entry.
            if (e.VisualElement.StyleId != null)
                (BindingContext as ManageKidsAccountAddViewModel).EntryUnfocused.Execute(e.VisualElement.StyleId);
        }

        /// <summary>
        /// Each switch handler passes the new toggle state to its command as a bool.
        /// </summary>
        private void Switch_ToggledContract(object sender, ToggledEventArgs e)
        {
            (BindingContext as ManageKidsAccountAddViewModel).ContractSwitchedCommand.Execute(e.Value);
        }

        private void Switch_ToggledCorectness(object sender, ToggledEventArgs e)
        {
            (BindingContext as ManageKidsAccountAddViewModel).CorectnessSwitchedCommand.Execute(e.Value);
        }

        private void Switch_ToggledProcessing(object sender, ToggledEventArgs e)
        {
            (BindingContext as ManageKidsAccountAddViewModel).ProcessingSwitchedCommand.Execute(e.Value);
        }
    }
}
