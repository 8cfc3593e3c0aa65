/*
 * Status and choice values that the API models use for prescriptions and for email changes.
 */
namespace BELNEREN.Patient.Models.APIModels
{
    public enum PrescriptionStatus { NEW, PENDING, REJECTED, READY, TAKEN, ACCEPTED }

    public enum EmailChangeConfirmationType { WITH_CURRENT_EMAIL, WITH_SMS }

    public enum EmailChangeStatus { NEW, CONFIRMED }
}
