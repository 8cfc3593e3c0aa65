namespace BELNEREN.Patient.Views.Appointment
{
    public partial class TeleconsultacyUpdateView
    {
    }
}
