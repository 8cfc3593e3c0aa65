/*
 * Lays out a page for a selected doctor, bound to a view model shared through the locator, and
 * switches between side-by-side and stacked arrangements as the page's shape changes. The
 * constructor that takes an id also passes the doctor id to that view model, and each appearance
 * asks it to refresh.
 */
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentDoctorSelectedPage : ContentPage
    {
        /// <summary>
        /// Last size that was laid out; both start at 0, so the first non-zero allocation always
        /// applies a layout.
        /// </summary>
        private double height;
        private double width;

        public AppointmentDoctorSelectedPage(long doctorId)
        {
            InitializeComponent();
            BindingContext = ViewModel.ViewModelLocator.AppointmentDoctorSelected;
            ViewModel.ViewModelLocator.AppointmentDoctorSelected.OnParameterArrivedAsync(doctorId);
        }

        
        public AppointmentDoctorSelectedPage()
        {
            InitializeComponent();
            BindingContext = ViewModel.ViewModelLocator.AppointmentDoctorSelected;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.ViewModelLocator.AppointmentDoctorSelected.OnRefreashView();
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Size allocation can repeat with unchanged dimensions, so the layout is rebuilt only
            // on a real change.
            if (width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;

                // Wider than tall counts as landscape, e.g. 800 by 480; a square page takes the
                // portrait branch.
                if (width > height)
                {
                    MainStack.Orientation = StackOrientation.Horizontal;
                    ButtonStack.WidthRequest = 100;
                    DoctorPhoto.WidthRequest = 80;
                    DoctorName.WidthRequest = 200;
                    DoctorName.Margin = new Thickness(4, 5);
                    // Landscape hides the stacked name label and shows the separate horizontal one
                    // instead.
                    DoctorName.IsVisible = false;
                    DoctorNameHor.IsVisible = true;
                }
                else
                {
                    MainStack.Orientation = StackOrientation.Vertical;
                    // The landscape widths are dropped again, so the portrait layout sizes itself.
                    ButtonStack.WidthRequest = -1;
                    DoctorPhoto.WidthRequest = -1;
                    DoctorName.WidthRequest = -1;
                    DoctorName.Margin = new Thickness(10, 20, 10, 10);
                    DoctorName.IsVisible = true;
                    DoctorNameHor.IsVisible = false;
                }
            }
        }
    }
}
