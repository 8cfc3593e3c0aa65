/*
 * Runs a prescription order form whose drug list is kept in two places: rows in the MediListStack
 * layout and the view model's Items collection. Adding a drug appends a row holding a label and a
 * delete icon, then rebuilds Items from the rows. Deleting removes the matching item and the
 * matching row by drug name. The toggle handlers copy switch values onto the view model's
 * Prescription when one exists.
 */
using System;
using System.Linq;
using BELNEREN.Patient.CustomRenderers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.ViewModel;
using FFImageLoading.Svg.Forms;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Prescription
{
    [ExcludeFromCoverage]
    public partial class PrescriptionFormPage : ContentPage
    {
        /// <summary>
        /// One recognizer is shared by every delete icon; DeleteDrug tells icons apart through the
        /// sender it receives.
        /// </summary>
        private readonly TapGestureRecognizer deleteTapGestureRecognizer = new TapGestureRecognizer();

        public PrescriptionFormPage()
        {
            InitializeComponent();
            // Every new page instance starts a new order on the shared view model before binding
            // to it.
            ViewModelLocator.PrescriptionFormViewModel.StartNewOrder();
            BindingContext = ViewModelLocator.PrescriptionFormViewModel;
            deleteTapGestureRecognizer.Tapped += (s, e) => { DeleteDrug(s, e); };
        }

        private void DeleteDrug(object sender, EventArgs eventArgs)
        {
            // The icon's ClassId holds the drug text. With duplicate names, the first matching
            // item and the first matching row are removed, whichever icon was tapped.
            var delete = (SvgCachedImage) sender;
            var drugName = delete.ClassId;
            var itemToRemove =
                ViewModelLocator.PrescriptionFormViewModel.Items.FirstOrDefault(p => p.Name == drugName);
            ViewModelLocator.PrescriptionFormViewModel.Items.Remove(itemToRemove);
            foreach (RoundedCornerView view in MediListStack.Children)
            {
                // Assumes each row's first child is its label, as NewDrug_Clicked builds it.
                if (((Label) view.Children[0]).Text != drugName) continue;
                MediListStack.Children.Remove(view);
                break;
            }
        }

        private void GetAllDrugs()
        {
            // Items is rebuilt from scratch, so it follows the stack's row order.
            ViewModelLocator.PrescriptionFormViewModel.Items.Clear();
            foreach (var view in MediListStack.Children)
            {
                var label = (Label) ((RoundedCornerView) view).Children[0];
                ViewModelLocator.PrescriptionFormViewModel.Items.Add(new TagItem {Name = label.Text});
            }
        }

        private void NewDrug_Clicked(object sender, EventArgs e)
        {
            // An empty or null entry adds nothing.
            if (string.IsNullOrEmpty(DrugNameEntry.Text))
                return;
            var text = DrugNameEntry.Text;
            var wrapper = new RoundedCornerView {BackgroundColor = Color.FromHex("#f3f3f3")};
            var label = new Label {Text = text, TextColor = Color.Black, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(10)};
            // ClassId is set to the drug text so DeleteDrug can find both the row and the item.
            var deleteImage = new SvgCachedImage
            {
                Source = "resource://NorneTra.Resources.close_red_circle_white.svg",
                BitmapOptimizations = true,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 24,
                GestureRecognizers = {deleteTapGestureRecognizer},
                ClassId = text
            };
            wrapper.Children.Add(label);
            wrapper.Children.Add(deleteImage);
            MediListStack.Children.Add(wrapper);
            // The entry is cleared before Items is synced from the rows.
            DrugNameEntry.Text = "";
            GetAllDrugs();
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // A toggle made while Prescription is null is not recorded.
            if (ViewModelLocator.PrescriptionFormViewModel.Prescription != null)
                ViewModelLocator.PrescriptionFormViewModel.Prescription.partial = e.Value;
        }

        private void Regulations_Toggled(object sender, ToggledEventArgs e)
        {
            if (ViewModelLocator.PrescriptionFormViewModel.Prescription != null)
                ViewModelLocator.PrescriptionFormViewModel.Prescription.regulations = e.Value;
        }

        private void Last_Time_I_Was_At_Doctor_Office_Toggled(object sender, ToggledEventArgs e)
        {
            if (ViewModelLocator.PrescriptionFormViewModel.Prescription != null)
                ViewModelLocator.PrescriptionFormViewModel.Prescription.lastTimeIWasAtDoctorOfficeAgreed = e.Value;
        }
    }
}
