/*
 * Declares subscribing to a named topic and unsubscribing from all of them.
 */
using BELNEREN.Patient.Models;

namespace BELNEREN.Patient.Services.Interfaces {
    public interface INotificationService {
        void Subscribe(string topic);
        void UnsubscribeAll();
    }
}
