using BELNEREN.Patient.Behaviours;
using BELNEREN.Patient.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Settings
{
	public partial class SettingsPage : ContentPage
	{
		/// <summary>
		/// Builds the whole settings layout in code; payer rows load through CompanyCellTemplate.
		/// </summary>
		private void InitializeComponent()
		{
			var entryStyle = (Style)Application.Current.Resources["EntryStyle"];
			var headerColor = Color.FromHex("#212121");
			var separatorRow = new GridLength(1);
			var buttonRow = new GridLength(50);
			var halfColumn = new GridLength(.5, GridUnitType.Star);

			Title = "SettingsPage";
			NavigationPage.SetHasNavigationBar(this, false);
			Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) : default(Thickness);

			Grid CreateRowsGrid(params GridLength[] heights)
			{
				var grid = new Grid();
				foreach (var height in heights)
					grid.RowDefinitions.Add(new RowDefinition { Height = height });
				return grid;
			}

			Grid CreateHeader(string text, Thickness padding)
			{
				var header = new Grid { Padding = padding };
				Grid.SetRow(header, 0);
				header.Children.Add(new Label
				{
					FontSize = 18,
					HorizontalOptions = LayoutOptions.Center,
					Text = text,
					TextColor = headerColor,
					VerticalOptions = LayoutOptions.Center
				});
				return header;
			}

			Grid CreateSeparator(int row)
			{
				var separator = new Grid { BackgroundColor = Color.Gray, HeightRequest = 1 };
				Grid.SetRow(separator, row);
				return separator;
			}

			Frame CreateFrame(Grid content) => new Frame
			{
				Padding = new Thickness(16, 6, 16, 6),
				BackgroundColor = Color.White,
				CornerRadius = 15f,
				HasShadow = false,
				Content = content
			};

			Label CreateFieldLabel(string text) => new Label
			{
				Margin = new Thickness(10, 0, 0, 0),
				Text = text
			};

			StackLayout CreateReadOnlyField(string labelText, string path)
			{
				var value = new Label
				{
					Margin = new Thickness(10, 0, 0, 0),
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = Color.Black
				};
				value.SetBinding(Label.TextProperty, path);
				return new StackLayout { Spacing = 2, Children = { CreateFieldLabel(labelText), value } };
			}

			StackLayout CreateEntryField(string labelText, string placeholder, string path, Keyboard keyboard = null)
			{
				var entry = new EntryEx();
				if (keyboard != null)
					entry.Keyboard = keyboard;
				entry.Placeholder = placeholder;
				entry.Style = entryStyle;
				entry.SetBinding(Entry.TextProperty, path);
				return new StackLayout { Spacing = 2, Children = { CreateFieldLabel(labelText), entry } };
			}

			EntryEx CreatePasswordEntry(string placeholder, string path)
			{
				var entry = new EntryEx { IsPassword = true, Placeholder = placeholder, Style = entryStyle };
				entry.SetBinding(Entry.TextProperty, path);
				return entry;
			}

			EntryEx CreateBorderedEntry(string placeholder, string path)
			{
				var entry = new EntryEx
				{
					BackgroundColor = Color.Transparent,
					HeightRequest = 40,
					HorizontalOptions = LayoutOptions.Center,
					Placeholder = placeholder,
					PlaceholderColor = Color.Gray,
					TextColor = Color.Black,
					WidthRequest = 400
				};
				entry.SetValue(EntryEx.BorderColorProperty, Color.Gray);
				entry.SetValue(EntryEx.LeftPaddingProperty, 12);
				entry.SetValue(EntryEx.RightPaddingProperty, 12);
				entry.SetBinding(Entry.TextProperty, path);
				return entry;
			}

			Label CreateActionLabel(string text) => new Label
			{
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				Text = text,
				TextColor = Color.DarkRed,
				VerticalOptions = LayoutOptions.Center
			};

			Grid CreateActionButton(string automationId, string commandPath, object commandParameter, Label label)
			{
				var button = new Grid { AutomationId = automationId };
				var clickBehaviour = new GridClickBehaviour();
				clickBehaviour.SetValue(GridClickBehaviour.BackgroundColorProperty, "#c3c3c3");
				button.Behaviors.Add(clickBehaviour);
				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
				if (commandParameter != null)
					tap.CommandParameter = commandParameter;
				button.GestureRecognizers.Add(tap);
				button.Children.Add(label);
				return button;
			}

			var stack = new StackLayout { Padding = new Thickness(14), Spacing = 18 };

			// Profile data
			var profileGrid = CreateRowsGrid(buttonRow, GridLength.Star, separatorRow, buttonRow);
			profileGrid.Children.Add(CreateHeader("Dane profilu", default(Thickness)));
			var profileContent = new Grid { Padding = new Thickness(8) };
			Grid.SetRow(profileContent, 1);
			profileContent.Children.Add(new StackLayout
			{
				Spacing = 4,
				Children =
				{
					CreateReadOnlyField("Pesel:", "User.pesel"),
					CreateEntryField("Imię:", "Imię", "User.firstName"),
					CreateEntryField("Nazwisko:", "Nazwisko", "User.lastName"),
					CreateEntryField("Ulica:", "Ulica", "User.address"),
					CreateEntryField("Numer domu:", "Numer domu", "User.house"),
					CreateEntryField("Numer mieszkania:", "Numer mieszkania", "User.flat"),
					CreateEntryField("Kod pocztowy:", "Kod pocztowy", "User.postcode", Keyboard.Numeric),
					CreateEntryField("Miasto:", "Miasto", "User.city"),
					CreateReadOnlyField("Data urodzenia:", "User.birthdate")
				}
			});
			profileGrid.Children.Add(profileContent);
			profileGrid.Children.Add(CreateSeparator(2));
			var saveProfileButton = CreateActionButton("SaveUserProfileSettingsPage", "SaveUserProfileCommand", null, CreateActionLabel("Aktualizuj"));
			Grid.SetRow(saveProfileButton, 3);
			saveProfileButton.Padding = new Thickness(0, 10, 0, 10);
			profileGrid.Children.Add(saveProfileButton);
			stack.Children.Add(CreateFrame(profileGrid));

			// Password change
			var passwordGrid = CreateRowsGrid(buttonRow, GridLength.Star, separatorRow, buttonRow);
			passwordGrid.Children.Add(CreateHeader("Zmień hasło", default(Thickness)));
			var passwordContent = new Grid { Padding = new Thickness(8) };
			Grid.SetRow(passwordContent, 1);
			passwordContent.Children.Add(new StackLayout
			{
				Children =
				{
					CreatePasswordEntry("Aktualne", "CurrentPassword"),
					CreatePasswordEntry("Nowe hasło", "NewPassword"),
					CreatePasswordEntry("Powtórz hasło", "RepeatedPassword")
				}
			});
			passwordGrid.Children.Add(passwordContent);
			passwordGrid.Children.Add(CreateSeparator(2));
			var changePasswordButton = CreateActionButton("ChangePasswordSettingsPage", "ChangePasswordCommand", null, CreateActionLabel("Aktualizuj"));
			Grid.SetRow(changePasswordButton, 3);
			changePasswordButton.Padding = new Thickness(0, 10, 0, 10);
			passwordGrid.Children.Add(changePasswordButton);
			stack.Children.Add(CreateFrame(passwordGrid));

			// Payers
			var payersGrid = CreateRowsGrid(buttonRow, new GridLength(200));
			payersGrid.Children.Add(CreateHeader("Płatnik", default(Thickness)));
			var payersContent = new Grid { Padding = new Thickness(4) };
			Grid.SetRow(payersContent, 1);
			var noPayersLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = "Nie posiadasz zweryfikowanych płatników",
				TextColor = Color.Red
			};
			noPayersLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowPayersInfo");
			payersContent.Children.Add(noPayersLabel);
			var payersList = new ListView { HasUnevenRows = true, SeparatorVisibility = SeparatorVisibility.Default };
			payersList.SetBinding(VisualElement.IsVisibleProperty, "ShowPayers");
			payersList.SetBinding(ListView.ItemsSourceProperty, "PayerContracts");
			payersList.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedPayer", BindingMode.TwoWay));
			var payerTemplate = new DataTemplate();
			payersList.ItemTemplate = payerTemplate;
			payersContent.Children.Add(payersList);
			payersGrid.Children.Add(payersContent);
			var payersFrame = CreateFrame(payersGrid);
			stack.Children.Add(payersFrame);

			// E-mail
			var emailGrid = CreateRowsGrid(buttonRow, GridLength.Star, separatorRow, new GridLength(20), buttonRow);
			emailGrid.Children.Add(CreateHeader("E-mail", new Thickness(8)));
			var emailContent = new Grid { Padding = new Thickness(0, 0, 0, 30) };
			Grid.SetRow(emailContent, 1);
			var currentEmail = new Label
			{
				Margin = new Thickness(10, 0, 0, 0),
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				LineBreakMode = LineBreakMode.WordWrap,
				TextColor = Color.Black
			};
			currentEmail.SetBinding(Label.TextProperty, "User.email");
			emailContent.Children.Add(new StackLayout
			{
				Spacing = 6,
				Children =
				{
					new StackLayout { Spacing = 2, Children = { CreateFieldLabel("Aktualny adres e-mail:"), currentEmail } },
					CreateBorderedEntry("Nowy adres e-mail", "NewEmail")
				}
			});
			emailGrid.Children.Add(emailContent);
			emailGrid.Children.Add(CreateSeparator(2));
			var confirmInfo = new Grid();
			Grid.SetRow(confirmInfo, 3);
			confirmInfo.Children.Add(new Label
			{
				FontSize = 12,
				HorizontalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = "Potwierdź nowy adres za pomocą:"
			});
			emailGrid.Children.Add(confirmInfo);
			var emailButtons = new Grid { Padding = new Thickness(0, 10, 0, 10) };
			Grid.SetRow(emailButtons, 4);
			emailButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = halfColumn });
			emailButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = halfColumn });
			var confirmByEmailButton = CreateActionButton("ConfirmEmailEmailSettingsPage", "ConfirmEmailCommand", "email", CreateActionLabel("E-mail"));
			Grid.SetColumn(confirmByEmailButton, 0);
			emailButtons.Children.Add(confirmByEmailButton);
			var confirmBySmsButton = CreateActionButton("ConfirmEmailSmsSettingsPage", "ConfirmEmailCommand", "sms", CreateActionLabel("SMS"));
			Grid.SetColumn(confirmBySmsButton, 1);
			emailButtons.Children.Add(confirmBySmsButton);
			emailGrid.Children.Add(emailButtons);
			stack.Children.Add(CreateFrame(emailGrid));

			// Phone
			var phoneGrid = CreateRowsGrid(buttonRow, GridLength.Star, new GridLength(20), separatorRow, buttonRow);
			phoneGrid.Children.Add(CreateHeader("Zmień nr telefonu", default(Thickness)));
			var phoneContent = new Grid { Padding = new Thickness(8) };
			Grid.SetRow(phoneContent, 1);
			phoneContent.Children.Add(new StackLayout
			{
				Spacing = 2,
				Children = { CreateFieldLabel("Telefon:"), CreateBorderedEntry("", "User.phone") }
			});
			phoneGrid.Children.Add(phoneContent);
			var phoneInfo = new Grid();
			Grid.SetRow(phoneInfo, 2);
			phoneInfo.SetBinding(VisualElement.IsVisibleProperty, "PhoneConfirmed");
			phoneInfo.Children.Add(new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				Text = "Twój numer tel nie został jeszcze potwierdzony.",
				TextColor = Color.DarkRed
			});
			phoneGrid.Children.Add(phoneInfo);
			phoneGrid.Children.Add(CreateSeparator(3));
			var phoneButtons = new Grid { Padding = new Thickness(0, 10, 0, 10) };
			Grid.SetRow(phoneButtons, 4);
			phoneButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = halfColumn });
			phoneButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = halfColumn });
			var changePhoneButton = CreateActionButton("ChangePhoneSettingsPage", "ChangePhoneCommand", null, CreateActionLabel("Aktualizuj"));
			Grid.SetColumn(changePhoneButton, 0);
			phoneButtons.Children.Add(changePhoneButton);
			var confirmSmsLabel = new Label
			{
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				Text = "Potwierdź SMS",
				VerticalOptions = LayoutOptions.Center
			};
			confirmSmsLabel.SetBinding(Label.TextColorProperty, "ChangePhoneSendSmsTextColor");
			var confirmPhoneButton = CreateActionButton("ConfirmPhoneSettingsPage", "ConfirmPhoneCommand", null, confirmSmsLabel);
			Grid.SetColumn(confirmPhoneButton, 1);
			phoneButtons.Children.Add(confirmPhoneButton);
			phoneGrid.Children.Add(phoneButtons);
			stack.Children.Add(CreateFrame(phoneGrid));

			// App version
			var appVersion = new Label();
			appVersion.SetBinding(Label.TextProperty, "AppVersion");
			stack.Children.Add(new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { new Label { Text = "Wersja aplikacji:" }, appVersion }
			});

			var scroll = new ScrollView { IsClippedToBounds = true, Content = stack };
			var contentGrid = new Grid();
			Grid.SetRow(contentGrid, 1);
			contentGrid.Children.Add(scroll);

			var rootGrid = CreateRowsGrid(new GridLength(60), GridLength.Star);
			var toolbar = new ToolbarNormal();
			toolbar.SetValue(ToolbarNormal.TitleProperty, "Ustawienia");
			Grid.SetRow(toolbar, 0);
			rootGrid.Children.Add(toolbar);
			rootGrid.Children.Add(contentGrid);

			var gradient = new GradientLayout
			{
				ColorsList = "#f8f8f8,#dcdcdc,#f8f8f8",
				Mode = GradientColorGridMode.ToBottomRight
			};
			gradient.Children.Add(rootGrid);

			var payerTemplateLoader = new CompanyCellTemplate
			{
				parentValues = new object[] { payerTemplate, payersList, payersContent, payersGrid, payersFrame, stack, scroll, contentGrid, rootGrid, gradient, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)payerTemplate).LoadTemplate = payerTemplateLoader.LoadDataTemplate;

			Content = gradient;
		}
	}
}
