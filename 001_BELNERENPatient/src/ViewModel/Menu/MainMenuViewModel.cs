/*
 * Drives the side menu: it opens pages picked from the menu, logs the user out, and switches
 * between the main account and its child subaccounts. Switching reads the subaccount list with the
 * login service and lets the user pick a name from an action sheet. It then loads that account's
 * details, writes them into the shared settings service, and resets the view models through
 * ViewModelLocator before going back. Logging out clears the same settings and drops notification
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Menu
{
	public class MainMenuViewModel : BaseViewModel
	{
		#region ---FIELDS---

		readonly INotificationService notificationService;
		readonly ILoginService _loginService;
		readonly ISettingService _settingsService;

		private List<UserResponse> _kidsList;
		private bool _manageKidsAccountVisibility;

		private MainMenuPageMenuItem _masterMenuItemSelected;
		private ObservableCollection<MainMenuPageMenuItem> _menuItems;
		#endregion

		#region ---CONSTRUCTOR---
		/// <summary>
		/// Failures while building commands or storing services are logged and swallowed, so the
		/// view model is still created, with any field not yet assigned left null.
		/// </summary>
		public MainMenuViewModel(
			IDeviceService deviceService, INavigationService navigation, IUserDialogs userDialogs
			, ISettingService settingService, ILoginService loginService, INotificationService notificationService)
			: base(deviceService, navigation, userDialogs)
		{
			try
			{
				UnlogCommand = new RelayCommand(UnlogClick);
				SwitchAccountCommand = new RelayCommand(SwitchAccountClick);
				MenuTapCommand = new RelayCommand<string>(MenuTapMethod);
				GoBackCommand = new RelayCommand(GoBackMethod);

				_settingsService = settingService;

				_loginService = loginService;

				this.notificationService = notificationService;
			}
			catch (Exception exception)
			{
				LogHelper.AddError(exception);
			}
		}

		public ISettingService SettingService => _settingsService;

		#endregion

		public void RefreshSubbaccount()
		{
			// The kids-account entry is shown only while the main account is active and hidden
			// while a subaccount is active.
			ManageKidsAccountVisibility = !_settingsService.Subaccount;
		}

		#region ---PROPERTIES---

		[ExcludeFromCoverage]
		public List<UserResponse> KidsList
		{
			get => _kidsList;
			set {
				_kidsList = value;
				RaisePropertyChanged(() => KidsList);
			}
		}

		[ExcludeFromCoverage]
		public bool ManageKidsAccountVisibility
		{
			get => _manageKidsAccountVisibility;
			set {
				_manageKidsAccountVisibility = value;
				RaisePropertyChanged(() => ManageKidsAccountVisibility);
			}
		}

		[ExcludeFromCoverage]
		public MainMenuPageMenuItem MasterMenuItemSelected
		{
			get => _masterMenuItemSelected;
			set
			{
				try
				{
					_masterMenuItemSelected = value;
					// Selecting an item opens its page, trims the pages in between and resets the
					// selection to null. That inner set passes through this setter again with
					// null, so PropertyChanged is raised once for null and then once more here.
					if (_masterMenuItemSelected != null)
					{
						NavigationService.NavigateTo(_masterMenuItemSelected.AppPage);
						NavigationService.RemovePageBetween();
						MasterMenuItemSelected = null;
					}

					RaisePropertyChanged(() => MasterMenuItemSelected);
				}
				catch (Exception exception)
				{
					LogHelper.AddError(exception);
				}
			}
		}

		[ExcludeFromCoverage]
		public ObservableCollection<MainMenuPageMenuItem> MenuItems { get => _menuItems; set { _menuItems = value; RaisePropertyChanged(() => MenuItems); } }
		#endregion

		#region ---COMMANDS---

		public RelayCommand GoBackCommand { get; }

		private void GoBackMethod()
		{
			NavigationService.GoBack();
		}

		public RelayCommand<string> MenuTapCommand { get; }
		public RelayCommand SwitchAccountCommand { get; }





		#endregion

		#region --METHODS--

		public void MenuTapMethod(string page)
		{
			// The TryParse result is not checked, so a name that is not an AppPages member leaves
			// nextPage at the enum's default value, and that page is opened.
			Enum.TryParse(page, out AppPages nextPage);
			NavigationService.NavigateTo(nextPage);
			NavigationService.RemovePageBetween();
		}
		public async void ChangeAccount(string pesel)
		{
			try
			{
				Response<UserResponse> response =
					await _loginService.GetAccountDetails(pesel);
				// A response whose Data is null throws here and ends in the catch, which only logs
				// it.
				if (response.Data.pesel != null)
				{
					_settingsService.Pesel = response.Data.pesel;
					_settingsService.Name = response.Data.firstName;
					_settingsService.Subaccount = response.Data.subaccount;
					if (!response.Data.subaccount)
					{
						// ParentPesel changes only when the chosen account is a main account, so
						// while a child is active it still holds the parent used to list
						// subaccounts.
						_settingsService.ParentPesel = response.Data.pesel;
					}

					// Runs only after the new account's settings are written; the locator is
					// cleaned up and re-registered before navigating back.
					ViewModelLocator.Cleanup();
					ViewModelLocator.RegisterRelogin();
					NavigationService.GoBack();
				}
				else
				{
					UserDialogs.Alert("Błąd logowania.");
				}
			}
			catch (Exception e)
			{
				LogHelper.AddError(e);
			}
		}

		public void RefreshMenu(){}

		private async void SwitchAccountClick()
		{
			try
			{
				if (CrossConnectivity.Current.IsConnected)
				{
					using (UserDialogs.Loading())
					{
						// Subaccounts are always listed for ParentPesel, so the same list comes
						// back whether the main account or a child is active.
						KidsList = (await _loginService.GetSubaccounts(_settingsService.ParentPesel)).Data;
					}

					if (_settingsService.Subaccount && KidsList != null)
					{
						KidsList.Add(new UserResponse()
							{
							firstName = _settingsService.ParentFirstName,
							lastName = _settingsService.ParentLastName,
							pesel = _settingsService.ParentPesel
						});
					}

					// If GetSubaccounts returns null data, KidsList is null here and the request
					// failed.
					if (KidsList == null)
					{
						UserDialogs.Alert("Błąd połączenia.");
						return;
					}
					// Entries are shown as "first last".
					var kidsArray = KidsList.Select(responseKid => responseKid.firstName + " " + responseKid.lastName).ToArray();

					if (kidsArray.Length == 0)
					{
						UserDialogs.Alert("Brak kont dzieci.");
						return;
					}
					var action = await UserDialogs.ActionSheetAsync("Wybierz konto", "Anuluj", "", null, kidsArray);
					// The chosen text is matched back using the same "first last" form, so two
					// entries with the same full name resolve to the first. Text that matches no
					// entry changes nothing.
					UserResponse response = KidsList.FirstOrDefault(p => (p.firstName + " " + p.lastName) == action);
					if (response != null)
					{
						ChangeAccount(response.pesel);
					}

				}
				else
				{
					UserDialogs.Alert("Brak połączenia z internetem");
				}
			}
			catch (Exception exception)
			{
				LogHelper.AddError(exception);
			}
		}
		public RelayCommand UnlogCommand { get; }
		private void UnlogClick()
		{
			try
			{
				// Stored account data is cleared, notification subscriptions are dropped and the
				// root page is shown; if a step throws, the remaining steps are skipped and the
				// error is only logged.
				_settingsService.Clear();
				notificationService.UnsubscribeAll();
				NavigationService.GoToRoot();
			}
			catch (Exception exception)
			{
				LogHelper.AddError(exception);
			}
		}
		#endregion
	}
}
