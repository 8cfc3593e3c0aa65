/*
 * Three document kinds; by default Research is 0, RTG 1, USG 2.
 */
namespace BELNEREN.Patient.ViewModel.ResearchData {
    public enum DocumentType {
        Research,
        RTG,
        USG
    }
}
