namespace BELNEREN.Patient.ViewModel.Menu {
    /// <summary>
    /// Picks how an upcoming visit is shown on the menu.
    /// </summary>
    public enum VisitDisplayMode {
        TimeLeft,
        /// <summary>
        /// Przygotowanie do odbioru biletu u rejestracji
        /// </summary>
        Ticket,
        /// <summary>
        /// Jesteś w placówce
        /// </summary>
        Reception,
        GPS,
        Position,
        Confirm,
        /// <summary>
        /// These lowercase members name the visit card templates.
        /// </summary>
        timeLeftTemplate,
        teleconsultationTemplate
    }
}
