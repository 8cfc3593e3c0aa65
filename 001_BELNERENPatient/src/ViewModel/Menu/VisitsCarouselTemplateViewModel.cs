/*
 * Backs one appointment card in the dashboard carousel. Initialize stores the visit, whose setter
 * decides whether cancel and route buttons show. It then starts the countdown timers and picks a
 * DisplayMode from the time left, the visit state and, near the visit, the nearest-branch lookup.
 * For remote visits a 10-second timer polls the doctor's video-room status and a 1-second timer
 * redraws the countdown and decides whether video chat is enabled. The card's commands cancel the
 * visit, open map directions, start online payment, launch the video chat or show the ticket page.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Common.Concurrency;
using Xamarin.Common.Testing;
using Xamarin.Common.Timing;

namespace BELNEREN.Patient.ViewModel.Menu
{
	public class VisitsCarouselTemplateViewModel : BaseViewModel
	{
		readonly IAppointmentService appointmentService;
		readonly ISettingService settingService;

		private bool _cancelVisitVisibility;
		private VisitDisplayMode _displayMode;
		private bool _driverTipsVisibility;
		private AppointmentDto _visit;
		private bool _enableVideoChat;
		private string _timeElapsedAsStringy;

		public VisitsCarouselTemplateViewModel(
			IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs
			, IAppointmentService appointmentService, ISettingService settingService
			, IVideoChatStatusRepository videoChatStatusRepository) : base(deviceService, navigationService, userDialogs)
		{
			this.appointmentService = appointmentService;
			this.settingService = settingService;

			VideoChatStatusRepository = videoChatStatusRepository;

			DriveTipsCommand = new RelayCommand(DriveTipsClick);
			PayTipsCommand = new RelayCommand(PayTipsClick);
			VideocallCommand = new RelayCommand(VideocallClick);
			CancelVisitCommand = new RelayCommand(CancelVisitClickAsync);
			ShowTicketCommand = new RelayCommand(ExecuteShowTicketCommand);
		}

		#region ---Properties---
		[ExcludeFromCoverage]
		public bool CancelVisitVisibility
		{
			get => _cancelVisitVisibility;
			set {
				_cancelVisitVisibility = value;
				RaisePropertyChanged(() => CancelVisitVisibility);
			}
		}

		[ExcludeFromCoverage]
		public VisitDisplayMode DisplayMode
		{
			get => _displayMode;
			set {
				_displayMode = value;
				RaisePropertyChanged(() => DisplayMode);
			}
		}
		
		public bool EnableVideoChat
		{
			get => _enableVideoChat;
			set {
				_enableVideoChat = value;
				RaisePropertyChanged(() => EnableVideoChat);
			}
		}

		[ExcludeFromCoverage]
		public bool DriverTipsVisibility
		{
			get => _driverTipsVisibility;
			set {
				_driverTipsVisibility = value;
				RaisePropertyChanged(() => DriverTipsVisibility);
			}
		}

		[ExcludeFromCoverage]
		public AppointmentDto Visit { 
			get => _visit;
			set {
				_visit = value;

				if (value != null)
				{
					// Cancel is offered only for visits with an icVisitId; directions only for
					// on-premise visits whose branch has a non-blank address.
					CancelVisitVisibility = Visit.icVisitId.HasValue;
					DriverTipsVisibility = Visit.branch != null && !string.IsNullOrWhiteSpace(Visit.branch.FullAddress) && Visit.onPremiseService;
				}

				RaisePropertyChanged(() => Visit);
			}
		}

		public bool AfterVisit { get; set; }
		public string TimeElapsedAsString
		{
			get => _timeElapsedAsStringy;
			set {
				_timeElapsedAsStringy = value;
				RaisePropertyChanged(() => TimeElapsedAsString);
			}
		}
		#endregion

		#region ---Commands---
		public RelayCommand CancelVisitCommand { get; set; }
		public RelayCommand DriveTipsCommand { get; set; }
		public RelayCommand PayTipsCommand { get; set; }
		public RelayCommand VideocallCommand { get; set; }
		public RelayCommand ShowTicketCommand { get; set; }
		public IVideoChatStatusRepository VideoChatStatusRepository { get; }
		#endregion

		public async Task initTimerAsync()
		{
			// On-premise visits start no timers, so their doctor status is never polled and
			// EnableVideoChat is not set here.
			if(Visit.onPremiseService)
				return;

			// The first status is awaited so the countdown starts with real data. Afterwards the
			// 10-second timer replaces the captured DoctorStats in the background, and the
			// 1-second timer reads whatever value it last received.
			var DoctorStats = await getDoctorStatus();
			updateTimer(DoctorStats);

			// Both timers run while this visit is on the dashboard's carousel; a refresh that
			// rebuilds the carousel stops them.
			Device.StartTimer(TimeSpan.FromSeconds(10), () =>
			{
				Task.Run(async () => DoctorStats = await getDoctorStatus());
				return ViewModelLocator.Dashboard.CarouselItemSource.Contains(this);
			});

			Device.StartTimer(TimeSpan.FromSeconds(1), () =>
			{
				updateTimer(DoctorStats);
				return ViewModelLocator.Dashboard.CarouselItemSource.Contains(this);
			});
		}

		private void updateTimer(VideoconsultationRoomStatusDto DoctorStats)
		{
			// Example: a visit at 10:00 seen at 09:58:30 shows "00:00:01:30"; seen at 10:01:05 the
			// span is negative and shows "-00:00:01:05". d2 is a minimum width, so 100 or more
			// days print three digits.
			var ts = Visit.date - DateTime.Now;
			var sign = ts.Ticks < 0 ? "-" : "";
			TimeElapsedAsString = $"{sign}{Math.Abs(ts.Days):d2}:{Math.Abs(ts.Hours):d2}:{Math.Abs(ts.Minutes):d2}:{Math.Abs(ts.Seconds):d2}";
			// AfterVisit is a plain auto-property, so views are not notified when it changes.
			AfterVisit = DateTime.Compare(Visit.date, DateTime.Now) < 0;

			calculateChatEnabled(DoctorStats, ts);
		}

		private async Task<VideoconsultationRoomStatusDto> getDoctorStatus()
		{
			// A visit without an id has no room to ask about.
			if (!Visit.icVisitId.HasValue)
				return null;
			var doctorStatsResp = await VideoChatStatusRepository.getStatus(settingService.Pesel, Visit.icVisitId.Value);
			return doctorStatsResp.Data;
		}

		private void calculateChatEnabled(VideoconsultationRoomStatusDto DoctorStats, TimeSpan interval)
		{
			if (DoctorStats == null)
			{
				EnableVideoChat = false;
				return;
			}

			// An online doctor enables the chat at once, whatever the leave date.
			if (DoctorStats.DoctorOnline)
			{
				EnableVideoChat = DoctorStats.DoctorOnline;
				return;
			}

			var lastLeaveTime = DoctorStats.DoctorLastLeaveDate;
			var sinceLastLeave = lastLeaveTime - DateTime.Now;

			// The doctor's last leave must be within 180 seconds of now. Example: left 2 minutes
			// ago gives 120 and enables the chat; 4 minutes ago gives 240 and disables it. Because
			// of Math.Abs, a leave date up to 3 minutes in the future also counts.
			EnableVideoChat = Math.Abs(sinceLastLeave.TotalSeconds) < 180;
		}

		public async void Initialize(AppointmentDto visit, Task<BranchGeoResponse> getNearestBranchTask)
		{
			Visit = visit;
			// initTimerAsync is not awaited; it runs until its first awaited status request, and
			// the display mode is chosen meanwhile.
			initTimerAsync();

			// The one-hour window also covers visits already past, whose difference is negative.
			// Example: a visit 40 minutes ahead, or 2 hours ago, goes into this branch; one 3
			// hours ahead does not.
			if (Visit.date - SystemTime.Current < TimeSpan.FromHours(1))
			{
				if (Visit.IsConfirmed)
				{
					DisplayMode = VisitDisplayMode.Ticket;
				}
				else if (Visit.IsNotAvailable)
				{
					DisplayMode = VisitDisplayMode.Reception;
				}
				else
				{
					// The nearest-branch task is awaited only here. A successful lookup naming the
					// visit's branch gives Confirm; one with no branch or another branch name
					// gives Position; a failed lookup gives GPS.
					var response = await getNearestBranchTask;
					if (response.IsCorrect)
					{
						if(response.Branch == null || response.Branch.name != visit.branch?.name)
							DisplayMode = VisitDisplayMode.Position;
						else
							DisplayMode = VisitDisplayMode.Confirm;
					}
					else
					{
						DisplayMode = VisitDisplayMode.GPS;
					}
				}
			}
			else if(Visit.onPremiseService)
			{
				DisplayMode = VisitDisplayMode.TimeLeft;
			}
			else
			{
				DisplayMode = VisitDisplayMode.teleconsultationTemplate;
			}
		}

		private void CancelVisitClickAsync()
		{
			try
			{
				// The callback runs after the user answers. On yes, the dashboard is refreshed
				// whether or not the cancellation succeeded.
				UserDialogs.Confirm(new ConfirmConfig
				{
					Title = "Czy na pewno chcesz?",
					Message = "Czy na pewno chcesz anulować wizytę?",
					CancelText = " NIE ",
					OkText = " TAK ",
					OnAction = async confirmed =>
					{
						if (confirmed)
						{
							var response = await appointmentService.CancelAppointment(Visit);
							if (!response.IsCorrect)
								UserDialogs.Alert("Nie udało się anulować wizyty.");

							ViewModelLocator.Dashboard.RefreshDashboard();
						}
					}
				});
			}
			catch (Exception exception)
			{
				LogHelper.AddError(exception);
			}
		}

		private void DriveTipsClick()
		{
			try
			{
				if (Visit.branch != null && !string.IsNullOrWhiteSpace(Visit.branch.FullAddress))
				{
					if (CrossConnectivity.Current.IsConnected)
					{
						// Android gets a geo: URI with the URL-encoded address as the query, and
						// iOS a maps URL with it as destination. Other platforms open nothing.
						if (DeviceService.RuntimePlatform.Equals("Android"))
						{
							DeviceService.OpenUri(new Uri($"geo:0,0?q={System.Net.WebUtility.UrlEncode(Visit?.branch?.FullAddress)}"));
						}
						else if (DeviceService.RuntimePlatform.Equals("iOS"))
						{
							DeviceService.OpenUri(new Uri("http://maps.google.com/maps?daddr=" + System.Net.WebUtility.UrlEncode(Visit?.branch?.FullAddress)));
						}
					}
					else
					{
						UserDialogs.Alert("Wymagane połączenie z internetem");
					}
				}
				else
				{
					UserDialogs.Alert("Nie można wyznaczyć trasy");
				}
			}
			catch (Exception exception)
			{
				// Any exception in the block is logged and reported with this same alert.
				LogHelper.AddError(exception);
				UserDialogs.Alert("Brak odpowiedniej aplikacji");
			}
		}

		private void PayTipsClick()
		{
			try
			{
				// Payment is attempted only when the visit awaits online payment and the device is
				// connected; otherwise an alert is shown.
				if (Visit.waitingOnlinePayment)
				{
					if (CrossConnectivity.Current.IsConnected)
					{
						attemptPayment(Visit.payMethod, Visit);
					}
					else
					{
						UserDialogs.Alert("Wymagane połączenie z internetem");
					}
				}
				else
				{
					UserDialogs.Alert("Nie można wyznaczyć trasy");
				}
			}
			catch (Exception exception)
			{
				LogHelper.AddError(exception);
				UserDialogs.Alert("Brak odpowiedniej aplikacji");
			}
		}
		private void VideocallClick()
		{
			try
			{
				// The room id joins "V", the visit id, "U" and the user's PESEL; for example,
				// visit 42 gives "V42U" followed by the PESEL.
				VideoRoomGenerator.RoomNumber = "V" + Visit.icVisitId.ToString() + "U" + settingService.Pesel;
				// The implementation is registered right before it is resolved and launched.
				DependencyService.Register<ILaunchVideoChatActivity, LaunchVideoChatActivity>();
				DependencyService.Get<ILaunchVideoChatActivity>().launchActivity();
			}
			catch (Exception exception)
			{
				LogHelper.AddError(exception);
				UserDialogs.Alert("Błąd uruchomienia videochata");
			}
		}
		private async void attemptPayment(BELNEREN.Patient.Models.APIModels.PaymentMethodAPI payment, AppointmentDto Appointment)
		{
			try
			{
				// The payment request runs inside Debouncer.Execute with 1000 as the first
				// argument, while the loading dialog is shown.
				Debouncer.Execute(1000, async () =>
				{
					Response<bool> response;
					using (UserDialogs.Loading())
					{
						response = await appointmentService.PayForAppointment(Appointment);
					}

					if (response != null && response.IsCorrect)
					{
						MessageDTO responseObject =
							JsonConvert.DeserializeObject<MessageDTO>(
								response.Message);

						// The response Message is parsed as a MessageDTO. Text starting with
						// "http" is passed to the status page as its parameter; any other text
						// opens the page without one.
						if (responseObject.Message.StartsWith("http"))
						{
							NavigationService.NavigateTo(
								AppPages.AppointmentRegisterStatusPage, responseObject.Message);
						}
						else
						{
							NavigationService.NavigateTo(AppPages.AppointmentRegisterStatusPage);
						}

					}
					else
					{
						// Status codes not listed here, or a null response, get a general alert.
						switch (response?.StatusNumber)
						{
							// For 400, the Exception name in the body picks the alert, and unknown
							// names get the same text as ICVisitRegException.
							case 400:
								switch (JsonConvert.DeserializeObject<MessageDTO>(response.Message).Exception)
								{
									case "com.quaveto.core.exceptions.InvalidPaymentException":
										UserDialogs.Alert("Płatność niedostępna.");
										break;
									case "com.quaveto.core.exceptions.InvalidAppointmentException":
										UserDialogs.Alert(
											"Błąd przy zamawianiu wizyty. Spróbuj ponownie.");
										break;
									case "com.quaveto.core.exceptions.PaymentMethodNotFoundException":
										UserDialogs.Alert("Płatność niedostępna.");
										break;
									case "com.quaveto.core.exceptions.ICVisitRegException":
										UserDialogs.Alert(
											"Usługa nie jest dostępna w ramach wybranego pakietu. Prosimy o zmianę sposobu płatności/pakietu lub o kontakt z działem Obsługi klienta 00 000 00 00.");
										break;
									default:
										UserDialogs.Alert(
											"Usługa nie jest dostępna w ramach wybranego pakietu. Prosimy o zmianę sposobu płatności/pakietu lub o kontakt z działem Obsługi klienta 00 000 00 00.");
										break;
								}

								break;
							case 451:
								UserDialogs.Alert("Twój limit 2 wizyt dla tej usługi został już wykorzystany.");
								break;
							// Both 500 branches show an alert and then clear navigation back to
							// the dashboard.
							case 500:
								if (response.Message.Contains("Procedure 'RegisterTransaction' not present"))
								{
									UserDialogs.Alert("Błąd. W tej sytuacji wizyta została zarejestrowana jako płatność gotówką");
									NavigationService.NavigateAndClear(AppPages.DashboardPage);
								}
								else
								{
									UserDialogs.Alert("Błąd serwera. (500)");
									NavigationService.NavigateAndClear(AppPages.DashboardPage);
								}

								break;
							case 404:
								UserDialogs.Alert("Brak użytkownika. (404)");
								break;
							default:
								UserDialogs.Alert("Płatność niedostępna.");
								break;
						}
					}
				});
			}
			catch (Exception exception)
			{
				LogHelper.AddError(exception);
			}
		}

		private void ExecuteShowTicketCommand()
		{
			// The whole appointment is passed as the navigation parameter.
			NavigationService.NavigateTo(AppPages.ConfirmationDetailsPage, Visit);
		}
	}
}
