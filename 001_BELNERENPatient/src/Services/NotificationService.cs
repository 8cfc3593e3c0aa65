/*
 * Puts the Firebase push notification plugin behind INotificationService, forwarding topic
 * subscription and unsubscribe-all calls to the plugin's shared Current instance.
 */
using BELNEREN.Patient.Services.Interfaces;
using Plugin.FirebasePushNotification;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Services
{
    [ExcludeFromCoverage]
    public class NotificationService : INotificationService
    {
        public void Subscribe(string topic)
        {
            CrossFirebasePushNotification.Current.Subscribe(topic);
        }

        public void UnsubscribeAll()
        {
            CrossFirebasePushNotification.Current.UnsubscribeAll();
        }
    }
}
