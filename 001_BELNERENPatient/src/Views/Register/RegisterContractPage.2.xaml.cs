using Xamarin.Common.Testing;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Register
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterContractPage : ContentPage
    {
        public RegisterContractPage()
        {
            // Builds the layout from markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
