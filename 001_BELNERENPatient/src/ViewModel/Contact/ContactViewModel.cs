/*
 * Backs a contact form. Title and Message are bound through observable properties, and the contact
 * command sends them as an email built from the stored user settings. The send runs through
 * Debouncer and disables sending while it works. On a correct result, the page moves to the
 * success page, drops the pages in between and clears the form. Going back also clears the form.
 */
using System;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using BELNEREN.Patient.Helpers;
using Xamarin.Common;
using Xamarin.Common.ComponentModel;
using Xamarin.Common.Concurrency;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Contact {
    public class ContactViewModel : BaseViewModel
    {
        private readonly ISettingService settingService;
        private readonly ISettingsDataService settingDataService;
        private RelayCommand goBackCommand;

        public ContactViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs, ISettingsDataService settingDataService, ISettingService settingService) : base(deviceService, navigationService, userDialogs)
        {
            this.settingService = settingService;
            this.settingDataService = settingDataService;

            // The command is held in an observable property, like the form fields.
            ContactCommand = new ObservableProperty<RelayCommand>(new RelayCommand(ExecuteContactCommand));
            IsSendingEnabled = new ObservableProperty<bool>(true);
            Message = new ObservableProperty<string>(string.Empty);
            Title = new ObservableProperty<string>(string.Empty);
        }

        /// <summary>
        /// False while a send is running, true otherwise.
        /// </summary>
        public ObservableProperty<bool> IsSendingEnabled { get; }
        public ObservableProperty<string> Message { get; }
        public ObservableProperty<string> Title { get; }
        public ObservableProperty<RelayCommand> ContactCommand { get; }

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand ?? (goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        private void ClearForm()
        {
            Message.Value = string.Empty;
            Title.Value = string.Empty;
        }

        private void ExecuteContactCommand()
        {
            try {
                // The whole send, including the field check, runs in the async lambda given to
                // Debouncer.Execute with a value of 1000.
                Debouncer.Execute(1000, async () => {
                    IsSendingEnabled.Value = false;
                    // Both fields must be non-empty; otherwise an alert is shown and nothing is
                    // sent.
                    if (string.IsNullOrEmpty(Message.Value) || string.IsNullOrEmpty(Title.Value)) {
                        UserDialogs.Alert("Temat i treść powinny być uzupełnione");
                    }
                    else {
                        // The sender name joins the parent's first and last name with a space, and
                        // contactId is always 0.
                        var contactDto = new ContactEmailDto
                        {
                            emailFrom = settingService.Email,
                            nameFrom = $"{settingService.ParentFirstName} {settingService.ParentLastName}",
                            contactId = 0,
                            text = Message.Value,
                            title = Title.Value,
                        };
                        using (UserDialogs.Loading("")) {
                            var result = await settingDataService.SendContactMail(contactDto);
                            // On an incorrect result nothing else happens, so the form keeps its
                            // text for another try.
                            if (result.IsCorrect) {
                                NavigationService.NavigateTo(AppPages.ContactSuccessPage);
                                NavigationService.RemovePageBetween();
                                ClearForm();
                            }
                        }
                    }
                    // Re-enabled on both the empty-field path and the sent path.
                    IsSendingEnabled.Value = true;
                });
            }
            catch (Exception ex) {
                LogHelper.AddError(ex);
            }
        }

        private void ExecuteGoBackCommand()
        {
            // The form is cleared after leaving, so its fields are empty if this view model is
            // shown again.
            NavigationService.GoBack();
            ClearForm();
        }
    }
}
