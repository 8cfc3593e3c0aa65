/*
 * Builds the teleconsultation data-verification page in code: a toolbar, bound personal-data
 * entries, two consent switches, an e-mail card, a phone card and a save button, all inside a
 * ScrollView. Every control binds by path string to the page's BindingContext, so names such as
 * "User.postcode" or "ConfirmEmailCommand" must match the view model; a mistyped path does not
 * throw, it simply leaves the control unbound. Small static factories build the repeated pieces.
 * Both cards use a five-row grid whose row indices are hard-coded in the separator and options
 * helpers.
 */
using System;
using System.Windows.Input;
using BELNEREN.Patient.Behaviours;
using BELNEREN.Patient.CustomRenderers;
using BELNEREN.Patient.ViewModel.Appointment;
using BELNEREN.Patient.ViewModel.Settings;
using CommunityToolkit.Mvvm.Input;
using Xamarin.Common;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    public partial class TeleconsultacyUpdateView : ContentPage
    {
        /// <summary>
        /// This is a computed property, so the platform's small label size is looked up again on
        /// every control that reads it.
        /// </summary>
        private static double SmallFontSize => Device.GetNamedSize(NamedSize.Small, typeof(Label));

        /// <summary>
        /// Content is placed in row 1 of mainGrid, under the 50-unit toolbar row. The whole grid is
        /// wrapped in a ScrollView so the long form can scroll on short screens.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) : new Thickness(0);

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var toolbar = new ToolbarNormal();
            toolbar.SetValue(ToolbarNormal.TitleProperty, "Weryfikacja danych");
            mainGrid.Children.Add(toolbar);

            var content = new StackLayout
            {
                Margin = new Thickness(20, 0, 20, 0),
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                Spacing = 20,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(content, 1);

            content.Children.Add(new Label
            {
                FontSize = SmallFontSize,
                Text = "W celu poprawnego zrealizowania usługi telekonsultacji prosimy o zweryfikowanie podanych niżej danych. Na tej podstawie zaktualizujemy dane w systemach teleinformatycznych BELNEREN. Prosimy o uważne sprawdzenie danych, gdyż na tej podstawie lekarz zweryfikuje tożsamość podczas telekonsultacji."
            });

            content.Children.Add(CreateField("Imię:", "Imię", "User.firstName", false));
            content.Children.Add(CreateField("Nazwisko:", "Nazwisko", "User.lastName", true));
            content.Children.Add(CreateField("Kod pocztowy:", "Kod pocztowy", "User.postcode", true, Keyboard.Numeric));
            content.Children.Add(CreateField("Miasto:", "Miasto", "User.city", true));
            content.Children.Add(CreateField("Ulica:", "Ulica", "User.address", true));
            content.Children.Add(CreateField("Numer domu:", "Numer domu", "User.house", true));
            content.Children.Add(CreateField("Numer mieszkania:", "Numer mieszkania", "User.flat", true));

            content.Children.Add(CreateConfirmation("RegulationsConfirmed", Switch_ToggledRegulations, "Zgadzam się z postanowieniami Regulaminu Telekonsultacji"));
            content.Children.Add(CreateConfirmation("DataCompleteConfirmation", Switch_ToggledCompletness, "Potwierdzam poprawność moich danych osobowych"));

            // E-mail card
            var emailGrid = new Grid();
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var emailHeader = new Grid { Padding = new Thickness(8) };
            Grid.SetRow(emailHeader, 0);
            emailHeader.Children.Add(CreateHeader("E-mail"));
            emailGrid.Children.Add(emailHeader);

            var currentEmail = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = SmallFontSize,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.Black
            };
            currentEmail.SetBinding(Label.TextProperty, "User.email");

            var currentEmailStack = new StackLayout { Spacing = 2 };
            currentEmailStack.Children.Add(new Label { Margin = new Thickness(10, 0, 0, 0), Text = "Aktualny adres e-mail:" });
            currentEmailStack.Children.Add(currentEmail);

            var emailFields = new StackLayout { Spacing = 6 };
            emailFields.Children.Add(currentEmailStack);
            emailFields.Children.Add(CreateContactEntry("Nowy adres e-mail", "NewEmail"));

            var emailBody = new Grid { Padding = new Thickness(0, 0, 0, 30) };
            Grid.SetRow(emailBody, 1);
            emailBody.Children.Add(emailFields);
            emailGrid.Children.Add(emailBody);

            emailGrid.Children.Add(CreateSeparator(2));

            var emailHint = new Grid();
            Grid.SetRow(emailHint, 3);
            emailHint.Children.Add(new Label
            {
                FontSize = SmallFontSize,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Potwierdź nowy adres za pomocą:"
            });
            emailGrid.Children.Add(emailHint);

            var emailOptions = CreateOptionsGrid();
            emailOptions.Children.Add(CreateOption(0, "ConfirmEmailEmailSettingsPage", "ConfirmEmailCommand", "email", CreateOptionLabel("E-mail")));
            emailOptions.Children.Add(CreateOption(1, "ConfirmEmailSmsSettingsPage", "ConfirmEmailCommand", "sms", CreateOptionLabel("SMS")));
            emailGrid.Children.Add(emailOptions);

            content.Children.Add(CreateCard(emailGrid));

            // Phone card
            var phoneGrid = new Grid();
            phoneGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            phoneGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            phoneGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            phoneGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            phoneGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var phoneHeader = new Grid();
            Grid.SetRow(phoneHeader, 0);
            phoneHeader.Children.Add(CreateHeader("Zmień nr telefonu"));
            phoneGrid.Children.Add(phoneHeader);

            var phoneFields = new StackLayout { Spacing = 2 };
            phoneFields.Children.Add(new Label { Margin = new Thickness(10, 0, 0, 0), Text = "Telefon:" });
            phoneFields.Children.Add(CreateContactEntry("", "User.phone"));

            var phoneBody = new Grid { Padding = new Thickness(8) };
            Grid.SetRow(phoneBody, 1);
            phoneBody.Children.Add(phoneFields);
            phoneGrid.Children.Add(phoneBody);

            var phoneWarning = new Grid();
            Grid.SetRow(phoneWarning, 2);
            phoneWarning.SetBinding(VisualElement.IsVisibleProperty, "PhoneConfirmed");
            phoneWarning.Children.Add(new Label
            {
                FontSize = SmallFontSize,
                Text = "Twój numer tel nie został jeszcze potwierdzony.",
                TextColor = Color.DarkRed
            });
            phoneGrid.Children.Add(phoneWarning);

            phoneGrid.Children.Add(CreateSeparator(3));

            var confirmSmsLabel = new Label
            {
                FontSize = SmallFontSize,
                HorizontalOptions = LayoutOptions.Center,
                Text = "Potwierdź SMS",
                VerticalOptions = LayoutOptions.Center
            };
            confirmSmsLabel.SetBinding(Label.TextColorProperty, "ChangePhoneSendSmsTextColor");

            var phoneOptions = CreateOptionsGrid();
            phoneOptions.Children.Add(CreateOption(0, "ChangePhoneSettingsPage", "ChangePhoneCommand", null, CreateOptionLabel("Aktualizuj")));
            phoneOptions.Children.Add(CreateOption(1, "ConfirmPhoneSettingsPage", "ConfirmPhoneCommand", null, confirmSmsLabel));
            phoneGrid.Children.Add(phoneOptions);

            content.Children.Add(CreateCard(phoneGrid));

            // Save button
            var saveButton = new RoundedButton
            {
                AutomationId = "SaveUserProfileCommandForTelconsultacy",
                Style = FindStyle("ButtonFull"),
                Text = "Zapisz i przejdź dalej"
            };
            saveButton.SetBinding(Button.CommandProperty, "SaveUserProfileCommandForTelconsultacy");

            var buttonGrid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            Grid.SetRow(buttonGrid, 1);
            buttonGrid.Children.Add(saveButton);
            content.Children.Add(buttonGrid);

            mainGrid.Children.Add(content);

            Content = new ScrollView { Content = mainGrid };
        }

        /// <summary>
        /// Returns a caption-over-entry stack bound to the given path. Only the first-name call
        /// keeps the default caption size; only the postcode call passes a keyboard.
        /// </summary>
        private StackLayout CreateField(string caption, string placeholder, string path, bool smallCaption, Keyboard keyboard = null)
        {
            var label = new Label { Margin = new Thickness(10, 0, 0, 0), Text = caption };
            if (smallCaption)
                label.FontSize = SmallFontSize;

            var entry = new EntryEx { Placeholder = placeholder, Style = FindStyle("EntryStyle") };
            // A null keyboard leaves the style's or entry's default keyboard in place.
            if (keyboard != null)
                entry.Keyboard = keyboard;
            entry.SetBinding(Entry.TextProperty, path);

            var stack = new StackLayout { Spacing = 2 };
            stack.Children.Add(label);
            stack.Children.Add(entry);
            return stack;
        }

        private static StackLayout CreateConfirmation(string togglePath, EventHandler<ToggledEventArgs> toggled, string text)
        {
            var toggle = new Switch { VerticalOptions = LayoutOptions.Center };
            toggle.SetBinding(Switch.IsToggledProperty, togglePath, BindingMode.TwoWay);
            // The handler is attached on top of the TwoWay binding, so it runs on every IsToggled
            // change, including values pushed in from the view model.
            toggle.Toggled += toggled;

            var label = new Label { FontSize = 10, Text = text, VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextColorProperty, "SwitchCorectnessTextColor");

            var stack = new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = 300
            };
            stack.Children.Add(toggle);
            stack.Children.Add(label);
            return stack;
        }

        private static Frame CreateCard(Grid grid)
        {
            return new Frame
            {
                Padding = new Thickness(16, 6, 16, 6),
                BackgroundColor = Color.White,
                CornerRadius = 15f,
                HasShadow = false,
                Content = grid
            };
        }

        private static Label CreateHeader(string text)
        {
            return new Label
            {
                FontSize = SmallFontSize,
                HorizontalOptions = LayoutOptions.Center,
                Text = text,
                TextColor = Color.FromHex("#212121"),
                VerticalOptions = LayoutOptions.Center
            };
        }

        private static EntryEx CreateContactEntry(string placeholder, string path)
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

        /// <summary>
        /// The separator fills a 1-unit-high row: row 2 in the e-mail card and row 3 in the phone
        /// card, where the warning row comes first.
        /// </summary>
        private static Grid CreateSeparator(int row)
        {
            var separator = new Grid { BackgroundColor = Color.Gray, HeightRequest = 1 };
            Grid.SetRow(separator, row);
            return separator;
        }

        private static Grid CreateOptionsGrid()
        {
            var grid = new Grid { Padding = new Thickness(0, 10, 0, 10) };
            // Row 4 is the last 50-unit row in both card grids. Each of the two columns takes half
            // the width.
            Grid.SetRow(grid, 4);
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            return grid;
        }

        /// <summary>
        /// Each option is a tappable grid whose TapGestureRecognizer command comes from the binding
        /// context. The grid click behaviour is given a grey colour for its press feedback.
        /// </summary>
        private static Grid CreateOption(int column, string automationId, string commandPath, object commandParameter, Label label)
        {
            var grid = new Grid { AutomationId = automationId };
            Grid.SetColumn(grid, column);

            var behaviour = new GridClickBehaviour();
            behaviour.SetValue(GridClickBehaviour.BackgroundColorProperty, "#c3c3c3");
            grid.Behaviors.Add(behaviour);

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            // The e-mail options send "email" or "sms" to the same ConfirmEmailCommand. The phone
            // options pass null, so no parameter is set and their commands receive null.
            if (commandParameter != null)
                tap.CommandParameter = commandParameter;
            grid.GestureRecognizers.Add(tap);

            grid.Children.Add(label);
            return grid;
        }

        private static Label CreateOptionLabel(string text)
        {
            return new Label
            {
                FontSize = SmallFontSize,
                HorizontalOptions = LayoutOptions.Center,
                Text = text,
                TextColor = Color.DarkRed,
                VerticalOptions = LayoutOptions.Center
            };
        }

        /// <summary>
        /// Looks in the page's own resources first, then in the application resources. For example,
        /// "EntryStyle" resolves from the app dictionary if the page lacks it.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
