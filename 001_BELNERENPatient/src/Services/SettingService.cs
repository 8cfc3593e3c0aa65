/*
 * Stores the app's user, session and connection settings in the platform key-value store through
 * Plugin.Settings, reading each value with a default when its key is absent. Each stored property
 * reads or writes CrossSettings.Current on every access, so nothing is cached in this class. Clear
 * writes the user and session values back to their defaults.
 */
using BELNEREN.Patient.Services.Interfaces;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Services
{
    [ExcludeFromCoverage]
    public class SettingService : ISettingService
    {
        /// <summary>
        /// Each setting pairs a key, naming its slot in the store, with a default returned when
        /// that key was never written. Changing a key string leaves earlier saved values
        /// unreachable under the new key.
        /// </summary>
        private const string EmailDefault = "";
        private const string EmailKey = "email_key";
        private const string FingerPeselDefault = "";
        private const string FingerPeselKey = "finger_pesel_key";
        private const int LoggedUserIDDefault = -1;
        private const string LoggedUserIDKey = "logged_user_id";
        private const string NameDefault = "";
        private const string NameKey = "name_key";
        private const string ParentFirstNameKey = "parent_first_name_key";
        private const string ParentFirstNameDefault = "";
        private const string ParentLastNameDefault = "";
        private const string ParentLastNameKey = "parent_last_name_key";
        private const string ParentPeselDefault = "";
        private const string ParentPeselKey = "parent_pesel_key";
        private const string PeselDefault = "";
        /// <summary>
        /// Pesel is kept under this key; renaming it would lose pesels already saved on devices.
        /// </summary>
        private const string PeselKey = "username_key";
        private const bool SubaccountDefault = false;
        private const string SubaccountKey = "subaccount_key";
        private const string TokenDefault = "";
        private const string TokenKey = "token_key";
        /// <summary>
        /// These URL defaults apply until a URL is saved; a saved value then replaces them on every
        /// read.
        /// </summary>
        private const string ServerUrlDefault = "https://clinicportal.example:8181";
        private const string ServerUrlKey = "server_url_key";
        private const string DirectionsUrlDefault = "https://maps.googleapis.com";
        private const string DirectionsUrlKey = "directions_url_key";
        private const string VersionUrlDefault = "https://cdn.example";
        private const string VersionUrlKey = "version_url_key";

        /// <summary>
        /// Writes each default back rather than removing the keys, so the getters afterwards return
        /// the same values as on a fresh install. For example, LoggedUserID reads -1 again. The
        /// verified property is not touched.
        /// </summary>
        public void Clear()
        {
            Email = EmailDefault;
            FingerPesel = FingerPeselDefault;
            LoggedUserID = LoggedUserIDDefault;
            Name = NameDefault;
            ParentFirstName = ParentFirstNameDefault;
            ParentLastName = ParentLastNameDefault;
            ParentPesel = ParentPeselDefault;
            Pesel = PeselDefault;
            Subaccount = SubaccountDefault;
            Token = TokenDefault;
        }

        public string Email
        {
            get => AppSettings.GetValueOrDefault(EmailKey, EmailDefault);
            set => AppSettings.AddOrUpdateValue(EmailKey, value);
        }

        public string FingerPesel
        {
            get => AppSettings.GetValueOrDefault(FingerPeselKey, FingerPeselDefault);
            set => AppSettings.AddOrUpdateValue(FingerPeselKey, value);
        }

        /// <summary>
        /// Stored as an int; -1 is what the getter returns before any id is written and after
        /// Clear.
        /// </summary>
        public int LoggedUserID
        {
            get => AppSettings.GetValueOrDefault(LoggedUserIDKey, LoggedUserIDDefault);
            set => AppSettings.AddOrUpdateValue(LoggedUserIDKey, value);
        }

        public string Name
        {
            get => AppSettings.GetValueOrDefault(NameKey, NameDefault);
            set => AppSettings.AddOrUpdateValue(NameKey, value);
        }

        public string ParentFirstName
        {
            get => AppSettings.GetValueOrDefault(ParentFirstNameKey, ParentFirstNameDefault);
            set => AppSettings.AddOrUpdateValue(ParentFirstNameKey, value);
        }

        public string ParentLastName
        {
            get => AppSettings.GetValueOrDefault(ParentLastNameKey, ParentLastNameDefault);
            set => AppSettings.AddOrUpdateValue(ParentLastNameKey, value);
        }

        public string ParentPesel
        {
            get => AppSettings.GetValueOrDefault(ParentPeselKey, ParentPeselDefault);
            set => AppSettings.AddOrUpdateValue(ParentPeselKey, value);
        }

        public string Pesel
        {
            get => AppSettings.GetValueOrDefault(PeselKey, PeselDefault);
            set => AppSettings.AddOrUpdateValue(PeselKey, value);
        }

        /// <summary>
        /// A bool setting that reads false by default and after Clear.
        /// </summary>
        public bool Subaccount
        {
            get => AppSettings.GetValueOrDefault(SubaccountKey, SubaccountDefault);
            set => AppSettings.AddOrUpdateValue(SubaccountKey, value);
        }

        public string Token
        {
            get => AppSettings.GetValueOrDefault(TokenKey, TokenDefault);
            set => AppSettings.AddOrUpdateValue(TokenKey, value);
        }

        /// <summary>
        /// The clinic's server, the directions service and the current-version file's host; left out
        /// of Clear.
        /// </summary>
        public string ServerUrl
        {
            get => AppSettings.GetValueOrDefault(ServerUrlKey, ServerUrlDefault);
            set => AppSettings.AddOrUpdateValue(ServerUrlKey, value);
        }

        public string DirectionsUrl
        {
            get => AppSettings.GetValueOrDefault(DirectionsUrlKey, DirectionsUrlDefault);
            set => AppSettings.AddOrUpdateValue(DirectionsUrlKey, value);
        }

        public string VersionUrl
        {
            get => AppSettings.GetValueOrDefault(VersionUrlKey, VersionUrlDefault);
            set => AppSettings.AddOrUpdateValue(VersionUrlKey, value);
        }

        /// <summary>
        /// Resolved on every access instead of being held in a field.
        /// </summary>
        private ISettings AppSettings => CrossSettings.Current;
        /// <summary>
        /// An ordinary in-memory property: it is not written to the settings store, so it does not
        /// survive the app closing, and Clear does not reset it.
        /// </summary>
        public bool verified { get; set; }
    }
}
