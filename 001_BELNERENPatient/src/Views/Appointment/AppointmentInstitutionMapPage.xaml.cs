/*
 * Shows institution branches as map pins. The constructor links one shared view model to the page
 * and the map control in both directions. OnAppearing refreshes that model, then pins its branches
 * and initializes location on the main thread. OnSizeAllocated switches the layout between
 * landscape and portrait.
 */
using BELNEREN.Patient.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    public partial class AppointmentInstitutionMapPage : ContentPage
    {
        public AppointmentInstitutionMapPage()
        {
            InitializeComponent();

            BindingContext = ViewModelLocator.AppointmentInstitutionMap;
            Map.Model = ViewModelLocator.AppointmentInstitutionMap;
            ViewModelLocator.AppointmentInstitutionMap.CustomMap = Map;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            ViewModelLocator.AppointmentInstitutionMap.OnRefreashView();
            // Pinning and location setup are queued to the main thread after the refresh call
            // returns.
            Device.BeginInvokeOnMainThread(() => 
            {
                foreach (var branch in ViewModelLocator.AppointmentInstitutionMap.Branches)
                {
                    Map.CustomPins.Add(branch);
                }
                ViewModelLocator.AppointmentInstitutionMap.initLocation();
            });
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            try
            {
                // Allocation can repeat with the same size, so the layout only changes on a real
                // change; for example, 400x800 becoming 800x400 sets Horizontal.
                if (width != this.width || height != this.height)
                {
                    this.width = width;
                    this.height = height;

                    if (width > height)
                    {
                        MainStack.Orientation = StackOrientation.Horizontal;
                    }
                    else
                    {
                        MainStack.Orientation = StackOrientation.Vertical;

                        // A center of exactly 0,0 counts as no stored position, so no move is
                        // made.
                        if (lastCenterPosition.Latitude != 0 || lastCenterPosition.Longitude != 0)
                        {
                            MoveToPosition(lastCenterPosition);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.LogHelper.AddError(ex);
            }
        }

        private async void MoveToPosition(Position pos)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Helpers.LogHelper.AddError(ex);
            }
        }
        /// <summary>
        /// Starts at 0, so the first nonzero allocation counts as a change.
        /// </summary>
        double height = 0;
        double width = 0;
        Position lastCenterPosition;
    }
}
