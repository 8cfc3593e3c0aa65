/*
 * Shows the dashboard, bound to the shared dashboard view model, and refreshes that model each
 * time the page appears. Depending on whether the page is wider than it is tall, it shows either
 * the horizontal or the vertical grid. A tap is forwarded to the model's redirect command, and
 * exceptions from construction or appearing go to AddError.
 */
using System;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Common.Testing;
namespace BELNEREN.Patient.Views.Menu
{
    [ExcludeFromCoverage]
    public partial class DashboardPage : ContentPage
    {
        int backPressed;
        double height;
        double width;
        public DashboardPage()
        {
            try
            {
                InitializeComponent();
                BindingContext = ViewModelLocator.Dashboard;
                backPressed = 0;
            }
            catch (Exception ex)
            {
                ex.AddError();
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ViewModelLocator.Dashboard.RefreshDashboard();
            }
            catch (Exception ex)
            {
                ex.AddError();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Skips repeat calls with an unchanged size, so grid visibility is toggled only when
            // the size actually changes.
            if (width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;

                // Wide layouts get the horizontal grid; for example, 800x480 shows GridHorizontal.
                // A square size, where width equals height, falls through to the vertical grid.
                if (width > height)
                {
                    GridHorizontal.IsVisible = true;
                    GridVertical.IsVisible = false;
                }
                else
                {
                    GridHorizontal.IsVisible = false;
                    GridVertical.IsVisible = true;
                }
            }
        }

        void CallAdBrowser_onTap(object sender, EventArgs e)
        {
            ViewModelLocator.Dashboard.RedirectToUrlCommand.Execute(null);
        }
    }
}
