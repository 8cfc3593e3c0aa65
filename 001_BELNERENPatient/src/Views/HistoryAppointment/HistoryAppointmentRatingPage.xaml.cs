/*
 * Sets up the rating page for a past appointment, using the shared rating view model as its
 * binding context. When an appointment is passed, it goes to the view model first, and then the
 * star controls are set from it. A rated appointment gets its matching star starred and then
 * disabled. An unrated one starts with all five stars starred and enabled. The fifth star's Rating
 * and IsStarred are bound two-way to the view model.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.HistoryAppointment
{
    [ExcludeFromCoverage]
    public partial class HistoryAppointmentRatingPage : ContentPage
    {
        /// <summary>
        /// No appointment is passed here, so the stars keep whatever state the markup gives them.
        /// </summary>
        public HistoryAppointmentRatingPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.HistoryAppointmentRating;
        }

        public HistoryAppointmentRatingPage(AppointmentDto item)
        {
            InitializeComponent();

            BindingContext = ViewModelLocator.HistoryAppointmentRating;
            ViewModelLocator.HistoryAppointmentRating.OnParameterArrived(item);

            int? rating = item.rating;

            // These bindings are made before Rating is assigned below, so each assignment also
            // reaches the view model's Rating through the two-way binding.
            starFive.SetBinding(Behaviours.StarBehavior.RatingProperty, "Rating", BindingMode.TwoWay);
            starFive.SetBinding(Behaviours.StarBehavior.IsStarredProperty, "IsStarred", BindingMode.TwoWay);

            if (item.rated == true)
            {
                //Set Selected Stars
                switch (rating)
                {
                    case 1:
                        // The star is enabled only around the IsStarred assignment, then disabled,
                        // which leaves the stored rating locked.
                        starOne.IsEnabled = true;
                        starOne.IsStarred = true;
                        starOne.IsEnabled = false;
                        break;
                    case 2:
                        starTwo.IsEnabled = true;
                        starTwo.IsStarred = true;
                        starTwo.IsEnabled = false;
                        break;
                    case 3:
                        starThree.IsEnabled = true;
                        starThree.IsStarred = true;
                        starThree.IsEnabled = false;
                        break;
                    case 4:
                        starFour.IsEnabled = true;
                        starFour.IsStarred = true;
                        starFour.IsEnabled = false;
                        break;
                    case 5:
                        starFive.IsEnabled = true;
                        starFive.IsStarred = true;
                        starFive.IsEnabled = false;
                        break;
                    // A null, zero, negative or above-five rating stars no single star here.
                    default:
                        break;
                }

                // The rating is clamped for the fifth star: 7 gives 5. A null rating fails this
                // test and becomes 0 through default.
                if (rating > 5)
                {
                    starFive.Rating = 5;
                }
                else
                {
                    starFive.Rating = rating ?? default;
                }
            }
            else
            {
                // For an unrated appointment, every star is enabled and starred, with 5 as the
                // starting rating.
                starOne.IsEnabled = true;
                starOne.IsStarred = true;
                starTwo.IsEnabled = true;
                starTwo.IsStarred = true;
                starThree.IsEnabled = true;
                starThree.IsStarred = true;
                starFour.IsEnabled = true;
                starFour.IsStarred = true;
                starFive.IsStarred = true;
                starFive.IsEnabled = true;
                starFive.Rating = 5;
            }
        }
    }
}
