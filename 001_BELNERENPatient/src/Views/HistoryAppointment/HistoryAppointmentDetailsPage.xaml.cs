/*
 * Shows the details of a past appointment by binding to the HistoryAppointmentDetail view model;
 * the constructor taking an AppointmentDto also passes that item to it, and size changes set the
 * doctor image height by orientation.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.ViewModel;
using System;
using System.Diagnostics.CodeAnalysis;
using BELNEREN.Patient.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Views.HistoryAppointment
{
	[ExcludeFromCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoryAppointmentDetailsPage : ContentPage
	{
		/// <summary>
		/// Last seen size, so the image is resized only when the size actually changes.
		/// </summary>
		private double height;
		private double width;
		public HistoryAppointmentDetailsPage(AppointmentDto item)
		{
			InitializeComponent();
			BindingContext = ViewModelLocator.HistoryAppointmentDetail;
			ViewModelLocator.HistoryAppointmentDetail.OnParametersArrived(item);
		}

		public HistoryAppointmentDetailsPage()
		{
			InitializeComponent();
			BindingContext = ViewModelLocator.HistoryAppointmentDetail;
		}


		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
			}
			catch (Exception ex)
			{
				// The error is logged and not rethrown.
				LogHelper.AddError(ex);
			}
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			if (width != this.width || height != this.height)
			{
				this.width = width;
				this.height = height;

                // Landscape gives 70, portrait or square 150; e.g. 800x400 yields 70.
                if (width > height)
                {
                    doctorsImage.HeightRequest = 70;
                }
                else
                {
                    doctorsImage.HeightRequest = 150;
                }
            }
		}
	}
}
