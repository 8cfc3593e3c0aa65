/*
 * Code-behind for a tabbed prescription page; its constructor only loads the compiled XAML through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Prescription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedPrescriptionPage : TabbedPage
    {
        public TabbedPrescriptionPage()
        {
            InitializeComponent();
        }
    }
}
