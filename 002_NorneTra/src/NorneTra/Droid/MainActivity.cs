/*
 * Launcher activity that starts the Forms app: it initialises Xamarin.Forms, registers the Android
 * calendar implementation in SimpleIoc, then loads App.
 */
using Android.App;
using Android.OS;
using BELNEREN.Patient;
using BELNEREN.Patient.Dependency;
using GalaSoft.MvvmLight.Ioc;
using NorneTra.Droid.DependencyServices;
using Xamarin.Forms.Platform.Android;

namespace NorneTra.Droid
{
    [Activity(Label = "BELNEREN Pacjent", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms.Init must run before any Forms type is used, so it comes before App is built.
            Xamarin.Forms.Forms.Init(this, bundle);
            // AppointmentSummaryViewModel resolves the calendar from SimpleIoc.
            SimpleIoc.Default.Register<ICalendarAppointment, CalendarAppointment_Android>();
            // Loading App comes last, so the calendar registration above is already in place when
            // its pages resolve it.
            LoadApplication(new App());
        }
    }
}
