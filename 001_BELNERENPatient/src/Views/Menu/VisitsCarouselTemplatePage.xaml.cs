/*
 * Code-behind for a XAML-compiled reusable view; all layout comes from its markup, and the
 * constructor only loads it.
 */
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using System.Net.Http;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Menu
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitsCarouselTemplatePage : ContentView
    {
        public VisitsCarouselTemplatePage()
        {            
            // This builds the controls declared in the XAML, so any code that uses named elements
            // must come after this call.
            InitializeComponent();
        }
    }
}
