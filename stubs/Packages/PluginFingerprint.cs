// Stand-in for Plugin.Fingerprint: the device has a sensor with an enrolled finger. Authenticating
// prints "[fingerprint] <reason> (y/n)" and reads the device's next answer: "y" is Succeeded, any
// other answer Failed, no answer (or a cancelled token) Canceled.
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAvailability { Available, NoSensor, NoPermission, NoFingerprint }

    public enum FingerprintAuthenticationResultStatus { Succeeded, Failed, Canceled }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
        public string CancelTitle { get; set; }
        public string FallbackTitle { get; set; }
        public bool AllowAlternativeAuthentication { get; set; }
    }

    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResultStatus Status { get; set; }
    }

    public interface IFingerprint
    {
        Task<FingerprintAvailability> GetAvailabilityAsync();
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }
}

namespace Plugin.Fingerprint
{
    using Abstractions;

    public static class CrossFingerprint
    {
        private class DeviceFingerprint : IFingerprint
        {
            /// <summary>
            /// Unlike Plugin.Fingerprint, which asks the device about its sensor and enrolled
            /// fingers, this stub always reports Available.
            /// </summary>
            public Task<FingerprintAvailability> GetAvailabilityAsync() => Task.FromResult(FingerprintAvailability.Available);

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
            {
                StandIn.Device.Print($"[fingerprint] {authRequestConfig.Reason} (y/n)");
                var answer = StandIn.Device.ReadAnswer();
                var status = answer == null || cancellationToken.IsCancellationRequested ? FingerprintAuthenticationResultStatus.Canceled
                    : answer.Trim().ToLowerInvariant() == "y" ? FingerprintAuthenticationResultStatus.Succeeded
                    : FingerprintAuthenticationResultStatus.Failed;
                return Task.FromResult(new FingerprintAuthenticationResult { Status = status });
            }
        }

        public static IFingerprint Current { get; } = new DeviceFingerprint();
    }
}
