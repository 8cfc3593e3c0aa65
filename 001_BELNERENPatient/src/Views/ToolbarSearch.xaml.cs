/*
 * Code-behind for a Grid-based search toolbar whose layout comes from XAML loaded by
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views
{
    [Xamarin.Common.Testing.ExcludeFromCoverageAttribute]
    public partial class ToolbarSearch : Grid
    {
        public ToolbarSearch()
        {
            InitializeComponent();
        }
    }
}
